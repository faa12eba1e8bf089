using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;

/// <summary>
/// Represents a geometry path that carries no coordinate data.
/// </summary>
/// <remarks>Use this class to explicitly indicate an empty path in geometric operations or when defining
/// path-based structures. The Type property is set to "void" by default.</remarks>
public class GeometryPathVoid:IGeometryPath
{
    /// <summary>
    /// Gets or sets the type identifier for the current item.
    /// </summary>
    public string Type { get; set; } = "void";
}
