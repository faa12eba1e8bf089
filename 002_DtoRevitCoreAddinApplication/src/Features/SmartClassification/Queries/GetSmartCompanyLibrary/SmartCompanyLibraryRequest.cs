/*
 * Raw payload for the company library query: just a request id.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary
{
    public sealed class SmartCompanyLibraryRequest
    {
        public string RequestId { get; set; }
    }
}
