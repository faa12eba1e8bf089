/*
 * Validates a request, returning a read-only list of validation results.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Addin.Framework.Validations;

/// <summary>
/// Contravariant, so a validator for a base request type also accepts derived requests.
/// </summary>
public interface IValidator<in TRequest>
    where TRequest : IBaseRequest
{
    IReadOnlyList<ValidationResult> Validate(TRequest request);
}
