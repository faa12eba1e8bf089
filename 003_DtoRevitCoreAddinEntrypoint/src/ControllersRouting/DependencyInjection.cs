/*
 * Registers ControllerDispatcher as a transient IControllerDispatcher, so each resolution gets a
 * new dispatcher; the collection is returned for chaining.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

internal static class DependencyInjection
{
    public static IServiceCollection AddDtoControllersRouting(this IServiceCollection services)
    {
        services.RegisterTransient<IControllerDispatcher, ControllerDispatcher>();
        return services;
    }
}
