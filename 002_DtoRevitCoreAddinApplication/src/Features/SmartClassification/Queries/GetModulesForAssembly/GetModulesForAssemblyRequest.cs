/*
 * Raw payload for the modules query, with the available modules as an array of view models; the
 * query's FromRequest converts it.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public sealed class GetModulesForAssemblyRequest
    {
        public string AssemblyName { get; set; }
        public AssemblyModuleViewModel[] AvailableModules { get; set; }
        public string RequestId { get; set; }
        public string DocumentId { get; set; }
        public string ViewUniqueId { get; set; }
    }
}
