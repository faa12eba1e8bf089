/*
 * Contract for sending a request to one handler that returns its response, and for publishing a
 * notification to every matching handler.
 */
namespace Dto.Revit.Addin.Framework.Mediator.Abstractions;

public interface IMediator
{
    Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
        where TResponse : new();

    Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default)
        where TNotification : INotification;
}
