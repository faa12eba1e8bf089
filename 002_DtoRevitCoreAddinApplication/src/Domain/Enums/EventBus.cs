namespace Dto.Revit.Core.Addin.Domain.Enums;

/// <summary>
/// Names of the browser's event buses (window.{name}).
/// </summary>
public static class EventBus
{
    /// <summary>
    /// Each value must match its window property name in the browser. A renamed constant addresses
    /// a different property.
    /// </summary>
    public const string DetailDrawingEventBus = "detailDrawingEventBus";
    public const string DetailLibraryEventBus = "detailLibraryEventBus";
    public const string RevitAddinEventBus = "revitAddinEventBus";
    public const string RevitDocEventBus = "revitDocEventBus";
    public const string RevitViewsEventBus = "revitViewsEventBus";
    public const string SmartClassificationEventBus = "smartClassificationEventBus";
    public const string NotificationEventBus = "notificationEventBus";
}
