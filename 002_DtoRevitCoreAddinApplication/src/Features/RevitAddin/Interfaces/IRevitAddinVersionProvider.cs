/*
 * Fetches the latest add-in version asynchronously from a URL, with cancellation. The current
 * version is returned synchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Domain.RevitAddin;

namespace Dto.Revit.Core.Addin.Application.Features.RevitAddin.Interfaces;

public interface IRevitAddinVersionProvider
{
    Task<DtoRevitAddin> GetLatestVersion(string url, CancellationToken cancellationToken);
    DtoRevitAddin GetCurrentVersion();
}
