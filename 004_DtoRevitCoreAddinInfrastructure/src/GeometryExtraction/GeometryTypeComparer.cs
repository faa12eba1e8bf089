/*
 * Orders GeometryType values by their position in a fixed list: Solid first, then Lines, then
 * Unknown.
 */
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction;

internal sealed class GeometryTypeComparer() : IComparer<GeometryType>
{
    private readonly List<GeometryType> geometryTypeOrder = new List<GeometryType>()
    {
        GeometryType.Solid,
        GeometryType.Lines,
        GeometryType.Unknown
    };

    public int Compare(GeometryType x, GeometryType y)
    {
        int orderX = geometryTypeOrder.FindIndex(
        t => Equals(t, x));
        int orderY = geometryTypeOrder.FindIndex(
        t => Equals(t, y));

        // The result is the index difference, so Solid against Unknown gives 0 - 2 = -2; a value
        // not in the list gets -1 and sorts before Solid.
        return orderX - orderY;
    }
}
