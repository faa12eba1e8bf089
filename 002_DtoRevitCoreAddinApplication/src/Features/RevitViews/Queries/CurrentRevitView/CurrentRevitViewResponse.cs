/*
 * Reply for the current-view query: the echoed request id and the active view's contract model.
 */
#region Usings

using Dto.Revit.Core.Addin.Application.Features.RevitViews.ViewModels;

#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.CurrentRevitView;

public sealed class CurrentRevitViewResponse
{
    public string? RequestId { get; set; }

    public RevitViewContractModel? CurrentView { get; set; }
}
