/*
 * Flat view shape returned by the view queries; ViewId and ViewType stay null in a blank model.
 */
namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.ViewModels
{
    public sealed class RevitViewContractModel
    {
        public long? ViewId { get; set; }

        public string? ViewType { get; set; }
        public string ViewUniqueId { get; set; } = "";

        public string ViewName { get; set; } = "";

        public string DocumentId { get; set; } = "";
    }
}
