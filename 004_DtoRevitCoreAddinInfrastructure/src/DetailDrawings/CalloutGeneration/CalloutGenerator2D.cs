using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.CalloutGeneration;

internal sealed class CalloutGenerator2D : ICalloutGenerator2D
{
    private const double SearchDistance = 1.5;

    private static readonly BuiltInCategory[] CutCategories =
    [
        BuiltInCategory.OST_Walls,
        BuiltInCategory.OST_Floors,
        BuiltInCategory.OST_Roofs,
        BuiltInCategory.OST_Ceilings
    ];

    public List<ElementId> GenerateCallouts2D(View activeView)
    {
        try
        {
            var viewSetup = ViewSetup.Create(activeView);
            var bounds = new ElementSectionExtractor(viewSetup).GetElementSections(CutCategories)
                .Select(x => x.BoundsInXy)
                .ToList();
            // Bounds are in the view's positive-XY frame. The inverse maps callout corners back
            // into model coordinates.
            var toModel = viewSetup.TransformToPositiveXy.Inverse;
            // First throws if the document has no detail view type. That is wrapped below like any
            // other failure.
            var detailViewType = new FilteredElementCollector(activeView.Document)
                .OfClass(typeof(ViewFamilyType))
                .Cast<ViewFamilyType>()
                .First(x => x.ViewFamily == ViewFamily.Detail);

            // All callouts are created in one transaction, and Meetings is enumerated inside it.
            return DtoRevitTransaction.ActionInTransaction(activeView.Document, "Generate callouts", () => Meetings(bounds)
                .Select(x => ViewSection.CreateCallout(activeView.Document, activeView.Id, detailViewType.Id,
                    toModel.OfPoint(x.Min), toModel.OfPoint(x.Max)).Id)
                .ToList());
        }
        catch (Exception e)
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.CalloutGenerationFailed,
                ErrorMessages.CalloutGenerationFailedMessage(e), e);
        }
    }

    // Where two section bounds touch or lie within the search distance: their common part grown by that distance.
    private static IEnumerable<(XYZ Min, XYZ Max)> Meetings(List<BoundingBoxXYZ> bounds)
    {
        var offset = new XYZ(SearchDistance, SearchDistance, 0);
        // Each unordered pair is checked once, so n bounds give at most n(n-1)/2 callouts, and
        // fewer than two give none.
        for (var i = 0; i < bounds.Count - 1; i++)
        {
            for (var j = i + 1; j < bounds.Count; j++)
            {
                var low = new XYZ(Math.Max(bounds[i].Min.X, bounds[j].Min.X), Math.Max(bounds[i].Min.Y, bounds[j].Min.Y), 0);
                var high = new XYZ(Math.Min(bounds[i].Max.X, bounds[j].Max.X), Math.Min(bounds[i].Max.Y, bounds[j].Max.Y), 0);
                // low minus high is the gap along an axis and is negative where the boxes overlap.
                // Example: X ranges 0..2 and 3..5 give low 3 and high 2, a gap of 1, within 1.5.
                if (low.X - high.X <= SearchDistance && low.Y - high.Y <= SearchDistance)
                {
                    yield return (low - offset, high + offset);
                }
            }
        }
    }
}
