using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies.Abstractions;

internal interface IRevitGeometryPathStrategy
{
    /// <summary>
    /// Each inner list is one path. The result is fully built before it is returned.
    /// </summary>
    IReadOnlyList<IReadOnlyList<IGeometryPath>> GetPaths(IEnumerable<GeometryObject> rawGeometries, View view,
        double scaleFactor);
}
