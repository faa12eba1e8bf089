using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.Enums;

/// <summary>
/// Error events sent to the browser. Changing a string changes the event name the browser receives.
/// </summary>
public sealed class NotificationEvent : StringEnum, IRevitToBrowser
{
    public static NotificationEvent ErrorOccurred => new("errorOccurred");
    public static NotificationEvent DomainErrorOccurred => new("domainErrorOccurred");
    public static NotificationEvent ValidationError => new("validationError");
    public static NotificationEvent InternalServerErrorOccured => new("internalServerErrorOccured");

    private NotificationEvent(string value) : base(value)
    {
    }
}
