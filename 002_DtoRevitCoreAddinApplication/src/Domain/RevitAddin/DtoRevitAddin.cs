namespace Dto.Revit.Core.Addin.Domain.RevitAddin;

public sealed class DtoRevitAddin
{
    /// <summary>
    /// The version string; it is empty rather than null when not set.
    /// </summary>
    public string Version { get; set; } = "";
}
