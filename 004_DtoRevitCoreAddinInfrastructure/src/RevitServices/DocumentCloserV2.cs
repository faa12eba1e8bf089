/*
 * Closes a document, optionally showing a view's elements in a fallback document first. Close
 * collects the non-type elements visible in viewIdToActivate within the fallback document, shows
 * them inside a transaction and refreshes its active view. The finally block then regenerates and
 * closes the main document without saving, whatever happened before. Dispose releases the Document
 * object.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.RevitServices;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Application.Revit;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitServices;

internal sealed class DocumentCloserV2 : IDisposable
{
    private readonly Document document;
    private readonly Document? fallbackDocumentOnClose;

    public DocumentCloserV2(Document document, Document? fallbackDocumentOnClose)
    {
        this.document = document;
        this.fallbackDocumentOnClose = fallbackDocumentOnClose;
    }

    public void Close(ElementId viewIdToActivate)
    {
        try
        {
            // With no fallback document the method returns at once, but the finally block still
            // closes the document.
            if (fallbackDocumentOnClose is null)
            {
                return;
            }

            // A collector scoped to a view returns only the elements visible in that view.
            var elements = new FilteredElementCollector(fallbackDocumentOnClose, viewIdToActivate).WhereElementIsNotElementType().ToElementIds();
            DtoRevitTransaction.ActionInTransaction(fallbackDocumentOnClose, "Rebook", () =>
            {
                var uiDoc = new UIDocument(fallbackDocumentOnClose);
                uiDoc.ShowElements(elements);
                uiDoc.RefreshActiveView();
                return true;
            });
        }
        finally
        {
            TryToClose();
        }
    }

    private bool TryToClose()
    {
        try
        {
            DtoRevitTransaction.ActionInTransaction(document, "Regenerate", () =>
            {
                document.Regenerate();
                return true;
            });
            return document.Close(false);
        }
        catch (InvalidOperationException)
        {
            // The alias makes this catch Revit's InvalidOperationException, not
            // System.InvalidOperationException. A refused close is reported as false.
            return false;
        }
    }

    public void Dispose()
    {
        document?.Dispose();
    }
}
