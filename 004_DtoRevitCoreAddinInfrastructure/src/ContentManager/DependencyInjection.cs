using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.ContentManager;

namespace Dto.Revit.Core.Addin.Infrastructure.ContentManager;

internal static class DependencyInjection
{
    public static IServiceCollection AddContentManager(this IServiceCollection services)
    {
        // One resizer instance is shared by every consumer.
        services.RegisterSingleton<IImageResizer, ImageResizer>();

        return services;
    }
}
