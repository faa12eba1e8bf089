/*
 * Registers the geometry and text extraction services as singletons. The graph path factory feeds
 * the geometry path strategy factory, and both strategy factories feed the Revit geometry
 * extractor.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.GeometryExtraction.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.TextExtraction.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.GeometryPaths.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies;
using Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.TextExtraction;

namespace Dto.Revit.Core.Addin.Infrastructure.GeometryExtraction;

internal static class DependencyInjection
{
    public static IServiceCollection AddGeometryExtraction(this IServiceCollection services)
    {
        services.RegisterSingleton<IElementGeometryExtractionStrategyFactory,
            ElementGeometryExtractionStrategyFactory>();

        // Registered with an instance created here rather than one the container constructs.
        services.RegisterSingleton<IGraphPathFactory, GraphPathFactory>(new GraphPathFactory());

        // The delegate resolves IGraphPathFactory, so the registration above must be resolvable
        // when this factory is first requested.
        services.RegisterSingleton<IGeometryPathExtractionStrategyFactory,
            GeometryPathExtractionStrategyFactory>(serviceProvider => new GeometryPathExtractionStrategyFactory(
                    serviceProvider.GetService<IGraphPathFactory>()));

        // Built from the element strategy factory and the path strategy factory registered above.
        services.RegisterSingleton<IRevitGeometryExtractor, RevitGeometryExtractor>(
            serviceProvider => new RevitGeometryExtractor(
                    serviceProvider.GetService<IElementGeometryExtractionStrategyFactory>(),
                    serviceProvider.GetService<IGeometryPathExtractionStrategyFactory>()));

        services.RegisterSingleton<IElementMetadata3DExtractor, ElementMetadata3DExtractor>();

        services.RegisterSingleton<IRevitTextExtractor, RevitTextExtractor>();

        // Returns the same collection so registration calls can be chained.
        return services;
    }
}
