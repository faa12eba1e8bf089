using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths.Abstractions;

internal interface IGraphPathFactory
{
    /// <summary>
    /// Turns curves into connected paths in view coordinates, scaled by scaleFactor.
    /// </summary>
    IEnumerable<IEnumerable<IGeometryPath>> CreateGeometryPath(IEnumerable<Curve> curves, View view, double scaleFactor);
}
