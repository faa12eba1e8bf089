/*
 * Converts curve geometry into path lists. Unlike the face strategy, it passes all curves of the
 * group to the graph path factory in a single call.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Autodesk.Revit.DB;
using Domain.GeometryExtraction;
using Dto.Shared.Extensions;
using Extensions;
using GeometryPaths.Abstractions;

internal sealed class RevitLinesPathStrategy(IGraphPathFactory graphPathFactory) : IRevitGeometryPathStrategy
{
    public IReadOnlyList<IReadOnlyList<IGeometryPath>> GetPaths(IEnumerable<GeometryObject> rawGeometries, View view,
        double scaleFactor)
    {
        return CreatePaths(rawGeometries, view, scaleFactor).Enumerate();
    }

    private IEnumerable<IEnumerable<IGeometryPath>> CreatePaths(IEnumerable<GeometryObject> rawGeometries, View view,
        double scaleFactor)
    {
        // The array is built once, so the empty check and the factory call see the same curves.
        var curves = rawGeometries.Cast<Curve>().ToArray();

        // An empty group yields nothing, and the factory is never called.
        if (curves.IsNullOrEmpty())
        {
            yield break;
        }

        var graphPaths = graphPathFactory.CreateGeometryPath(curves, view, scaleFactor);

        // Each graph path the factory returns becomes one inner path sequence.
        foreach (var graphPath in graphPaths)
        {
            yield return graphPath;
        }
    }
}
