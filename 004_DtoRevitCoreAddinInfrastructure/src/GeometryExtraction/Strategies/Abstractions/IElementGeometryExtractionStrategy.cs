using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies.Abstractions;

internal interface IElementGeometryExtractionStrategy
{
    /// <summary>
    /// Returns the raw geometry objects of an element as seen in the view.
    /// </summary>
    IEnumerable<GeometryObject> GetGeometries(Element element, View view);
}
