using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.RevitDoc;

/// <summary>
/// Document events sent to the browser. The strings are what the browser receives, so renaming one
/// changes the event name.
/// </summary>
public sealed class RevitDocEvent : StringEnum, IRevitToBrowser
{
    public static RevitDocEvent CurrentRevitDocumentDataReceived => new("currentRevitDocumentDataReceived");
    public static RevitDocEvent OpenedRevitDocumentReceived => new("openedRevitDocumentReceived");
    public static RevitDocEvent LinkedRevitProjectIdentifierReceived => new("linkedRevitProjectIdentifierReceived");

    private RevitDocEvent(string value) : base(value)
    {
    }
}
