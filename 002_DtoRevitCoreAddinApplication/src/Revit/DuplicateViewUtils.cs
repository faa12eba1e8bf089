using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;

namespace Dto.Revit.Core.Addin.Application.Revit;

public static class DuplicateViewUtils
{
    /// <summary>
    /// Copies the drafting view and the elements it owns into the target document.
    /// </summary>
    public static ViewDrafting DuplicateSingleDraftingView(Document sourceDocument, ViewDrafting draftingView, Document targetDocument)
    {
        try
        {
            // Both copies run in one transaction on the target, so a failure leaves neither the
            // view nor its elements behind.
            return DtoRevitTransaction.ActionInTransaction(targetDocument, "Duplicate drafting view", () =>
            {
                var options = new CopyPasteOptions();
                // The view is copied alone first; the elements drawn in it are copied view to view
                // below.
                var copiedViewId = ElementTransformUtils
                    .CopyElements(sourceDocument, new List<ElementId> { draftingView.Id }, targetDocument, Transform.Identity, options)
                    .First();
                var copiedView = (ViewDrafting)targetDocument.GetElement(copiedViewId);

                var elementIds = new FilteredElementCollector(sourceDocument, draftingView.Id)
                    .WhereElementIsNotElementType()
                    .Where(e => e.ViewSpecific)
                    .Select(e => e.Id)
                    .ToList();
                // An empty drafting view skips the copy, because CopyElements rejects an empty id
                // list.
                if (elementIds.Count > 0)
                {
                    ElementTransformUtils.CopyElements(draftingView, elementIds, copiedView, Transform.Identity, options);
                }

                return copiedView;
            });
        }
        catch (Exception e)
        {
            // Every failure, including Revit's, becomes a domain error that keeps the original as
            // its inner exception.
            throw new DtoDomainException(DetailDrawingErrorCodes.ViewElementsCopyFault, DetailDrawingErrorCodes.ViewElementsCopyFaultMessage, e);
        }
    }
}
