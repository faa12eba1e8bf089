/*
 * Registers the mediator types as singletons: DtoMediator and ValidationMediator under their own
 * types, and MediatorExceptionHandler as the IMediator implementation. The same collection is
 * returned so that calls can be chained.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Addin.Framework.Mediator;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Infrastructure.Mediator;

public static class DependencyInjection
{
    public static IServiceCollection RegisterDtoMediator(this IServiceCollection services)
    {
        services.RegisterSingleton<DtoMediator>();
        services.RegisterSingleton<ValidationMediator>();
        services.RegisterSingleton<IMediator, MediatorExceptionHandler>();

        return services;
    }
}
