/*
 * Prepares the view with ViewSetup.Create, then computes outlines with the third argument set to
 * false. The nested outlines are flattened into a single geometry sequence.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class NonCompoundGeometryExtractionStrategy : IElementGeometryExtractionStrategy
{
    public IEnumerable<GeometryObject> GetGeometries(Element element, View view)
    {
        ViewSetup.Create(view);

        var outlines = new NewOutlineComputer().ComputeOutlines(element, view, false);

        return outlines.SelectMany(x => x);
    }
}
