/*
 * Maps a GeometryType to a new path strategy. The Solid, Face and Lines strategies all share the
 * injected graph path factory.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;

using Abstractions;
using Dto.Revit.Core.Addin.Domain.GeometryExtraction;
using GeometryPaths.Abstractions;

internal sealed class GeometryPathExtractionStrategyFactory(IGraphPathFactory graphPathFactory)
    : IGeometryPathExtractionStrategyFactory
{
    /// <summary>
    /// A fresh strategy is built on every call, so strategies hold no state between geometry
    /// groups.
    /// </summary>
    public IRevitGeometryPathStrategy CreateStrategy(GeometryType geometryType)
    {
        if (geometryType.Equals(GeometryType.Solid))
        {
            return new RevitSolidsPathStrategy(
                graphPathFactory);
        }

        if (geometryType.Equals(GeometryType.Face))
        {
            return new RevitFacesPathStrategy(
                graphPathFactory);
        }

        if (geometryType.Equals(GeometryType.Lines))
        {
            return new RevitLinesPathStrategy(
                graphPathFactory);
        }

        // Unknown and unmatched types get the null strategy. Their geometry groups are dropped
        // without error.
        return new RevitNullPathStrategy();
    }
}
