/*
 * Module description with type, name and key strings, each starting as empty rather than null.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public sealed class SupportedAssemblyModule
    {
        public string ModuleType { get; set; } = "";
        public string ModuleName { get; set; } = "";
        public string ModuleKey { get; set; } = "";
    }
}
