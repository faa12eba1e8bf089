using Autodesk.Revit.UI;

namespace Dto.Revit.Core.Addin.Application.Revit;

public static class DocumentUtils
{
    /// <summary>
    /// Opens the file and makes it the active document in the UI.
    /// </summary>
    public static UIDocument OpenAndActivateDocument(UIApplication uiApp, string filePath)
        => uiApp.OpenAndActivateDocument(filePath);
}
