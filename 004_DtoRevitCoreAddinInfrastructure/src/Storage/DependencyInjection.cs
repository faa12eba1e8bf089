/*
 * Registers FileStorage as the IFileStorage implementation, with a new instance on each
 * resolution.
 */
using Dto.Revit.Core.Addin.Application.Features.Storage.Interfaces;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Core.Addin.Infrastructure.Storage
{
    internal static class DependencyInjection
    {
        public static IServiceCollection AddStorage(this IServiceCollection services)
        {
            services.RegisterTransient<IFileStorage, FileStorage>();

            return services;
        }
    }
}
