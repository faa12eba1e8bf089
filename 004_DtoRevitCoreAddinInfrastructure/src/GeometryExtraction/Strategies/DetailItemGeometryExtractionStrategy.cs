/*
 * Reads an element's geometry directly through Revit Options bound to the view. ToList
 * materializes the result at call time rather than deferring it.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Application.Revit.Extensions;
using Autodesk.Revit.DB;

internal sealed class DetailItemGeometryExtractionStrategy : IElementGeometryExtractionStrategy
{
    public IEnumerable<GeometryObject> GetGeometries(Element element, View view)
    {
        var options = GetGeometryExtractionOptions(view);

        return element.GetGeometries(options).ToList();
    }

    /// <summary>
    /// Hidden objects are excluded and no references are computed, because only the visible shape
    /// in this view is needed.
    /// </summary>
    private static Options GetGeometryExtractionOptions(View view)
    {
        return new Options
        {
            IncludeNonVisibleObjects = false,
            ComputeReferences = false,
            View = view
        };
    }
}
