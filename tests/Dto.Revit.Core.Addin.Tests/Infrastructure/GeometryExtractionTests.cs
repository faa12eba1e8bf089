/*
 * Checks that GraphPathFactory joins curves sharing an endpoint into one path, maps them into the
 * view's coordinates and scales them.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;

namespace Dto.Revit.Core.Addin.Tests.Infrastructure;

public sealed class GeometryExtractionTests
{
    [Fact]
    public void GraphPathFactory_joins_touching_curves_into_paths_in_scaled_view_coordinates()
    {
        var view = Models.Open("Sections.json").View("Section A");
        Curve[] curves =
        [
            Line.CreateBound(new XYZ(0, 0, 0), new XYZ(2, 0, 0)),
            Line.CreateBound(new XYZ(5, 0, 0), new XYZ(5, 0, 1)),
            Line.CreateBound(new XYZ(2, 0, 3), new XYZ(2, 0, 0))
        ];

        var paths = new GraphPathFactory().CreateGeometryPath(curves, view, 2)
            .Select(path => string.Join(" ", path.Select(x => x.DetermineGeometryPath()).Select(x => $"{x.Type}:{x.X},{x.Y}")));

        // At scale 2, the first and third lines meet at (2,0,0), giving 0,0 then 4,0, then 4,6
        // from z=3, with the third line's direction reversed to follow on. The line at x=5 touches
        // nothing and becomes its own path from 10,0 to 10,2.
        Assert.Equal(["start:0,0 line:4,0 line:4,6", "start:10,0 line:10,2"], paths);
    }
}
