using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.GeometryExtraction;

/// <summary>
/// Kind of element whose geometry is extracted.
/// </summary>
public sealed class ElementGeometryType : StringEnum
{
    public static ElementGeometryType DetailItem => new("detailItem");
    public static ElementGeometryType Compound => new("compound");
    public static ElementGeometryType NonCompound => new("nonCompound");
    public static ElementGeometryType Unknown => new("unknown");

    /// <summary>
    /// The private constructor limits this type to these four values, and each property read
    /// creates a new instance.
    /// </summary>
    private ElementGeometryType(string value) : base(value)
    {
    }
}
