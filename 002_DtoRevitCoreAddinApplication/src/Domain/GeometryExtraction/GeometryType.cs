using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.GeometryExtraction;

/// <summary>
/// Kind of Revit geometry an outline path was made from.
/// </summary>
public sealed class GeometryType : StringEnum
{
    public static GeometryType Solid => new("solid");
    public static GeometryType Face => new("face");
    public static GeometryType Lines => new("lines");
    public static GeometryType Unknown => new("unknown");

    /// <summary>
    /// Only Solid, Face, Lines and Unknown exist, and each property read builds a new instance.
    /// </summary>
    private GeometryType(string value) : base(value)
    {
    }
}
