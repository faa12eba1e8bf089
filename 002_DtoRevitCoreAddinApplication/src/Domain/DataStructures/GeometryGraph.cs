using Dto.Revit.Core.Addin.Domain.Models;

namespace Dto.Revit.Core.Addin.Domain.DataStructures;

/// <summary>
/// Graph of 2D edges whose vertices join at most two edges, so that its connected parts are paths.
/// </summary>
public sealed class GeometryGraph<T>
{
    /// <summary>
    /// Points within this distance on both axes count as the same vertex.
    /// </summary>
    private const double Tolerance = 0.000001;

    private readonly List<Vertex<T>> vertices = [];

    public void AddEdge(GraphEdge<T> edge)
    {
        Connect(edge.Start, edge);
        Connect(edge.End, edge);
    }

    public IEnumerable<Vertex<T>> GetVertices() => vertices.ToList();

    private void Connect(XY point, GraphEdge<T> edge)
    {
        // Only a vertex with a free second slot can take the edge. A third edge at the same point
        // starts a new vertex there.
        var vertex = vertices.FirstOrDefault(v => v.Edge2 == null
            && Math.Abs(v.X - point.X) <= Tolerance
            && Math.Abs(v.Y - point.Y) <= Tolerance);

        if (vertex == null)
        {
            vertices.Add(new Vertex<T>(point.X, point.Y, edge));
        }
        else
        {
            vertex.Edge2 = edge;
        }
    }
}
