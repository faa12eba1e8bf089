/*
 * Registers the six entrypoint controllers against their interfaces in the add-in's own container,
 * each as a singleton. It returns the same collection so registration calls can be chained.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

using IServiceCollection = Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions.IServiceCollection;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

internal static class DependencyInjection
{
    /// <summary>
    /// With singleton lifetime, one controller instance is shared for the life of the container, so
    /// these controllers keep only injected services as fields.
    /// </summary>
    public static IServiceCollection AddDtoControllers(this IServiceCollection services)
    {
        services.RegisterSingleton<IRevitDetailDrawingController, RevitDetailDrawingController>();
        services.RegisterSingleton<IRevitDocController, RevitDocController>();

        services.RegisterSingleton<IRevitViewsController, RevitViewsController>();

        services.RegisterSingleton<IRevitAddinController, RevitAddinController>();
        services.RegisterSingleton<IDetailLibraryController, DetailLibraryController>();

        services.RegisterSingleton<ISmartClassificationController, SmartClassificationController>();

        return services;
    }
}
