using Dto.Revit.Core.Addin.Domain.Models;

namespace Dto.Revit.Core.Addin.Domain.DataStructures;

public sealed class GraphEdge<T>
{
    public XY Start { get; }

    public XY End { get; }

    public T Data { get; }

    /// <summary>
    /// Private, so edges are made only through CreateScaledEdge.
    /// </summary>
    private GraphEdge(XY start, XY end, T data)
    {
        Start = start;
        End = end;
        Data = data;
    }

    /// <summary>
    /// Creates the edge from (x1, y1) to (x2, y2) with its points taken relative to the origin and multiplied by the scale factor.
    /// </summary>
    public static GraphEdge<T> CreateScaledEdge(double x1, double y1, double x2, double y2, T data, XY origin, double scaleFactor)
        => new(Scale(x1, y1, origin, scaleFactor), Scale(x2, y2, origin, scaleFactor), data);

    /// <summary>
    /// Example: origin (10, 5), scale 2 and point (12, 8) give (4, 6).
    /// </summary>
    private static XY Scale(double x, double y, XY origin, double scaleFactor)
        => new() { X = (x - origin.X) * scaleFactor, Y = (y - origin.Y) * scaleFactor };
}
