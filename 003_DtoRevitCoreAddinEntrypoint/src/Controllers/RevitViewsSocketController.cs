/*
 * Offers the same view operations as routed endpoints instead of event-bus publishers. The
 * class-level RevitRoute prefix combines with each method's route into keys such as
 * revit/views/all or revit/views/exists. ControllerRouter maps those keys to these methods, and
 * ControllerDispatcher invokes them. Each routed method only turns its request into a mediator
 * query or command and returns the awaited result. Nothing is emitted on an event bus, although
 * EventBusName is still exposed.
 */
#nullable disable
using System;
using System.Threading.Tasks;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Commands.OpenView;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.CurrentRevitView;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.IsViewInDocument;
using Dto.Revit.Core.Addin.Domain.Enums;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;
using Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

[RevitRoute("revit/views")]
internal sealed class RevitViewsSocketController : IRevitViewsController
{
    public string ControllerName => ControllerNames.RevitViewsController;
    public string EventBusName => EventBus.RevitViewsEventBus;

    /// <summary>
    /// Holds the id of the last current-view request for EmitCurrentRevitView; it starts as an
    /// empty string.
    /// </summary>
    private string currentRevitViewRequestId = "";

    private readonly IMediator mediator;

    public RevitViewsSocketController(IMediator mediator)
    {
        this.mediator = mediator;
    }

    [RevitRoute("all")]
    public async Task<RevitViewsResponse> GetRevitViews(RevitViewsRequest request)
    {
        var query = RevitViewsQuery.FromRequest(request);
        return await mediator.Send(query);
    }

    [RevitRoute("current")]
    public async Task<CurrentRevitViewResponse> GetCurrentRevitView(CurrentRevitViewRequest request)
    {
        currentRevitViewRequestId = request.RequestId;
        var query = CurrentRevitViewQuery.FromRequest(request);
        return await mediator.Send(query);
    }

    /// <summary>
    /// Carries no RevitRoute attribute, so the router never maps it and the dispatcher cannot reach
    /// it.
    /// </summary>
    public Task<CurrentRevitViewResponse> EmitCurrentRevitView() => GetCurrentRevitView(new CurrentRevitViewRequest { RequestId = currentRevitViewRequestId });

    [RevitRoute("open")]
    public async Task<OpenViewResponse> OpenView(OpenViewRequest request)
    {
        var command = OpenViewCommand.FromRequest(request);
        return await mediator.Send(command);
    }

    [RevitRoute("exists")]
    public async Task<IsViewInDocumentResponse> IsViewInDocument(IsViewInDocumentRequest request)
    {
        var query = IsViewInDocumentQuery.FromRequest(request);
        return await mediator.Send(query);
    }
}
