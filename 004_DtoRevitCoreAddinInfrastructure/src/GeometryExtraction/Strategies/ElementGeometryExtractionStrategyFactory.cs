/*
 * Maps an ElementGeometryType to a new element extraction strategy. DetailItem, Compound and
 * NonCompound each get their own strategy.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Domain.GeometryExtraction;

internal sealed class ElementGeometryExtractionStrategyFactory : IElementGeometryExtractionStrategyFactory
{
    public IElementGeometryExtractionStrategy CreateStrategy(ElementGeometryType geometryType)
    {
        if (geometryType.Equals(ElementGeometryType.DetailItem))
        {
            return new DetailItemGeometryExtractionStrategy();
        }

        if (geometryType.Equals(ElementGeometryType.Compound))
        {
            return new CompoundGeometryExtractionStrategy();
        }

        if (geometryType.Equals(ElementGeometryType.NonCompound))
        {
            return new NonCompoundGeometryExtractionStrategy();
        }

        // Any other value, including Unknown from curve elements, gets the null strategy. Its
        // empty list means the element produces no GeometryData.
        return new NullGeometryExtractionStrategy();
    }
}
