/*
 * Handles detail drawing requests: smart design session geometry, modules for an assembly, diagram
 * view import, BIM component import and 2D callout generation. Each method converts its request
 * with the FromRequest of the command or query type, awaits the mediator, emits one event with the
 * response on the detail drawing bus, and returns that response. The two smart classification
 * queries are served here too, but their events go to the detail drawing bus.
 */
using System;
using System.Threading.Tasks;

using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.GenerateCallouts2D;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportBimComponent;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportDiagram;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession;
using Dto.Revit.Core.Addin.Domain.DetailDrawings;
using Dto.Revit.Core.Addin.Domain.Enums;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

internal sealed class RevitDetailDrawingController : IRevitDetailDrawingController
{
    private readonly IMediator mediator;
    private readonly IEventBusBuilder eventBusBuilder;
    public string ControllerName => ControllerNames.RevitDetailDrawingController;
    public string EventBusName => EventBus.DetailDrawingEventBus;

    public RevitDetailDrawingController(IMediator mediator, IEventBusBuilder eventBusBuilder)
    {
        this.mediator = mediator;
        this.eventBusBuilder = eventBusBuilder;
    }

    /// <summary>
    /// This accessor is public, unlike the private bus accessors of the other controllers. It
    /// registers the bus by EventBusName each time it is called rather than caching it.
    /// </summary>
    public IEventBus DetailDrawingEventBus() { return this.eventBusBuilder.RegisterEventBus(this.EventBusName); }

    /// <summary>
    /// The method is named for geometry but sends a SmartDesignSessionQuery. The event is emitted
    /// only after the query completes, so a thrown exception leaves the bus silent.
    /// </summary>
    public async Task<SmartDesignSessionResponse> GetSmartClassificationGeometry(SmartDesignSessionRequest request)
    {
        var command = SmartDesignSessionQuery.FromRequest(request);

        var response = await this.mediator.Send(command);

        this.DetailDrawingEventBus().Emit(DetailDrawingEvent.SmartClassificationGeometryReceived, response);

        return response;
    }

    /// <summary>
    /// Works like the method above, but the response is announced as ModulesForAssemblyReceived.
    /// </summary>
    public async Task<GetModulesForAssemblyResponse> GetModulesForAssembly(GetModulesForAssemblyRequest request)
    {
        var command = GetModulesForAssemblyQuery.FromRequest(request);

        var response = await this.mediator.Send(command);

        this.DetailDrawingEventBus().Emit(DetailDrawingEvent.ModulesForAssemblyReceived, response);

        return response;
    }

    /// <summary>
    /// Builds an ImportDiagramCommand and announces the outcome as DiagramViewImported once the
    /// mediator returns.
    /// </summary>
    public async Task<ImportDiagramResponse> ImportDiagramView(ImportDiagramRequest request)
    {
        var command = ImportDiagramCommand.FromRequest(request);

        var response = await this.mediator.Send(command);

        this.DetailDrawingEventBus().Emit(DetailDrawingEvent.DiagramViewImported, response);

        return response;
    }

    /// <summary>
    /// Builds an ImportBimComponentCommand and announces the outcome as BimComponentImported once
    /// the mediator returns.
    /// </summary>
    public async Task<ImportBimComponentResponse> ImportBimComponent(ImportBimComponentRequest request)
    {
        var command = ImportBimComponentCommand.FromRequest(request);

        var response = await this.mediator.Send(command);

        this.DetailDrawingEventBus().Emit(DetailDrawingEvent.BimComponentImported, response);

        return response;
    }

    public async Task<GenerateCallouts2DResponse> GenerateCallouts2D(GenerateCallouts2DRequest request)
    {
        var command = GenerateCallouts2DCommand.FromRequest(request);

        var response = await this.mediator.Send(command);

        // Callouts2DGenerated is emitted whatever the response holds, because none of these
        // methods inspect a response before emitting it.
        this.DetailDrawingEventBus().Emit(DetailDrawingEvent.Callouts2DGenerated, response);

        return response;
    }
}
