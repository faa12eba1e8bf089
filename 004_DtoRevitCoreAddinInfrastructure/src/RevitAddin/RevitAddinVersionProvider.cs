/*
 * Supplies add-in version records. The current version is deserialized from a
 * dtoRevitAddinVersion.json file that sits next to the executing assembly. The latest version
 * comes from an HTTP GET on a caller-given URL, run through a retry policy of three attempts with
 * 500 ms pauses. In the Development environment the remote call is skipped and the local file's
 * version is returned instead.
 */
using System.Net.Http;
using System.Reflection;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Interfaces;
using Dto.Revit.Core.Addin.Domain.RevitAddin;
using Dto.Revit.Core.Addin.Infrastructure.Resilience;
using Dto.Shared.Extensions;
using Newtonsoft.Json;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitAddin;

public class RevitAddinVersionProvider : IRevitAddinVersionProvider
{
    private readonly IConfiguration configuration;

    private readonly BasicRetryPolicy retryPolicy;

    public RevitAddinVersionProvider(IConfiguration configuration)
    {
        this.configuration = configuration;
        retryPolicy = new BasicRetryPolicy(3, 500);
    }

    public async Task<DtoRevitAddin?> GetLatestVersion(string url, CancellationToken cancellationToken)
    {
        if (configuration.RevitAddinEnvironment == "Development")
        {
            return GetCurrentVersion();
        }

        using HttpClient overrideClient = new HttpClient();
        overrideClient.BaseAddress = new Uri(url);

        // A non-success status yields null, and the predicate treats null as a reason to retry.
        // Exceptions from the request are retried too. After three failed attempts the policy
        // throws rather than returning null.
        return await retryPolicy.ExecuteAsync(
            () =>
            {
                HttpResponseMessage response = overrideClient.GetAsync("", cancellationToken).GetAwaiter().GetResult();

                if (!response.IsSuccessStatusCode)
                {
                    return Task.FromResult<DtoRevitAddin?>(null);
                }

                string responseBody = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();

                return Task.FromResult(responseBody.ToObjectNoCasePolicy<DtoRevitAddin>());
            }, (result) => result == null);
    }

    public DtoRevitAddin GetCurrentVersion()
    {
        // If the directory cannot be determined, the file name is combined with an empty path and
        // is looked up relative to the working directory.
        var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
        var fileContent = File.ReadAllText(Path.Combine(assemblyPath, "dtoRevitAddinVersion.json"));

        return fileContent.ToObjectNoCasePolicy<DtoRevitAddin>()!;
    }
}
