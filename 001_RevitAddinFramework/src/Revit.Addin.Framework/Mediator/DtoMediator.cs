/*
 * Dispatches requests and notifications to handler classes, found once at construction by scanning
 * the non-abstract types of the given assemblies. On every call, handlers are built anew through
 * the provider's CreateImplementation, with constructor dependencies resolved from registrations.
 * Send uses the first type that implements IRequestHandler for the request's runtime type and the
 * response type, and calls Handle by reflection. Publish awaits each notification handler in turn.
 */
using System.Reflection;
using System.Runtime.ExceptionServices;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Addin.Framework.Mediator;

public sealed class DtoMediator : IMediator
{
    private readonly IDtoServiceProvider serviceProvider;

    private readonly Type[] types;

    public DtoMediator(IDtoServiceProvider serviceProvider, IAssemblyCollection assemblyCollection)
    {
        this.serviceProvider = serviceProvider;
        types = assemblyCollection.SelectMany(a => a.GetTypes()).Where(t => !t.IsAbstract).ToArray();
    }

    public async Task<TResponse> Send<TResponse>(
        IRequest<TResponse> request,
        CancellationToken cancellationToken = default)
        where TResponse : new()
    {
        Type handlerType = typeof(IRequestHandler<,>).MakeGenericType(request.GetType(), typeof(TResponse));
        object handler = CreateHandlers(handlerType).FirstOrDefault()
            ?? throw new InvalidOperationException($"No handler found for {request.GetType().Name}.");
        try
        {
            return await (Task<TResponse>)handlerType.GetMethod("Handle")!.Invoke(handler, [request, cancellationToken]);
        }
        catch (TargetInvocationException exception)
        {
            // A synchronous throw inside Handle arrives wrapped by reflection. Rethrowing the
            // inner exception keeps its type and stack trace, and the throw below is never
            // reached.
            ExceptionDispatchInfo.Capture(exception.InnerException!).Throw();
            throw;
        }
    }

    public async Task Publish<TNotification>(
        TNotification notification,
        CancellationToken cancellationToken = default)
        where TNotification : INotification
    {
        foreach (object handler in CreateHandlers(typeof(INotificationHandler<TNotification>)))
        {
            await ((INotificationHandler<TNotification>)handler).Handle(notification, cancellationToken);
        }
    }

    private IEnumerable<object> CreateHandlers(Type handlerType) => types
        .Where(handlerType.IsAssignableFrom)
        .Select(serviceProvider.CreateImplementation);
}
