namespace Dto.Revit.Core.Addin.Domain.ExtensibleStorage;

/// <summary>
/// Extensible storage schema holding one simple field.
/// </summary>
public sealed class StorageItem
{
    public Guid SchemaId { get; set; }

    /// <summary>
    /// The name and the field name default to empty, never null.
    /// </summary>
    public string SchemaName { get; set; } = "";

    public string ParameterName { get; set; } = "";
}
