/*
 * Declares operations on Revit views: listing them, reading the current view, opening a view, and
 * checking whether a view is in a document.
 */
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Commands.OpenView;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.CurrentRevitView;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.IsViewInDocument;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

internal interface IRevitViewsController : IRevitController
{
    Task<RevitViewsResponse> GetRevitViews(RevitViewsRequest request);

    Task<CurrentRevitViewResponse> GetCurrentRevitView(CurrentRevitViewRequest request);
    
    /// <summary>
    /// Takes no request, yet it returns the same CurrentRevitViewResponse as GetCurrentRevitView.
    /// </summary>
    Task<CurrentRevitViewResponse> EmitCurrentRevitView();
    
    Task<OpenViewResponse> OpenView(OpenViewRequest request);
    
    Task<IsViewInDocumentResponse> IsViewInDocument(IsViewInDocumentRequest request);
}
