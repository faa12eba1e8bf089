/*
 * Registers the core services. The browser message builder and the time service are created fresh
 * on each resolution, while one logger is kept for the container's lifetime, so its queue and save
 * task are shared by all callers.
 */
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Core.Addin.Infrastructure.Services
{
    internal static class DependencyInjection
    {
        public static IServiceCollection RegisterServices(this IServiceCollection services)
        {
            services.RegisterTransient<IEventBusBuilder, RevitToBrowserMessageBuilder>();
            services.RegisterSingleton<ILogger, Logger>();
            services.RegisterTransient<IDateTimeService, DateTimeService>();

            return services;
        }
    }
}
