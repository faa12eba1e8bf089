using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Interfaces;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.CalloutGeneration;

internal static class DependencyInjection
{
    public static IServiceCollection AddCalloutGenerator2D(this IServiceCollection services)
    {
        services.RegisterSingleton<ICalloutGenerator2D, CalloutGenerator2D>();

        return services;
    }
}
