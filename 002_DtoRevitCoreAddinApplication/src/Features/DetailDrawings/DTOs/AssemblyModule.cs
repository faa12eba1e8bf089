/*
 * One module of an assembly, described by its type text, name and key.
 */
using Dto.Revit.Core.Addin.Domain.SmartClassification;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.DTOs;

public sealed class AssemblyModule
{
    public string ModuleType { get; set; } = "";

    public string ModuleName { get; set; } = "";

    public string ModuleKey { get; set; } = "";

    /// <summary>
    /// Compares the stored type text with type.Value using the invariant culture and ignoring case,
    /// so a stored "inner" matches a Value of "Inner".
    /// </summary>
    public bool IsModuleType(ModuleType type) => ModuleType.Equals(type.Value, StringComparison.InvariantCultureIgnoreCase);
}
