using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.DetailLibraries;

/// <summary>
/// Detail library events sent to the browser; only these two values can be constructed.
/// </summary>
public sealed class DetailLibraryEvent : StringEnum, IRevitToBrowser
{
    public static DetailLibraryEvent DetailLibraryDrawingExported => new("detailLibraryDrawingExported");
    public static DetailLibraryEvent DetailLibraryDrawingImported => new("detailLibraryDrawingImported");

    private DetailLibraryEvent(string value) : base(value)
    {
    }
}
