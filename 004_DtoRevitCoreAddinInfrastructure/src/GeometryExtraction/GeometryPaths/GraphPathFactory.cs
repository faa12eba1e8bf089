/*
 * Converts Revit curves into 2D point paths for a view. Each curve is tessellated, moved into
 * crop-box coordinates, thinned to well-separated control points, and split into straight segments
 * that become scaled graph edges. GetPath then walks the graph into chains, and each chain becomes
 * a start item followed by line items. All results are lazy.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Domain.DataStructures;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;
using Dto.Revit.Core.Addin.Domain.Models;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;

internal sealed class GraphPathFactory: IGraphPathFactory
{
    /// <summary>
    /// Distance threshold used both to drop short curves and to drop control points that lie too
    /// close to their kept neighbours.
    /// </summary>
    private const double CommonControlPointDistance = 0.00256026455729167;

    public IEnumerable<IEnumerable<IGeometryPath>> CreateGeometryPath(IEnumerable<Curve> curves, View view, double scaleFactor)
        => GetGeometryPath(CreateGraph(curves, view, scaleFactor));

    private static GeometryGraph<Curve> CreateGraph(IEnumerable<Curve> curves, View view, double scaleFactor)
    {
        // Inverting the crop box transform maps model points into the view's own coordinates; the
        // view origin goes through the same transform so that edges can be placed relative to it.
        var viewTransform = view.CropBox.Transform.Inverse;
        var viewOrigin = viewTransform.OfPoint(view.Origin);
        var viewOriginModel = new XY{X = viewOrigin.X,Y = viewOrigin.Y };
        var graph = new GeometryGraph<Curve>();

        foreach(var curve in curves.Where(c => c.Length > CommonControlPointDistance))
        {
            //control points split object in lines
            var controlPoints = curve.Tessellate().Select(x => viewTransform.OfPoint(x)).ToList();//approximate arcs
            // The line starts with only the first and last points; interior points are inserted
            // before the last one, so the order is kept.
            var line = new List<XYZ> { controlPoints[0], controlPoints.Last() };
            for (var i = 1; i < controlPoints.Count -1; i ++)
            {
                var controlPoint = controlPoints[i];
                
                // Example: with points P0 to P4, P1 is kept if it is far from both P0 and P4,
                // giving P0, P1, P4; P2 is then tested against P1 and P4.
                if (controlPoint.DistanceTo(line[line.Count - 2]) > CommonControlPointDistance && controlPoint.DistanceTo(line[line.Count - 1]) > CommonControlPointDistance)
                {
                    line.Insert(line.Count-1, controlPoint);
                }
            }
            // A curve that thins down to two nearly coincident points adds no edges.
            if(line.Count == 2 && line[0].DistanceTo(line[1]) <= CommonControlPointDistance)
            {
                continue;
            }
            for (var i = 0; i < line.Count - 1; i++)
            {
                var segment = Line.CreateBound(line[i], line[i + 1]);

                // Only the X and Y of each segment end are used; the segment itself is stored as
                // the edge data.
                graph.AddEdge(GraphEdge<Curve>.CreateScaledEdge(segment.GetEndPoint(0).X, segment.GetEndPoint(0).Y, segment.GetEndPoint(1).X, segment.GetEndPoint(1).Y, segment, viewOriginModel, scaleFactor));
            }
        }

        return graph;
    }

    private static IEnumerable<XYZ> GetControlPoints(Arc arc, double segmentDistance)
    {
        if (!arc.IsBound)
        {
            return new List<XYZ>();
        }
        // Example: an arc of length 1.0 with segmentDistance 0.3 gives ceil(3.33) = 4 intervals
        // and 5 points at normalized parameters 0, 0.25, 0.5, 0.75 and 1; at least 2 intervals are
        // used.
        var numberOfPoints = Math.Max((int)Math.Ceiling(arc.Length / segmentDistance),2);
        var controlPoints = Enumerable.Range(0, numberOfPoints + 1).Select(n => arc.Evaluate(Convert.ToDouble(n) / Convert.ToDouble(numberOfPoints), true));

        return controlPoints;
    }

    private static IEnumerable<IEnumerable<IGeometryPath>> GetGeometryPath(GeometryGraph<Curve> graph)
    {
        var lists = graph.GetPath();

        foreach (var list in lists)
        {
            yield return ProduceConnectedGeometryPath(list);
        }
    }

    private static IEnumerable<IGeometryPath> ProduceConnectedGeometryPath(IEnumerable<GraphPath<Curve>> path)
    {
        var graphPaths = path as GraphPath<Curve>[] ?? path.ToArray();

        var start = graphPaths.FirstOrDefault();

        // An empty chain yields no items, not a lone start.
        if (start == null)
            yield break;
        
        yield return new GeometryPathStart { X = start.Point.X, Y = start.Point.Y };

        // The edge data in each GraphPath is not carried over; only the points are.
        foreach (var graphPath in graphPaths.Skip(1))
            yield return new GeometryPathLine { X = graphPath.Point.X, Y = graphPath.Point.Y };
    }
}
