namespace Dto.Revit.Core.Addin.Domain.DataStructures;

/// <summary>
/// A point of a geometry graph joining one or two edges.
/// </summary>
public sealed class Vertex<T>
{
    public double X { get; }

    public double Y { get; }

    public GraphEdge<T> Edge1 { get; }

    /// <summary>
    /// Null until a second edge meets this point; it is set by the graph.
    /// </summary>
    public GraphEdge<T>? Edge2 { get; internal set; }

    public Vertex(double x, double y, GraphEdge<T> edge1)
    {
        X = x;
        Y = y;
        Edge1 = edge1;
    }
}
