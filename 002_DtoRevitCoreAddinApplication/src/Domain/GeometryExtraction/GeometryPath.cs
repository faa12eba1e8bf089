namespace Dto.Revit.Core.Addin.Domain.GeometryExtraction;

public sealed class GeometryPath : IGeometryPath
{
    public string Type { get; set; } = "";

    /// <summary>
    /// X and Y are nullable, so a step may carry no point.
    /// </summary>
    public double? X { get; set; }

    public double? Y { get; set; }
}
