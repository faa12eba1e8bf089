/*
 * Gives access to the UI application and the active view, document and UI document.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;

public interface IRevitContext
{
    UIApplication GetUiApplication();
    View GetActiveView();
    Document GetActiveDocument();
    UIDocument GetActiveUiDocument();
}
