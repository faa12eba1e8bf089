/*
 * Incoming payload for listing views; Select holds view type names, empty by default.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews
{
    public sealed class RevitViewsRequest
    {
        public string? RequestId { get; set; }

        public string[] Select { get; set; } = Array.Empty<string>();
    }
}
