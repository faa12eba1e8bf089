/*
 * Reply pairing the request id with the exported view string, which defaults to empty.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary
{
    public sealed class SmartCompanyLibraryResponse
    {
        public string RequestId { get; set; }
        public string Result { get; set; } = "";
    }
}
