/*
 * Declares a single rule yielding one validation result per request.
 */
namespace Dto.Revit.Addin.Framework.Validations
{
    public interface IValidatorRule<in TRequest>
    {
        ValidationResult RunValidation(TRequest request);
    }
}
