/*
 * Runs a BIM component import inside the Revit context. It packs the command's fields, together
 * with the current UIApplication, into a BimComponentRevitFileImportContext. It awaits
 * IBimComponentRevitFileImporter.Import with that context and then answers with the request id.
 */
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportBimComponent;

internal sealed class ImportBimComponentCommandHandler : DtoRequestHandler<ImportBimComponentCommand, ImportBimComponentResponse>
{
    private readonly IBimComponentRevitFileImporter bimComponentRevitFileImporter;

    public ImportBimComponentCommandHandler(
        IRevitTask revitTask,
        IBimComponentRevitFileImporter bimComponentRevitFileImporter) : base(revitTask)
    {
        this.bimComponentRevitFileImporter = bimComponentRevitFileImporter;
    }

    protected override async Task<ImportBimComponentResponse> RevitHandle(UIApplication uiApp, ImportBimComponentCommand request, CancellationToken cancellationToken)
    {
        // BimComponentRevitVersion is renamed to RevitFileRevitVersion here, and the cancellation
        // token is not placed in the context.
        BimComponentRevitFileImportContext context = new()
        {
            UiApp = uiApp,
            RevitFamilyName = request.RevitFamilyName,
            RevitFileUrl = request.RevitFileUrl,
            RevitFileVersion = request.RevitFileVersion,
            RevitFileRevitVersion = request.BimComponentRevitVersion,
            AuthorizationToken = request.AuthorizationToken,
            MembershipToken = request.MembershipToken
        };

        // Any exception thrown by Import propagates out of Handle, and no response is built in
        // that case.
        await bimComponentRevitFileImporter.Import(context);
        return new ImportBimComponentResponse
        {
            RequestId = request.RequestId
        };
    }
}
