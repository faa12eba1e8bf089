/*
 * Registers RevitAddinVersionProvider as the singleton implementation of
 * IRevitAddinVersionProvider and returns the same collection for chaining.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Interfaces;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitAddin;

internal static class DependencyInjection
{
    public static IServiceCollection RegisterAddinServices(this IServiceCollection services)
    {
        services.RegisterSingleton<IRevitAddinVersionProvider, RevitAddinVersionProvider>();
        return services;
    }
}
