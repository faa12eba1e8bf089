/*
 * One prediction pairing an inner and an outer AssemblyModule; both properties start as null.
 */
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.DTOs;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public sealed class PredictedModulesViewModel
    {
        public AssemblyModule Inner { get; set; }
        public AssemblyModule Outer { get; set; }
    }
}
