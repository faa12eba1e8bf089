using Dto.Revit.Core.Addin.Domain.GeometryExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies.Abstractions;

internal interface IGeometryPathExtractionStrategyFactory
{
    /// <summary>
    /// Returns the path strategy for the group of one geometry type.
    /// </summary>
    IRevitGeometryPathStrategy CreateStrategy(GeometryType geometryType);
}
