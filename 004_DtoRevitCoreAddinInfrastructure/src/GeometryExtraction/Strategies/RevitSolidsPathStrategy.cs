/*
 * Builds geometry paths for each solid. Every face's edge loops go through the graph path factory,
 * each resulting path gets an end marker, and all paths of one solid are joined into a single
 * list. GetPaths turns the lazy result into arrays.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies.Abstractions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using View = Autodesk.Revit.DB.View;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

internal sealed class RevitSolidsPathStrategy:IRevitGeometryPathStrategy
{
    private readonly IGraphPathFactory graphPathFactory;

    public RevitSolidsPathStrategy(IGraphPathFactory graphPathFactory)=> this.graphPathFactory = graphPathFactory;

    public IReadOnlyList<IReadOnlyList<IGeometryPath>> GetPaths(IEnumerable<GeometryObject> rawGeometries, View view, double scaleFactor)
        => CreatePaths(rawGeometries, view, scaleFactor).Enumerate();

    private IEnumerable<IEnumerable<IGeometryPath>> CreatePaths(IEnumerable<GeometryObject> rawGeometries, View view, double scaleFactor)
    {
        // Cast<Solid> throws InvalidCastException during enumeration if any object is not a Solid.
        var solidFaces = rawGeometries.Cast<Solid>().Select(s => s.Faces.Cast<Face>().SelectMany(f => f.GetEdgesAsCurveLoops().Select(cl => cl.Select(c => c))));

        // End markers separate the paths of one solid, because they share a single inner list.
        foreach (var solidCurveLoops in solidFaces)
            yield return solidCurveLoops.SelectMany(curves => graphPathFactory.CreateGeometryPath(curves, view, scaleFactor)).SelectMany(solidPath => solidPath.AddEnd());
    }
}
