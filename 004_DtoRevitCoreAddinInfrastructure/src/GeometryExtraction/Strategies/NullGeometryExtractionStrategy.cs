/*
 * Returns a new empty list on every call and ignores both element and view.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Autodesk.Revit.DB;

internal sealed class NullGeometryExtractionStrategy : IElementGeometryExtractionStrategy
{
    public IEnumerable<GeometryObject> GetGeometries(Element element, View view)
    {
        return new List<GeometryObject>();
    }
}
