/*
 * Answers whether the running add-in's version differs from the latest available one. FromRequest
 * copies RequestId and the version source into the query. The handler asks
 * IRevitAddinVersionProvider for the latest version from that source and for the current one,
 * compares their Version values, and echoes RequestId. It calls no Revit API, so unlike the other
 * handlers in these files it does not go through IRevitTask.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Domain.RevitAddin;

namespace Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.CheckIfAddinIsCompatible
{
    public class CheckIfAddinIsCompatibleQuery : IDtoRequest<CheckIfAddinIsCompatibleResponse>
    {
        public string RequestId { get; set; }
        
        public string LatestAddinVersionSource { get; set; }

        public static CheckIfAddinIsCompatibleQuery FromRequest(CheckIfAddinIsCompatibleRequest request)
        {
            return new CheckIfAddinIsCompatibleQuery
            {
                RequestId = request.RequestId,
                LatestAddinVersionSource = request.LatestAddinVersionSource,
            };
        }
    }

    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal sealed class CheckIfAddinIsCompatibleQueryHandler : IRequestHandler<CheckIfAddinIsCompatibleQuery, CheckIfAddinIsCompatibleResponse>
    {
        private readonly IRevitAddinVersionProvider revitAddinVersionProvider;

        public CheckIfAddinIsCompatibleQueryHandler(IRevitAddinVersionProvider revitAddinVersionProvider)
        {
            this.revitAddinVersionProvider = revitAddinVersionProvider;
        }

        public async Task<CheckIfAddinIsCompatibleResponse> Handle(CheckIfAddinIsCompatibleQuery request, CancellationToken cancellationToken)
        {
            try
            {
                // The remote lookup is awaited first and receives the cancellation token;
                // GetCurrentVersion is synchronous.
                DtoRevitAddin latestVersion = await revitAddinVersionProvider.GetLatestVersion(request.LatestAddinVersionSource, cancellationToken);
                DtoRevitAddin currentVersion = revitAddinVersionProvider.GetCurrentVersion();
                // IsIncompatible is true whenever the two Version values differ, whether the
                // installed one is older or newer. Through the null-conditional operators, a null
                // result from either provider compares as a null Version, so two null results give
                // false.
                return new CheckIfAddinIsCompatibleResponse
                {
                    RequestId = request.RequestId,
                    IsIncompatible = latestVersion?.Version != currentVersion?.Version,
                };
            }
            catch (Exception ex)
            {
                // Every exception, including a cancellation, becomes a DtoDomainException with the
                // version_could_not_be_checked code, and the original exception is passed along.
                throw new DtoDomainException(RevitAddinErrorCodes.VersionCouldNotBeChecked, RevitAddinErrorCodes.VersionCouldNotBeCheckedMessage, ex);
            }
        }
    }

    public class CheckIfAddinIsCompatibleRequest
    {
        public string RequestId { get; set; }
        
        public string LatestAddinVersionSource { get; set; }
    }

    public sealed class CheckIfAddinIsCompatibleResponse
    {
        public string RequestId { get; set; }

        public bool IsIncompatible { get; set; }
    }
}
