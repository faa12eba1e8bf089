namespace Dto.Revit.Core.Addin.Domain.GeometryExtraction;

/// <summary>
/// One step of an outline path: its type ("start", "line", "end", "void") and the data of that type.
/// </summary>
public interface IGeometryPath
{
    /// <summary>
    /// Implementations must expose Type as read-write, as GeometryPath does.
    /// </summary>
    string Type { get; set; }
}
