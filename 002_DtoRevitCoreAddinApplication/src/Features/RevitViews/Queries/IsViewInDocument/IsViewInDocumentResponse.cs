/*
 * Reply for the view existence check, echoing the request id with the result.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.IsViewInDocument
{
    public sealed class IsViewInDocumentResponse
    {
        public string? RequestId { get; set; }
        public bool IsViewInDocument { get; set; }
    }
}
