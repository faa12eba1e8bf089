namespace Dto.Revit.Core.Addin.Domain.ExtensibleStorage;

public static class StorageConstants
{
    /// <summary>
    /// Vendor id for this add-in's extensible storage schemas.
    /// </summary>
    public const string DtoVendor = "DTO";
}
