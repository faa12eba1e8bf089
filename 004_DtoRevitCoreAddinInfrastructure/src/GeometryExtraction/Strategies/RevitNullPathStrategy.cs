/*
 * Returns a new empty list whatever it is given. Geometry groups routed here contribute no
 * GeometryData to the extractor's output.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

internal sealed class RevitNullPathStrategy : IRevitGeometryPathStrategy
{
    public IReadOnlyList<IReadOnlyList<IGeometryPath>> GetPaths(IEnumerable<GeometryObject> rawGeometries, View view,
        double scaleFactor)
    {
        return new List<IReadOnlyList<IGeometryPath>>();
    }
}
