/*
 * Wraps the validating mediator so that failures in sending requests or publishing notifications
 * become events on the notification bus instead of reaching the caller. Each caught exception
 * emits ErrorOccurred with a message carrying the request id, then a second event with
 * ProblemDetails whose kind depends on the exception type. Only exceptions outside the two
 * application exception types are logged. A failed Send returns the default value of its response
 * type.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Domain.Enums;
using IRevitToBrowser = Dto.Revit.Core.Addin.Domain.Interfaces.IRevitToBrowser;

namespace Dto.Revit.Core.Addin.Infrastructure.Mediator;

internal sealed class MediatorExceptionHandler(
    ValidationMediator mediator,
    IEventBusBuilder eventBusBuilder,
    ILogger logger): IMediator
{
    /// <summary>
    /// Typed as IMediator, but the constructor accepts only a ValidationMediator, so request
    /// validation runs inside the wrapped call and its failures land in the validation branch
    /// below.
    /// </summary>
    private readonly IMediator mediator = mediator;

    private readonly IEventBusBuilder eventBusBuilder = eventBusBuilder;

    private readonly ILogger logger = logger;

    /// <summary>
    /// Asks the builder for the notification bus on each failure rather than keeping it in a field.
    /// </summary>
    private IEventBus NotificationEventBus() => eventBusBuilder
        .RegisterEventBus(EventBus.NotificationEventBus);

    public async Task<TResponse> Send<TResponse>(
        IRequest<TResponse> request,
        CancellationToken cancellationToken = default)
        where TResponse : new()
    {
        // Built before the try block so every catch branch can attach the same request id.
        DtoMessage dtoMessage = CreateDtoMessage(request);
        try
        {
            return await mediator.Send(request, cancellationToken);
        }
        catch (DtoDomainException exception)
        {
            // This branch is placed before the general Exception branch, so domain failures are
            // reported as DomainErrorOccurred rather than as internal errors.
            ProblemDetails problemDetails = ProblemDetails.DomainException(exception, dtoMessage);
            NotificationEventBus()
                .Emit(NotificationEvent.ErrorOccurred, dtoMessage)
                .Emit(NotificationEvent.DomainErrorOccurred, problemDetails);
        }
        catch (DtoValidationException exception)
        {
            ProblemDetails problemDetails = ProblemDetails.ValidationException(exception, dtoMessage);
            NotificationEventBus()
                .Emit(NotificationEvent.ErrorOccurred, dtoMessage)
                .Emit(NotificationEvent.ValidationError, problemDetails);
        }
        catch (Exception exception)
        {
            ProblemDetails problemDetails = ProblemDetails.UnhandledException(dtoMessage);
            // Only this branch logs. The ProblemDetails gets just the message with its request id,
            // not the exception.
            logger.LogError(exception);
            NotificationEventBus()
                .Emit(NotificationEvent.ErrorOccurred, dtoMessage)
                .Emit(NotificationEvent.InternalServerErrorOccured, problemDetails);
        }

        // Reached only after a caught failure. Callers then get null for reference response types
        // and a zero-filled value for structs, not an exception.
        return default!;
    }

    /// <summary>
    /// Maps failures the same way Send does; with no result to return, a caught failure simply ends
    /// the call normally.
    /// </summary>
    public async Task Publish<TNotification>(
        TNotification notification,
        CancellationToken cancellationToken = default)
        where TNotification : INotification
    {
        DtoMessage dtoMessage = CreateDtoMessage(notification);
        try
        {
            await mediator.Publish(notification, cancellationToken);
        }
        catch (DtoDomainException exception)
        {
            ProblemDetails problemDetails = ProblemDetails.DomainException(exception, dtoMessage);
            NotificationEventBus()
                .Emit(NotificationEvent.ErrorOccurred, dtoMessage)
                .Emit(NotificationEvent.DomainErrorOccurred, problemDetails);
        }
        catch (DtoValidationException exception)
        {
            ProblemDetails problemDetails = ProblemDetails.ValidationException(exception, dtoMessage);
            NotificationEventBus()
                .Emit(NotificationEvent.ErrorOccurred, dtoMessage)
                .Emit(NotificationEvent.ValidationError, problemDetails);
        }
        catch (Exception exception)
        {
            ProblemDetails problemDetails = ProblemDetails.UnhandledException(dtoMessage);
            logger.LogError(exception);
            NotificationEventBus()
                .Emit(NotificationEvent.ErrorOccurred, dtoMessage)
                .Emit(NotificationEvent.InternalServerErrorOccured, problemDetails);
        }
    }

    /// <summary>
    /// A request that does not implement IDtoMessage gets an empty RequestId, so error events still
    /// carry a message.
    /// </summary>
    private static DtoMessage CreateDtoMessage<TResponse>(
        IRequest<TResponse> request) => request is not IDtoMessage dtoRequest
        ? new DtoMessage
        {
            RequestId = ""
        }
        : new DtoMessage
        {
            RequestId = dtoRequest.RequestId
        };

    /// <summary>
    /// Same rule as above, applied to notifications.
    /// </summary>
    private static DtoMessage CreateDtoMessage(
        INotification notification) => notification is not IDtoMessage dtoRequest
        ? (new DtoMessage { RequestId = "" })
        : (new DtoMessage { RequestId = dtoRequest.RequestId });
}
