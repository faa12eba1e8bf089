/*
 * Handles add-in level requests. Compatibility checks and supported file types go through the
 * mediator and are published on the add-in event bus. ConnectToDto opens a SignalR hub client
 * instead. The injected controller dispatcher is used only when connecting, where it is passed to
 * the hub client.
 */
using System.Threading.Tasks;

using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.CheckIfAddinIsCompatible;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.SupportedFileTypes;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Commands.Connect;
using Dto.Revit.Core.Addin.Domain.Enums;
using Dto.Revit.Core.Addin.Domain.RevitAddin;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;
using Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;
using Dto.Revit.Core.Addin.Entrypoint.SignalRHubClients;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

internal sealed class RevitAddinController : IRevitAddinController
{
    private readonly IMediator mediator;
    private readonly IEventBusBuilder eventBusBuilder;

    private readonly IControllerDispatcher controllerDispatcher;

    public string ControllerName => ControllerNames.RevitAddinController;

    public string EventBusName => EventBus.RevitAddinEventBus;

    public RevitAddinController(IMediator mediator, IEventBusBuilder eventBusBuilder, IControllerDispatcher controllerDispatcher)
    {
        this.mediator = mediator;
        this.eventBusBuilder = eventBusBuilder;
        this.controllerDispatcher = controllerDispatcher;
    }

    private IEventBus ControllerEventBus() { return this.eventBusBuilder.RegisterEventBus(this.EventBusName); }

    public async Task<CheckIfAddinIsCompatibleResponse> CheckIfAddinIsCompatible(
        CheckIfAddinIsCompatibleRequest request)
    {
        var command =
            CheckIfAddinIsCompatibleQuery.FromRequest(request);

        var response = await this.mediator.Send(command);

        // RevitAddinIncompatible is emitted after every compatibility check and carries the
        // response whatever it contains. A failing query throws before anything is emitted.
        this.ControllerEventBus().
             Emit(RevitAddinEvent.RevitAddinIncompatible, response
            );

        return response;
    }

    /// <summary>
    /// Although the method is named CanImportFileType, it sends a SupportedFileTypesQuery and
    /// reports the result as SupportedFileTypesReceived.
    /// </summary>
    public async Task<SupportedFileTypesResponse> CanImportFileType(SupportedFileTypesRequest request)
    {
        var query = SupportedFileTypesQuery.FromRequest(request);

        var response = await this.mediator.Send(query);

        this.ControllerEventBus().
             Emit(RevitAddinEvent.SupportedFileTypesReceived, response
            );

        return response;
    }

    public async Task<int> ConnectToDto(ConnectToDtoRequest request)
    {
        // A new hub client is created on every call from the request's bearer token and is held
        // only in this local variable.
        var client = DtoRevitHubClient.Create(this.controllerDispatcher, request.BearerToken);

        await client.WaitForConnection();

        // The result carries no connection details. Any exception from the wait propagates to the
        // caller.
        return 0;
    }
}
