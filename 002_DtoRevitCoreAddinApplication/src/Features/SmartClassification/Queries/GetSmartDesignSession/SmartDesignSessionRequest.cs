/*
 * Raw payload naming the request, the linked project document and the view's unique id.
 */
namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession
{
    public sealed class SmartDesignSessionRequest
    {
        public string RequestId { get; set; }
        public string DocumentId { get; set; }
        public string ViewUniqueId { get; set; }
    }
}
