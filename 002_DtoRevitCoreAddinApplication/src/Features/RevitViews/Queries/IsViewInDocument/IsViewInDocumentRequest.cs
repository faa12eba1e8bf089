/*
 * Incoming payload for the view existence check: an optional request id and the view's unique id.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.IsViewInDocument
{
    public sealed class IsViewInDocumentRequest
    {
        public string? RequestId { get; set; }

        public string ViewUniqueId { get; set; } = null!;
    }
}
