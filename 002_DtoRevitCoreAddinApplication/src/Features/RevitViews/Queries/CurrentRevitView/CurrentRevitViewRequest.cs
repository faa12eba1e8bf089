/*
 * Incoming payload for the current-view query; RequestId defaults to an empty string.
 */
namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.CurrentRevitView
{
    public sealed class CurrentRevitViewRequest
    {
        public string RequestId { get; set; } = string.Empty;
    }
}
