/*
 * Base for request validators: a subclass adds rules through RuleFor, and Validate runs them in
 * the order added. It gives one ValidationResult per rule, so a validator with no rules gives an
 * empty list.
 */
using System.Linq.Expressions;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Addin.Framework.Validations;

public abstract class AbstractValidator<TRequest> : IValidator<TRequest>
    where TRequest : IBaseRequest
{
    private readonly List<IValidatorRule<TRequest>> rules = [];

    protected ValidatorRule<TRequest, TProperty> RuleFor<TProperty>(Expression<Func<TRequest, TProperty>> expression)
    {
        var rule = new ValidatorRule<TRequest, TProperty>(expression);
        rules.Add(rule);
        return rule;
    }

    public IReadOnlyList<ValidationResult> Validate(TRequest request) =>
        rules.Select(rule => rule.RunValidation(request)).ToList();
}
