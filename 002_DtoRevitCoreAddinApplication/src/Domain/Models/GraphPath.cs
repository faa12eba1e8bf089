namespace Dto.Revit.Core.Addin.Domain.Models;

/// <summary>
/// A point of a path through a graph and the edge the path leaves it by.
/// </summary>
public sealed class GraphPath<T>
{
    public XY Point { get; }

    /// <summary>
    /// Nullable, because a point may have no leaving edge.
    /// </summary>
    public T? Edge { get; }

    public GraphPath(XY point, T? edge)
    {
        Point = point;
        Edge = edge;
    }
}
