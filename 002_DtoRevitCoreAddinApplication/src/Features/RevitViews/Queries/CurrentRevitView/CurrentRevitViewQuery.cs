/*
 * Answers a request for the view that is active in Revit. FromRequest copies the request id into a
 * query, and the handler runs inside revitTask.Run, reads the active document and view, and maps
 * them to a RevitViewContractModel. The request id is echoed back unchanged. For a family document
 * the handler skips the view lookup and returns a model with default values.
 */
#region Usings

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.ViewModels;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.CurrentRevitView;

public class CurrentRevitViewQuery : IDtoRequest<CurrentRevitViewResponse>
{
    public string? RequestId { get; set; }

    public static CurrentRevitViewQuery FromRequest(CurrentRevitViewRequest request)
    {
        return new CurrentRevitViewQuery()
        {
            RequestId = request.RequestId
        };
    }
}

[Transaction(TransactionMode.Manual)]
internal sealed class CurrentRevitViewQueryHandler : IRequestHandler<CurrentRevitViewQuery, CurrentRevitViewResponse>
{
    private readonly IRevitTask revitTask;
    private readonly IProjectLinker projectLinker;

    public CurrentRevitViewQueryHandler(IRevitTask revitTask, IProjectLinker projectLinker)
    {
        this.revitTask = revitTask;
        this.projectLinker = projectLinker;
    }

    public async Task<CurrentRevitViewResponse> Handle(CurrentRevitViewQuery request, CancellationToken cancellationToken)
    {
        return await revitTask.Run(uiApp =>
        {
            // Family documents get a blank model, built without calling ToRevitView: ViewId and
            // ViewType stay null and the three strings stay empty.
            if (uiApp.GetActiveDocument().IsFamilyDocument)
            {
                return new CurrentRevitViewResponse()
                {
                    RequestId = request.RequestId,
                    CurrentView = new RevitViewContractModel()
                };
            }

            // The conversion takes projectLinker. Only the resulting fields are copied, with
            // ViewType flattened to its Value string.
            var currentView = uiApp.GetActiveView().ToRevitView(projectLinker);

            return new CurrentRevitViewResponse
            {
                RequestId = request.RequestId,
                CurrentView = new RevitViewContractModel
                {
                    ViewId = currentView.ViewId,
                    ViewUniqueId = currentView.ViewUniqueId,
                    ViewName = currentView.ViewName,
                    DocumentId = currentView.DocumentId,
                    ViewType = currentView.ViewType.Value
                }
            };
        }, cancellationToken);
    }
}
