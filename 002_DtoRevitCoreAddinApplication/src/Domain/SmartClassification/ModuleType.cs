using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.SmartClassification;

public sealed class ModuleType : StringEnum
{
    /// <summary>
    /// The values are capitalized to match the nested class names SupportedAssemblyModules looks
    /// up.
    /// </summary>
    public static ModuleType Inner => new("Inner");
    public static ModuleType Outer => new("Outer");

    private ModuleType(string value) : base(value)
    {
    }
}
