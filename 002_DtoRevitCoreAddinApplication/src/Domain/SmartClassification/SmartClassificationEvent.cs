using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.SmartClassification;

public sealed class SmartClassificationEvent : StringEnum, IRevitToBrowser
{
    /// <summary>
    /// Smart classification events sent to the browser. Changing a string changes the event name
    /// the browser receives.
    /// </summary>
    public static SmartClassificationEvent SmartDesignSessionReceived => new("smartDesignSessionReceived");
    public static SmartClassificationEvent SmartDesignSessionModulesReceived => new("smartDesignSessionModulesReceived");
    public static SmartClassificationEvent SmartCompanyLibraryReceived => new("smartCompanyLibraryReceived");

    private SmartClassificationEvent(string value) : base(value)
    {
    }
}
