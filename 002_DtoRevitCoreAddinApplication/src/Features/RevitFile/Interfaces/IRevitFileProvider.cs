/*
 * Asynchronously downloads a Revit file by URL, name and extension, using both tokens, and returns
 * a string.
 */
using System.Threading.Tasks;

namespace Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;

public interface IRevitFileProvider
{
    Task<string> DownloadRevitFile(
        string revitFileUrl,
        string revitFileName,
        string extension,
        string authToken,
        string membershipToken);
}
