using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;

/// <summary>
/// Represents a termination point in a geometry path, indicating the end of a path.
/// </summary>
/// <remarks>This class is used to denote the final point of a geometric path and cannot contain additional
/// coordinate data. Assign an instance when the path must be explicitly terminated.</remarks>
public class GeometryPathEnd:IGeometryPath
{
    /// <summary>
    /// Gets or sets the type identifier for the current item.
    /// </summary>
    public string Type { get; set; } = "end";
}
