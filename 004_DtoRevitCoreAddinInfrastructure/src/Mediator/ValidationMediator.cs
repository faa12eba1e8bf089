/*
 * Runs the matching validators on a request before forwarding it to the inner DtoMediator. If any
 * validator reports errors, it throws DtoValidationException with all collected failures.
 * Validator types are found once, at construction, by scanning the assembly collection for types
 * that implement IValidator<>. Notifications are forwarded without validation.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Addin.Framework.Mediator;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Addin.Framework.Validations;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;

namespace Dto.Revit.Core.Addin.Infrastructure.Mediator;

internal sealed class ValidationMediator : IMediator
{
    private readonly IMediator mediator;

    private readonly IDtoServiceProvider serviceProvider;

    private readonly IAssemblyCollection assemblyCollection;

    private Type[] validatorTypes = [];

    public ValidationMediator(
        DtoMediator mediator,
        IDtoServiceProvider serviceProvider,
        IAssemblyCollection assemblyCollection)
    {
        this.mediator = mediator;
        this.serviceProvider = serviceProvider;
        this.assemblyCollection = assemblyCollection;
        // Runs in the constructor so validatorTypes is filled before the first Send; the scan is
        // not repeated afterwards.
        LoadValidatorTypes();
    }

    private void LoadValidatorTypes()
    {

        Type[] typesToScan = assemblyCollection.SelectMany(a => a.GetTypes()).ToArray();

        validatorTypes = typesToScan
            .Where(i => i.GetInterfaces()
            .Any(interfaceType =>
                interfaceType.IsGenericType &&
                interfaceType.GetGenericTypeDefinition() == typeof(IValidator<>))
        )
        .ToArray();
    }

    public async Task<TResponse> Send<TResponse>(
        IRequest<TResponse> request,
        CancellationToken cancellationToken = default)
        where TResponse : new()
    {
        Type requestType = request.GetType();

        // A validator matches when any of its interfaces has the request's exact runtime type as a
        // generic argument, so validators for a base type are skipped. Each match is created
        // through the service provider and its Validate result must cast to
        // IReadOnlyList<ValidationResult>.
        ValidationFailure[] validationFailures = validatorTypes
            .Where(t => t.GetInterfaces()
            .Any(j => j.GenericTypeArguments.Any(ta => ta == requestType)))
            .Select(x => new
            {
                ValidatorInstance = serviceProvider.CreateImplementation(x),
                ValidateMethod = x.GetMethod("Validate")
            })
            .Where(x => x.ValidateMethod != null)
            .Select(x => x.ValidateMethod!.Invoke(x.ValidatorInstance, [request]))
            .Cast<IReadOnlyList<ValidationResult>>()
            .SelectMany(x => x)
            .SelectMany(x => x.Errors)
            .ToArray();


        if (validationFailures.Any())
        {
            // Thrown before the inner mediator sees the request, so its handler does not run.
            throw new DtoValidationException(validationFailures);
        }


        return await mediator.Send(request, cancellationToken);
    }

    public async Task Publish<TNotification>(
        TNotification notification,
        CancellationToken cancellationToken = default)
        where TNotification : INotification
    {
        await mediator.Publish(notification, cancellationToken);
    }
}
