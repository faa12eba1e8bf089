/*
 * Answers smart classification requests for a design session, for the modules of an assembly, and
 * for the company library. Each method converts its request into a mediator query and awaits it.
 * It then publishes the response on the SmartClassification event bus under a matching event and
 * returns the same response to the caller. Unlike the document and view controllers, no request id
 * is stored here, so there is no re-emit method.
 */
#nullable disable
using System;
using System.Threading.Tasks;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession;
using Dto.Revit.Core.Addin.Domain.Enums;
using Dto.Revit.Core.Addin.Domain.SmartClassification;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers;

internal sealed class SmartClassificationController : ISmartClassificationController
{
    public string ControllerName => ControllerNames.SmartClassificationController;
    public string EventBusName => EventBus.SmartClassificationEventBus;

    private readonly IMediator mediator;
    private readonly IEventBusBuilder eventBusBuilder;

    public SmartClassificationController(IMediator mediator, IEventBusBuilder eventBusBuilder)
    {
        this.mediator = mediator;
        this.eventBusBuilder = eventBusBuilder;
    }

    /// <summary>
    /// Public, unlike the other controllers' private bus accessors; each call goes through
    /// RegisterEventBus with EventBusName.
    /// </summary>
    public IEventBus SmartClassificationEventBus() => eventBusBuilder.RegisterEventBus(EventBusName);
    
    public async Task<SmartDesignSessionResponse> GetSmartDesignSession(SmartDesignSessionRequest request)
    {
        var query = SmartDesignSessionQuery.FromRequest(request);
        var result = await mediator.Send(query);
        SmartClassificationEventBus().Emit(SmartClassificationEvent.SmartDesignSessionReceived, result);
        return result;
    }

    /// <summary>
    /// Runs GetModulesForAssemblyQuery and reports its result as SmartDesignSessionModulesReceived.
    /// </summary>
    public async Task<GetModulesForAssemblyResponse> GetSmartDesignSessionModules(GetModulesForAssemblyRequest request)
    {
        var query = GetModulesForAssemblyQuery.FromRequest(request);
        var result = await mediator.Send(query);
        SmartClassificationEventBus().Emit(SmartClassificationEvent.SmartDesignSessionModulesReceived, result);
        return result;
    }

    public async Task<SmartCompanyLibraryResponse> GetSmartCompanyLibrary(SmartCompanyLibraryRequest request)
    {
        var query = SmartCompanyLibraryQuery.FromRequest(request);
        var result = await mediator.Send(query);
        SmartClassificationEventBus().Emit(SmartClassificationEvent.SmartCompanyLibraryReceived, result);
        return result;
    }
}
