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
        return CreatePaths(rawGeometries, view, scaleFactor).Enumerate();
    }

    private IEnumerable<IEnumerable<IGeometryPath>> CreatePaths(IEnumerable<GeometryObject> rawGeometries, View view,
        double scaleFactor)
    {
        var faceCurveLoops = rawGeometries
            .Cast<Face>()
            .SelectMany(f => f.GetEdgesAsCurveLoops().Select(cl => cl.Select(c => c)));

        foreach (var graph in faceCurveLoops)
        {
            var faceGraph = graphPathFactory.CreateGeometryPath(graph, view, scaleFactor)
                .SelectMany(facePath => facePath.AddEnd());

            yield return faceGraph;
        }
    }
}
