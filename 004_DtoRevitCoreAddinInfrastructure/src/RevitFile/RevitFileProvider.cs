/*
 * Downloads a Revit file over HTTP into a temp file and returns its path. Each attempt inside the
 * retry policy sends a GET with a bearer token and a membership header. An attempt returns an
 * empty string when the status is not success, the body is empty, or saving fails.
 * string.IsNullOrWhiteSpace is handed to the policy along with the attempt. Any exception that
 * escapes is wrapped as CouldNotDownloadRevitFile.
 */
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.Storage.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.Resilience;
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile;

internal sealed class RevitFileProvider : IRevitFileProvider
{
    private readonly IFileStorage fileStorage;
    private readonly HttpClient httpClient;
    private readonly BasicRetryPolicy retryPolicy;

    public RevitFileProvider(IFileStorage fileStorage)
    {
        this.fileStorage = fileStorage;
        httpClient = new HttpClient();
        retryPolicy = new BasicRetryPolicy(3, 500);
    }

    public async Task<string> DownloadRevitFile(string revitFileUrl, string revitFileName, string extension, string authToken, string membershipToken)
    {
        try
        {
            return await retryPolicy.ExecuteAsync(async () =>
            {
                // downloads file from the URL to a temp directory
                var request = new HttpRequestMessage(HttpMethod.Get, revitFileUrl);
                // A new request is built for each attempt because an HttpRequestMessage cannot be
                // sent twice, so both headers are added to it here.
                request.Headers.Add("Authorization", $"Bearer {authToken}");
                request.Headers.Add("X-DTO-MEMBERSHIP-TOKEN", membershipToken);

                var response = httpClient.SendAsync(request).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    return "";
                }
                                
                var bytes = await response.Content.ReadAsByteArrayAsync();

                if (bytes.IsNullOrEmpty())
                {
                    return "";
                }

                // The path comes from storage using revitFileName and extension, and it is
                // returned only after TrySave succeeds.
                var path = fileStorage.GetTempFilePathWithExtension(revitFileName, extension);
                if (!fileStorage.TrySave(path, bytes))
                {
                    return "";
                }

                return path;
            }, string.IsNullOrWhiteSpace);
        }
        catch (Exception e)
        {
            throw new DtoDomainException(CommonErrorCodes.CouldNotDownloadRevitFile, CommonErrorCodes.CouldNotDownloadRevitFileMessage, e);
        }
    }
}
