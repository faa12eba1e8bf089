/*
 * Shortcuts from a UIApplication to the active document and its active view, and to the documents
 * currently open. The project list leaves out family documents and linked documents. The
 * active-document helpers assume a document is open in the UI.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    public static class RevitApplicationExtensions
    {
        /// <summary>
        /// Get active view from Revit UIApplication
        /// </summary>
        /// <param name="uiApplication">Revit application</param>
        /// <returns>Current View of the Revit UIApplication</returns>
        public static View GetActiveView(this UIApplication uiApplication)

        {
            return uiApplication.ActiveUIDocument.Document.ActiveView;
        }

        public static Document GetActiveDocument(this UIApplication uiApplication)

        {
            return uiApplication.ActiveUIDocument.Document;
        }

        public static IReadOnlyList<Document> GetOpenedDocuments(this UIApplication uiApplication)
        {
            // The open documents are copied into an array, so later opening or closing documents
            // does not change the returned list.
            return uiApplication.Application.Documents.Cast<Document>()
                .ToArray();
        }

        public static IReadOnlyList<Document> GetOpenedProjectDocuments(this UIApplication uiApp)
        {
            return uiApp.GetOpenedDocuments()
                .Where(d => false == d.IsFamilyDocument && false == d.IsLinked)
                .ToList();
        }
    }
}
