/*
 * Rejects a modules query whose AssemblyName is null, empty or whitespace; no other field of the
 * query is checked here.
 */
using Dto.Revit.Addin.Framework.Validations;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    internal sealed class GetModulesForAssemblyValidator : AbstractValidator<GetModulesForAssemblyQuery>
    {
        public GetModulesForAssemblyValidator()
        {
            RuleFor(q => q.AssemblyName).Must(c => !string.IsNullOrWhiteSpace(c));
        }
    }
}
