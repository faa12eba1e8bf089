using Dto.Shared;

namespace Dto.Revit.Addin.Framework.Validations;

public interface IValidatorWithRule<TRequest, TProperty>
{
    IValidatorWithRule<TRequest, TProperty> WithErrorCode(string errorCode);
    IValidatorWithRule<TRequest, TProperty> WithMessage(string errorMessage);
    IValidatorWithRule<TRequest, TProperty> WithAllowedValues(IEnumerable<string> errorMessage);
    IValidatorWithRule<TRequest, TProperty> WithAllowedValues(IEnumerable<StringEnum> errorMessage);
}
