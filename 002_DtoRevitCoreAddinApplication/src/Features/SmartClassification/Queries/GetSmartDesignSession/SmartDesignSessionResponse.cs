/*
 * Reply with the request id and exported view string, both defaulting to empty.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession
{
    public sealed class SmartDesignSessionResponse
    {
        public string RequestId { get; set; } = "";
        public string Result { get; set; } = "";
    }
}
