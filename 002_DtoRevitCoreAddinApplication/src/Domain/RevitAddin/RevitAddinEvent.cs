using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.RevitAddin;

/// <summary>
/// Add-in events sent to the browser; only these two values can be constructed.
/// </summary>
public sealed class RevitAddinEvent : StringEnum, IRevitToBrowser
{
    public static RevitAddinEvent RevitAddinIncompatible => new("revitAddinIncompatible");
    public static RevitAddinEvent SupportedFileTypesReceived => new("supportedFileTypesReceived");

    private RevitAddinEvent(string value) : base(value)
    {
    }
}
