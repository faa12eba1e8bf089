/*
 * Runs a diagram import inside the Revit context. It builds a DiagramRevitFileImportContext from
 * the command and the current UIApplication, then awaits IDiagramRevitFileImporter.Import. The
 * response carries only the request id.
 */
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportDiagram;

internal sealed class ImportDiagramCommandHandler : DtoRequestHandler<ImportDiagramCommand, ImportDiagramResponse>
{
    private readonly IDiagramRevitFileImporter diagramRevitFileImporter;

    public ImportDiagramCommandHandler(
        IRevitTask revitTask,
        IDiagramRevitFileImporter diagramRevitFileImporter) : base(revitTask)
    {
        this.diagramRevitFileImporter = diagramRevitFileImporter;
    }

    protected override async Task<ImportDiagramResponse> RevitHandle(UIApplication uiApp, ImportDiagramCommand request, CancellationToken cancellationToken)
    {
        // DiagramRevitVersion travels into the context as RevitFileRevitVersion, and the
        // cancellation token is not part of the context.
        DiagramRevitFileImportContext context = new()
        {
            UiApp = uiApp,
            ImportingViewName = request.ImportingViewName,
            RevitFileUrl = request.RevitFileUrl,
            RevitFileName = request.RevitFileName,
            RevitFileVersion = request.RevitFileVersion,
            RevitFileRevitVersion = request.DiagramRevitVersion,
            AuthorizationToken = request.AuthorizationToken,
            MembershipToken = request.MembershipToken
        };
        await diagramRevitFileImporter.Import(context);
        // Only RequestId is set, so Result stays null; failures from Import surface as exceptions
        // rather than in the response.
        return new ImportDiagramResponse { RequestId = request.RequestId };
    }
}
