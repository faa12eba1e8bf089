/*
 * Declares chainable settings for a request property's validation rule: error code, message and
 * allowed values.
 */
using Dto.Shared;

namespace Dto.Revit.Addin.Framework.Validations;

public interface IValidatorWithRule<TRequest, TProperty>
{
    IValidatorWithRule<TRequest, TProperty> WithErrorCode(string errorCode);
    IValidatorWithRule<TRequest, TProperty> WithMessage(string errorMessage);
    IValidatorWithRule<TRequest, TProperty> WithAllowedValues(IEnumerable<string> allowedValues);
    /// <summary>
    /// Overload that takes StringEnum values instead of plain strings.
    /// </summary>
    IValidatorWithRule<TRequest, TProperty> WithAllowedValues(IEnumerable<StringEnum> allowedValues);
}
