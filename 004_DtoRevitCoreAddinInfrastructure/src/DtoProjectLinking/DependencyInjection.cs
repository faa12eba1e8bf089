/*
 * Registers the project linker as a singleton created by ProjectLinker.WithSchema, which builds
 * its extensible-storage schema; the factory ignores the service provider.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.DtoProjectLinking;
namespace Dto.Revit.Core.Addin.Infrastructure.DtoProjectLinking;

internal static class DependencyInjection
{
    public static IServiceCollection AddProjectLinking(this IServiceCollection services)
    {
        services.RegisterSingleton<IProjectLinker,ProjectLinker>
        (
            _ => ProjectLinker.WithSchema()
        );

        return services;
    }
}
