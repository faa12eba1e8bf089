/*
 * Holds the Revit UI application that RevitTask stores before each delegate runs, and answers
 * queries for it and for the active document, view and UI document. UiApp stays null until the
 * first such delegate has run.
 */
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitTasks
{
    internal sealed class RevitContext : IRevitContext, IRevitContextProvider
    {
        public Autodesk.Revit.UI.UIApplication UiApp { get; set; }

        public Autodesk.Revit.UI.UIApplication GetUiApplication()
        {
            return this.UiApp;
        }

        public Autodesk.Revit.DB.View GetActiveView()
        {
            return UiApp.GetActiveView();
        }

        public Autodesk.Revit.DB.Document GetActiveDocument()
        {
            return UiApp.GetActiveDocument();
        }

        public Autodesk.Revit.UI.UIDocument GetActiveUiDocument()
        {
            return UiApp.ActiveUIDocument;
        }
    }
}
