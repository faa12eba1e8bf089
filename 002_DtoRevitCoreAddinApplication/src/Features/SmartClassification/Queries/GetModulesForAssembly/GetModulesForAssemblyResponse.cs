/*
 * Result of the modules query: echoes the assembly name and request id and lists predicted inner
 * and outer module pairs.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public sealed class GetModulesForAssemblyResponse
    {
        public string AssemblyName { get; set; }
        public string RequestId { get; set; }
        public PredictedModulesViewModel[] Modules { get; set; }
    }
}
