/*
 * Reads appsettings.json beside the executing assembly and registers the deserialized object as
 * the IConfiguration singleton.
 */
using System.IO;
using System.Reflection;
using Dto.Revit.Addin.Framework.InversionOfControlContainer;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Entrypoint.Configuration;

internal static class ConfigurationProvider
{
    public static IServiceCollection AddConfiguration(this IServiceCollection services)
    {
        var configuration = ReadConfiguration();
        services.RegisterSingleton<IConfiguration, Configuration>(configuration);

        return services;
    }

    public static Configuration ReadConfiguration()
    {
        // With a null directory, the empty-string fallback leaves just the file name, resolved
        // against the current working directory; File.ReadAllText throws if the file is missing.
        var jsonConfiguration = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, "appsettings.json"));
        return jsonConfiguration.ToObjectNoCasePolicy<Configuration>();
    }
}
