namespace Dto.Revit.Core.Addin.Domain.Enums;

/// <summary>
/// Names under which the controllers are bound in the browser.
/// </summary>
public static class ControllerNames
{
    /// <summary>
    /// Each value must match the name used on the browser side. A renamed constant no longer binds
    /// there.
    /// </summary>
    public const string RevitDetailDrawingController = "revitDetailDrawingController";
    public const string DetailLibraryController = "detailLibraryController";
    public const string RevitAddinController = "revitAddinController";
    public const string RevitDocController = "revitDocController";
    public const string RevitViewsController = "revitViewsController";
    public const string SmartClassificationController = "smartClassificationController";
}
