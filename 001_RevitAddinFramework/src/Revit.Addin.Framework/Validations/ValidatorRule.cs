using System.Linq.Expressions;
using Dto.Shared;
using Dto.Shared.Extensions;

namespace Dto.Revit.Addin.Framework.Validations;

/// <summary>
/// A rule on one property of the request: it passes unless the predicate returns false for that
/// property's value.
/// </summary>
public sealed class ValidatorRule<TRequest, TProperty> : IValidatorRule<TRequest>, IValidatorWithRule<TRequest, TProperty>
{
    private readonly Func<TRequest, TProperty> property;
    /// <summary>
    /// With no Must call, every value passes.
    /// </summary>
    private Func<TProperty, bool> predicate = _ => true;
    private string errorCode;
    private string errorMessage;
    private IReadOnlyList<string> allowedValues = [];

    public ValidatorRule(Expression<Func<TRequest, TProperty>> expression)
    {
        property = expression.Compile();
        // The expression body must be a plain member access such as x => x.Name; a method call or
        // a boxing conversion throws InvalidCastException here.
        string propertyName = ((MemberExpression)expression.Body).Member.Name;
        errorCode = $"invalid_{propertyName.ToSnakeCase()}";
        errorMessage = $"The specified condition was not met for '{propertyName}'.";
    }

    public IValidatorWithRule<TRequest, TProperty> Must(Func<TProperty, bool> predicate)
    {
        this.predicate = predicate;
        return this;
    }

    public IValidatorWithRule<TRequest, TProperty> WithErrorCode(string errorCode)
    {
        this.errorCode = errorCode;
        return this;
    }

    public IValidatorWithRule<TRequest, TProperty> WithMessage(string errorMessage)
    {
        this.errorMessage = errorMessage;
        return this;
    }

    public IValidatorWithRule<TRequest, TProperty> WithAllowedValues(IEnumerable<string> allowedValues)
    {
        // Copied into a list, so later changes to the caller's sequence do not alter the message.
        this.allowedValues = allowedValues.ToList();
        return this;
    }

    public IValidatorWithRule<TRequest, TProperty> WithAllowedValues(IEnumerable<StringEnum> allowedValues) =>
        WithAllowedValues(allowedValues.Select(value => value.Value));

    /// <summary>
    /// Yields at most one failure. When allowed values are set they are appended to the message,
    /// e.g. "... Allowed values: a, b.".
    /// </summary>
    public ValidationResult RunValidation(TRequest request) => new(predicate(property(request))
        ? []
        : [new ValidationFailure(errorCode, allowedValues.Count == 0
            ? errorMessage
            : $"{errorMessage} Allowed values: {string.Join(", ", allowedValues)}.")]);
}
