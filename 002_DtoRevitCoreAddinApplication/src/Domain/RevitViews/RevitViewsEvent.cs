using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.RevitViews;

public sealed class RevitViewsEvent : StringEnum, IRevitToBrowser
{
    /// <summary>
    /// View events sent to the browser. Each property read builds a new instance, and only these
    /// four values exist.
    /// </summary>
    public static RevitViewsEvent RevitViewsReceived => new("revitViewsReceived");
    public static RevitViewsEvent CurrentRevitViewReceived => new("currentRevitViewReceived");
    public static RevitViewsEvent OpenViewExecuted => new("openViewExecuted");
    public static RevitViewsEvent IsViewInDocument => new("isViewInDocument");

    private RevitViewsEvent(string value) : base(value)
    {
    }
}
