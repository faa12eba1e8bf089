/*
 * Query holding the request, document and view ids. FromRequest copies all three straight from the
 * request, so a null in the request replaces the empty-string defaults. The document id is later
 * compared against the linker ids of open projects.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession
{
    public sealed class SmartDesignSessionQuery : IDtoRequest<SmartDesignSessionResponse>
    {
        public static SmartDesignSessionQuery FromRequest(SmartDesignSessionRequest request)
        {
            return new SmartDesignSessionQuery
            {
                RequestId = request.RequestId,
                DocumentId = request.DocumentId,
                ViewUniqueId = request.ViewUniqueId
            };
        }

        public string RequestId { get; set; } = "";
        public string DocumentId { get; set; } = "";
        public string ViewUniqueId { get; set; } = "";
    }
}
