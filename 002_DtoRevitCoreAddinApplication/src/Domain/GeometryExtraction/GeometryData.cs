namespace Dto.Revit.Core.Addin.Domain.GeometryExtraction;

public sealed class GeometryData
{
    /// <summary>
    /// Defaults to Unknown with an empty path list, never null.
    /// </summary>
    public GeometryType GeometryType { get; set; } = GeometryType.Unknown;

    public IReadOnlyList<IGeometryPath> Geometry { get; set; } = [];
}
