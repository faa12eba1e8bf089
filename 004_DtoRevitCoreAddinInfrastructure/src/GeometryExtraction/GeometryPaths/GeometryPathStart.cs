using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;

/// <summary>
/// Represents the starting point of a geometry path in a two-dimensional coordinate system.
/// </summary>
/// <remarks>The GeometryPathStart class is typically used to define the initial position from which subsequent
/// geometric elements, such as lines, are constructed. This class implements the IGeometryPath interface and
/// specifies a type value of "start" to indicate the nature of the geometry. The X and Y properties define the
/// coordinates of the starting point.</remarks>
public class GeometryPathStart : IGeometryPath
{
    /// <summary>
    /// Gets or sets the X-coordinate of the point.
    /// </summary>
    public double X { get; set; }

    /// <summary>
    /// Gets or sets the Y-coordinate value.
    /// </summary>
    public double Y { get; set; }

    /// <summary>
    /// Gets or sets the type identifier for the current instance.
    /// </summary>
    /// <remarks>The type value is typically used to distinguish between different kinds of items within a
    /// collection or hierarchy.</remarks>
    public string Type { get; set; } = "start";
}
