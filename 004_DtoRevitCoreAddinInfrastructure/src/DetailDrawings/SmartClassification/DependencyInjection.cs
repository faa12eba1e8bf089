/*
 * Registers the smart classification services as singletons in the add-in's container, each built
 * by an explicit factory lambda. The library service pulls its geometry, metadata and text
 * extractors from the provider, so those must be registered in the same container before it is
 * resolved. The module extractor is given the strategy factory registered just before it.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;

using Application.Features.GeometryExtraction.Interfaces;
using Application.Features.SmartClassification.Interfaces;
using Application.Features.TextExtraction.Interfaces;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Strategies;

internal static class DependencyInjection
{
    public static IServiceCollection AddSmartClassification(this IServiceCollection services)
    {
        services.RegisterSingleton<ISmartDesignSessionService, SmartDesignSessionService>(_ =>
            new SmartDesignSessionService());

        services.RegisterSingleton<ISmartCompanyLibraryService, SmartCompanyLibraryService>(serviceProvider =>
            new SmartCompanyLibraryService(
                serviceProvider.GetService<IRevitGeometryExtractor>(),
                serviceProvider.GetService<IElementMetadata3DExtractor>(),
                serviceProvider.GetService<IRevitTextExtractor>()));

        services.RegisterSingleton<Strategies.Abstractions.IAssemblyModuleExtractionStrategyFactory,
            Strategies.AssemblyModuleExtractionStrategyFactory>(_ =>
            new AssemblyModuleExtractionStrategyFactory());

        // Resolving the factory from the provider means the singleton extractor and any other
        // consumer share one factory instance.
        services.RegisterSingleton<IAssemblyModuleExtractor, AssemblyModuleExtractor>(serviceProvider =>
            new AssemblyModuleExtractor(
                serviceProvider
                    .GetService<Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions.IAssemblyModuleExtractionStrategyFactory>()));

        return services;
    }
}
