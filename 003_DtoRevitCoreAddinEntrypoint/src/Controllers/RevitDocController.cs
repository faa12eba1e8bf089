/*
 * Handles Revit document requests by turning each request into a mediator query or command and
 * awaiting the result. It then emits that result on the RevitDoc event bus under an event specific
 * to the operation and returns the same object to the caller. Each emit gets the bus anew through
 * eventBusBuilder.RegisterEventBus with this controller's EventBusName; no bus instance is kept.
 * The request id of the latest current-document request is remembered, so EmitCurrentRevitDocument
 * can re-run that query and broadcast a fresh result under the same id.
 */
#nullable disable
using System;
using System.Threading.Tasks;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Commands.AddDtoProjectId;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.CurrentRevitDocument;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.OpenedRevitDocuments;
using Dto.Revit.Core.Addin.Domain.Enums;
using Dto.Revit.Core.Addin.Domain.RevitDoc;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;
using Dto.Shared;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

internal sealed class RevitDocController : IRevitDocController
{
    public string ControllerName => ControllerNames.RevitDocController;
    public string EventBusName => EventBus.RevitDocEventBus;

    /// <summary>
    /// Starts empty, so calling EmitCurrentRevitDocument before any GetCurrentRevitDocument sends a
    /// request whose RequestId is an empty string.
    /// </summary>
    private string currentRevitDocumentRequestId = "";

    private readonly IMediator mediator;
    private readonly IEventBusBuilder eventBusBuilder;

    public RevitDocController(IMediator mediator, IEventBusBuilder eventBusBuilder)
    {
        this.mediator = mediator;
        this.eventBusBuilder = eventBusBuilder;
    }

    private IEventBus RevitDocEventBus() => eventBusBuilder.RegisterEventBus(EventBusName);

    public async Task<CurrentRevitDocumentResponse> GetCurrentRevitDocument(CurrentRevitDocumentRequest request)
    {
        // Stored before the query is sent, so later re-emits reuse this id even if this mediator
        // call throws.
        currentRevitDocumentRequestId = request.RequestId;
        var query = CurrentRevitDocumentQuery.FromRequest(request);
        var result = await mediator.Send(query);
        RevitDocEventBus().Emit(RevitDocEvent.CurrentRevitDocumentDataReceived, result);
        return result;
    }

    public Task<CurrentRevitDocumentResponse> EmitCurrentRevitDocument() => GetCurrentRevitDocument(new CurrentRevitDocumentRequest { RequestId = currentRevitDocumentRequestId });

    public async Task<OpenedRevitDocumentResponse> GetOpenedRevitDocuments(DtoMessage message)
    {
        // Only the RequestId is carried over from the incoming message into the query.
        var query = new OpenedRevitDocumentQuery { RequestId = message.RequestId };
        var result = await mediator.Send(query);
        RevitDocEventBus().Emit(RevitDocEvent.OpenedRevitDocumentReceived, result);
        return result;
    }

    public async Task<AddLinkedRevitProjectIdentifierResponse> AddLinkedRevitProjectIdentifier(AddLinkedRevitProjectIdentifierRequest request)
    {
        var command = AddLinkedRevitProjectIdentifierCommand.FromRequest(request);
        var result = await mediator.Send(command);
        RevitDocEventBus().Emit(RevitDocEvent.LinkedRevitProjectIdentifierReceived, result);
        return result;
    }
}
