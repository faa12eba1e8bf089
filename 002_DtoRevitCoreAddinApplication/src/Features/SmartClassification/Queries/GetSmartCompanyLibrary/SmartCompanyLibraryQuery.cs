/*
 * Query carrying only the request id. FromRequest copies it as is, so a null id in the request
 * replaces the empty default.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary
{
    public sealed class SmartCompanyLibraryQuery : IDtoRequest<SmartCompanyLibraryResponse>
    {
        public static SmartCompanyLibraryQuery FromRequest(SmartCompanyLibraryRequest request)
        {
            return new SmartCompanyLibraryQuery
            {
                RequestId = request.RequestId,
            };
        }

        public string RequestId { get; set; } = "";
    }
}
