/*
 * Registers a single RevitContext and exposes it under both of its interfaces. The task service is
 * registered as a QueuedRevitTask wrapping a RevitTask that writes into that same context.
 */
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitTasks
{
    internal static class DependencyInjection
    {
        public static IServiceCollection AddRevitTasks(this IServiceCollection services)
        {
            // Registering one concrete instance lets both factory lines below resolve the same
            // object, so the UI application stored by RevitTask can be read through IRevitContext.
            services.RegisterSingleton(new RevitContext());
            services.RegisterSingleton<IRevitContextProvider, RevitContext>(serviceProvider => serviceProvider.GetService<RevitContext>());
            services.RegisterSingleton<IRevitContext, RevitContext>(serviceProvider => serviceProvider.GetService<RevitContext>());
            services.RegisterSingleton<IRevitTask, QueuedRevitTask>(serviceProvider =>
            {
                var revitTask = new RevitTask(serviceProvider.GetService<IRevitContextProvider>());

                return new QueuedRevitTask(revitTask);
            });
            return services;
        }
    }
}
