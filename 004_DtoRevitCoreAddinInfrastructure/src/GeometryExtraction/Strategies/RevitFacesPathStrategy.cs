/*
 * Converts face geometry into path lists. Each edge loop of every face, inner loops included, is
 * sent to the graph path factory separately. Every resulting path is expanded through AddEnd, and
 * each loop becomes one inner path sequence.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Autodesk.Revit.DB;
using Domain.GeometryExtraction;
using Extensions;
using GeometryPaths.Abstractions;

internal sealed class RevitFacesPathStrategy(IGraphPathFactory graphPathFactory) : IRevitGeometryPathStrategy
{
    public IReadOnlyList<IReadOnlyList<IGeometryPath>> GetPaths(IEnumerable<GeometryObject> rawGeometries, View view,
        double scaleFactor)
    {
        // Enumerate turns the lazy nested sequence into the read-only lists that the interface
        // returns.
        return CreatePaths(rawGeometries, view, scaleFactor).Enumerate();
    }

    private IEnumerable<IEnumerable<IGeometryPath>> CreatePaths(IEnumerable<GeometryObject> rawGeometries, View view,
        double scaleFactor)
    {
        // Cast requires every object to be a Face. The extractor guarantees this by only sending
        // Face-typed groups here.
        var faceCurveLoops = rawGeometries
            .Cast<Face>()
            .SelectMany(f => f.GetEdgesAsCurveLoops().Select(cl => cl.Select(c => c)));

        foreach (var curveLoop in faceCurveLoops)
        {
            yield return graphPathFactory.CreateGeometryPath(curveLoop, view, scaleFactor)
                .SelectMany(facePath => facePath.AddEnd());
        }
    }
}
