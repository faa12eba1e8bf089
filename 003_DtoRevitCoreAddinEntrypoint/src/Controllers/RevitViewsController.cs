/*
 * Handles Revit view requests: listing views, reading the current view, opening a view, and
 * checking whether a view belongs to a document. Each method maps its request to a mediator query
 * or command and awaits it. It then emits the result on the RevitViews event bus under an
 * operation-specific event and returns the same result. The bus is looked up through
 * RegisterEventBus on every emit. The request id of the most recent current-view request is kept,
 * so EmitCurrentRevitView can repeat that query and broadcast the outcome again.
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
using Dto.Revit.Core.Addin.Domain.RevitViews;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

internal sealed class RevitViewsController : IRevitViewsController
{
    public string ControllerName => ControllerNames.RevitViewsController;
    public string EventBusName => EventBus.RevitViewsEventBus;

    /// <summary>
    /// Empty until GetCurrentRevitView first runs; an EmitCurrentRevitView before that sends an
    /// empty RequestId.
    /// </summary>
    private string currentRevitViewRequestId = "";

    private readonly IMediator mediator;
    private readonly IEventBusBuilder eventBusBuilder;

    public RevitViewsController(IMediator mediator, IEventBusBuilder eventBusBuilder)
    {
        this.mediator = mediator;
        this.eventBusBuilder = eventBusBuilder;
    }

    private IEventBus RevitViewsEventBus() => eventBusBuilder.RegisterEventBus(EventBusName);

    public async Task<RevitViewsResponse> GetRevitViews(RevitViewsRequest request)
    {
        var query = RevitViewsQuery.FromRequest(request);
        var result = await mediator.Send(query);
        RevitViewsEventBus().Emit(RevitViewsEvent.RevitViewsReceived, result);
        return result;
    }

    public async Task<CurrentRevitViewResponse> GetCurrentRevitView(CurrentRevitViewRequest request)
    {
        // Recorded before the query is sent, so later re-emits reuse this id even when this query
        // fails.
        currentRevitViewRequestId = request.RequestId;
        var query = CurrentRevitViewQuery.FromRequest(request);
        var result = await mediator.Send(query);
        RevitViewsEventBus().Emit(RevitViewsEvent.CurrentRevitViewReceived, result);
        return result;
    }

    /// <summary>
    /// Builds a new request holding only the stored id, so any other fields of the last
    /// current-view request are not carried into the repeat.
    /// </summary>
    public Task<CurrentRevitViewResponse> EmitCurrentRevitView() => GetCurrentRevitView(new CurrentRevitViewRequest { RequestId = currentRevitViewRequestId });

    public async Task<OpenViewResponse> OpenView(OpenViewRequest request)
    {
        var command = OpenViewCommand.FromRequest(request);
        var result = await mediator.Send(command);
        RevitViewsEventBus().Emit(RevitViewsEvent.OpenViewExecuted, result);
        return result;
    }

    public async Task<IsViewInDocumentResponse> IsViewInDocument(IsViewInDocumentRequest request)
    {
        var query = IsViewInDocumentQuery.FromRequest(request);
        var result = await mediator.Send(query);
        RevitViewsEventBus().Emit(RevitViewsEvent.IsViewInDocument, result);
        return result;
    }
}
