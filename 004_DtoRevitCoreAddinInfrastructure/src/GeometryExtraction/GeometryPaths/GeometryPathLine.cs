using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;

/// <summary>
/// Represents a geometry path segment that is defined by a line in a two-dimensional coordinate system.
/// </summary>
/// <remarks>Instances of this class use the "line" type to distinguish the segment from other geometry path
/// types. The X and Y properties specify the endpoint coordinates of the line segment.</remarks>
public class GeometryPathLine:IGeometryPath
{
    /// <summary>
    /// Gets or sets the x-coordinate of the point.
    /// </summary>
    public double X { get; set; }

    /// <summary>
    /// Gets or sets the Y-coordinate value.
    /// </summary>
    public double Y { get; set; }

    /// <summary>
    /// Gets or sets the type identifier for the current item.
    /// </summary>
    /// <remarks>The type value is typically used to distinguish between different kinds of items in a
    /// collection or when serializing/deserializing objects.</remarks>
    public string Type { get; set; } = "line";
}
