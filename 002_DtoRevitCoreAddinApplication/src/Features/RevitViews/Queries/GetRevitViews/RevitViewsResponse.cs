/*
 * Reply for the view list query: the echoed request id and the matching views, detail views before
 * drafting views.
 */
#region Usings

using System.Collections.Generic;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.ViewModels;

#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews;

public sealed class RevitViewsResponse
{
    public string? RequestId { get; set; }

    public IReadOnlyList<RevitViewContractModel> Views { get; set; } = new List<RevitViewContractModel>();
}
