/*
 * Handles GenerateCallouts2DCommand inside the Revit context. It finds the open project whose
 * linker-assigned id equals DocumentId and requires that document to be the active one. It then
 * finds the view whose UniqueId equals ViewUniqueId, requires that view to be a section view, and
 * passes it to ICalloutGenerator2D. Each failed check throws DtoDomainException with its own code.
 */
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.GenerateCallouts2D;

internal sealed class GenerateCallouts2DCommandHandler : DtoRequestHandler<GenerateCallouts2DCommand, GenerateCallouts2DResponse>
{
    private readonly IProjectLinker projectLinker;
    private readonly ICalloutGenerator2D calloutGenerator2D;

    public GenerateCallouts2DCommandHandler(
        IRevitTask revitTask,
        IProjectLinker projectLinker,
        ICalloutGenerator2D calloutGenerator2D) : base(revitTask)
    {
        this.projectLinker = projectLinker;
        this.calloutGenerator2D = calloutGenerator2D;
    }

    protected override async Task<GenerateCallouts2DResponse> RevitHandle(UIApplication uiApp, GenerateCallouts2DCommand request, CancellationToken cancellationToken)
    {
        // Awaits a completed task only so that the async method contains an await; all of the work
        // below runs synchronously.
        await Task.CompletedTask;
        // SingleOrDefault throws if two open documents produce the same id; when none matches, the
        // ?. operator yields null instead of a document.
        Autodesk.Revit.DB.Document linkedDocument = uiApp
            .GetOpenedProjectDocuments()
            .Select(d => new
            {
                Document = d,
                DocumentId = projectLinker.GetDocumentId(d).ToString()
            })
            .SingleOrDefault(d => d.DocumentId.Equals(request.DocumentId))?.Document;
        // A matching document that is not active is rejected with the same error as a missing one.
        if (linkedDocument == null || !linkedDocument.IsActiveDocument())
        {
            throw new DtoDomainException("linked_project_not_found", "The linked project was not found. Make sure that you have opened and activated the linked revit project.");
        }

        // Searches every View returned by Select; SingleOrDefault gives null when no view has the
        // requested UniqueId.
        Autodesk.Revit.DB.View linkedView = linkedDocument.Select<Autodesk.Revit.DB.View>().SingleOrDefault(v => v.UniqueId.Equals(request.ViewUniqueId));
        if (linkedView == null)
        {
            throw new DtoDomainException("linked_view_not_found", "The linked view was not found! Make sure your linked view still exists.");
        }

        if (linkedView.ViewType != Autodesk.Revit.DB.ViewType.Section)
        {
            throw new DtoDomainException("view_type_not_section_type", "Linked view has to be a Section View Type.");
        }

        calloutGenerator2D.GenerateCallouts2D(linkedView);
        return new GenerateCallouts2DResponse
        {
            RequestId = request.RequestId
        };
    }
}
