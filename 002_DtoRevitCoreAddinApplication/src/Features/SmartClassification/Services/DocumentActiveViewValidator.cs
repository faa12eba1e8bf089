/*
 * Resolves and checks the Revit document and view a request refers to, throwing a
 * DtoDomainException with a specific code when either cannot be used. The document is found by
 * comparing each open project's linker id with the requested id, and the view is found by its
 * unique id.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Services
{
    internal sealed class DocumentActiveViewValidator
    {
        public static Document GetActiveAndLinkedDocument(UIApplication uiApp, string documentId, IProjectLinker projectLinker)
        {
            // The comparison is exact, case-sensitive string equality on the ToString form of the
            // linker id, and a null requested id matches nothing. SingleOrDefault throws if two
            // open documents yield the same id.
            var document = uiApp.GetOpenedProjectDocuments()
                .Select(d => new { Document = d, DocumentId = projectLinker.GetDocumentId(d).ToString() })
                .SingleOrDefault(d => d.DocumentId.Equals(documentId))
                ?.Document;

            // A document that matches but is not the active one is rejected with the same
            // not-found error.
            if (document == null || !document.IsActiveDocument())
            {
                throw new DtoDomainException(
                    errorCode: "linked_project_not_found",
                    message: "The linked project was not found. Make sure that you have opened and activated the linked Revit project.");
            }

            return document;
        }

        public static void AssertDocumentIsProject(Document document)
        {
            if (document.IsFamilyDocument)
            {
                throw new DtoDomainException(
                    errorCode: DetailDrawingErrorCodes.IsFamilyDocument,
                    message: DetailDrawingErrorCodes.IsFamilyDocumentMessage);
            }
        }

        public static View GetLinkedView(Document document, string viewUniqueId)
        {
            // Scans every view in the document for an exact UniqueId match.
            var view = document.Select<View>()
                .SingleOrDefault(v => v.UniqueId.Equals(viewUniqueId));

            if (view == null)
            {
                throw new DtoDomainException(
                    errorCode: "linked_view_not_found",
                    message: "The linked view was not found! Make sure your linked view still exists.");
            }

            return view;
        }
    }
}
