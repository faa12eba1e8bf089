/*
 * Turns detail library export and import requests into mediator commands, sends them, announces
 * each result on the detail library event bus, and then returns it. Both methods follow the same
 * order: build the command from the request, await the mediator, emit, return. If the mediator
 * call throws, no event is emitted and the exception reaches the caller.
 */
using System.Threading.Tasks;

using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ImportDetailLibraryDrawing;
using Dto.Revit.Core.Addin.Domain.DetailLibraries;
using Dto.Revit.Core.Addin.Domain.Enums;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

internal sealed class DetailLibraryController : IDetailLibraryController
{
    private readonly IMediator mediator;
    private readonly IEventBusBuilder eventBusBuilder;

    public string ControllerName => ControllerNames.DetailLibraryController;

    public string EventBusName => EventBus.DetailLibraryEventBus;

    public DetailLibraryController(IMediator mediator, IEventBusBuilder eventBusBuilder)
    {
        this.mediator = mediator;
        this.eventBusBuilder = eventBusBuilder;
    }

    /// <summary>
    /// Asks the builder for the bus named by EventBusName on every call instead of keeping one in a
    /// field, so each emit goes through RegisterEventBus.
    /// </summary>
    private IEventBus ControllerEventBus() { return this.eventBusBuilder.RegisterEventBus(this.EventBusName); }

    public async Task<ExportDetailLibraryDrawingResponse> ExportDetailLibraryDrawing(ExportDetailLibraryDrawingRequest request)
    {
        var command =
            ExportDetailLibraryDrawingCommand.FromRequest(request);

        var response = await this.mediator.Send(command);

        // The event payload is the same response object that is returned, so listeners and the
        // caller receive one result.
        this.ControllerEventBus().
             Emit(DetailLibraryEvent.DetailLibraryDrawingExported, response
            );

        return response;
    }


    public async Task<ImportDetailLibraryDrawingResponse> ImportDetailLibraryDrawing(ImportDetailLibraryDrawingRequest request)
    {
        var command =
            ImportDetailLibraryDrawingCommand.FromRequest(request);

        var response = await this.mediator.Send(command);

        this.ControllerEventBus().
             Emit(DetailLibraryEvent.DetailLibraryDrawingImported, response
            );

        return response;
    }
}
