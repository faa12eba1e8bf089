/*
 * Marker for notifications, and the handler contract a mediator calls with each published one.
 */
namespace Dto.Revit.Addin.Framework.Mediator.Abstractions;

public interface INotification
{
}

public interface INotificationHandler<in TNotification>
    where TNotification : INotification
{
    Task Handle(TNotification notification, CancellationToken cancellationToken);
}
