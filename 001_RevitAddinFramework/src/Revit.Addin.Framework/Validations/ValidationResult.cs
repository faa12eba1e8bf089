/*
 * The failures a single validator rule reports for a request.
 */
namespace Dto.Revit.Addin.Framework.Validations;

public sealed class ValidationResult(IReadOnlyList<ValidationFailure> errors)
{
    public IReadOnlyList<ValidationFailure> Errors { get; } = errors;
}
