/*
 * Prepares the view with ViewSetup.Create, then computes outlines with the third argument set to
 * true. The nested outline collections are flattened into one sequence of geometry objects.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class CompoundGeometryExtractionStrategy : IElementGeometryExtractionStrategy
{
    public IEnumerable<GeometryObject> GetGeometries(Element element, View view)
    {
        ViewSetup.Create(view);

        var outlines = new NewOutlineComputer().ComputeOutlines(element, view, true);

        return outlines.SelectMany(x => x);
    }
}
