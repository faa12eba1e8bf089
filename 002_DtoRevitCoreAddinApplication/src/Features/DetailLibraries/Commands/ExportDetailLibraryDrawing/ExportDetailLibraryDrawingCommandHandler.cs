/*
 * Exports the active drafting view of the active project as a library drawing. It rejects family
 * documents and returns an unsupported-view response when the active view is not a drafting view.
 * It then rejects documents that are not saved locally. Finally it has
 * ILibraryDrawingFileExportDirector save the drawing and reads the produced files back as base64
 * through IFileStorage.
 */
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.Storage.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;

internal sealed class ExportDetailLibraryDrawingCommandHandler : DtoRequestHandler<ExportDetailLibraryDrawingCommand, ExportDetailLibraryDrawingResponse>
{
    private readonly ILibraryDrawingFileExportDirector libraryDrawingFileExportDirector;
    private readonly IFileStorage fileStorage;

    public ExportDetailLibraryDrawingCommandHandler(
        IRevitTask revitTask,
        ILibraryDrawingFileExportDirector libraryDrawingFileExportDirector,
        IFileStorage fileStorage) : base(revitTask)
    {
        this.libraryDrawingFileExportDirector = libraryDrawingFileExportDirector;
        this.fileStorage = fileStorage;
    }

    protected override async Task<ExportDetailLibraryDrawingResponse> RevitHandle(UIApplication uiApp, ExportDetailLibraryDrawingCommand request, CancellationToken cancellationToken)
    {
        Autodesk.Revit.DB.Document document = uiApp.GetActiveDocument();
        // This runs before the view check, so a family document fails even when its active view is
        // a drafting view.
        if (document.IsFamilyDocument)
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.IsFamilyDocument, DetailDrawingErrorCodes.IsFamilyDocumentMessage);
        }
        // A view that is not a drafting view gets a response rather than an exception:
        // IsSupportedViewType is false and DetailDrawing is null.
        if (uiApp.GetActiveView() is not Autodesk.Revit.DB.ViewDrafting view)
        {
            return new ExportDetailLibraryDrawingResponse
            {
                RequestId = request.RequestId,
                IsSupportedViewType = false,
                Contains3DElements = false,
                DetailDrawing = null
            };
        }

        // Because this comes after the view check, an unsaved project whose active view is not a
        // drafting view still gets the unsupported-view response, not FileNotSaved.
        if (document.IsNotSavedLocalDocument())
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.FileNotSaved, DetailDrawingErrorCodes.FileNotSavedMessage);
        }

        DTOs.ExportedLibraryDrawing libraryDrawing = libraryDrawingFileExportDirector.SaveLibraryDrawing(document, view);
        // Only keeps the method async; the export above runs synchronously.
        await Task.CompletedTask;
        // Contains3DElements is false on this path as well. RevitVersion is the running
        // application's VersionName, not a value read from the exported file.
        return new ExportDetailLibraryDrawingResponse
        {
            RequestId = request.RequestId,
            IsSupportedViewType = true,
            Contains3DElements = false,
            DetailDrawing = new DetailLibraryDrawingViewModel
            {
                RevitFile = fileStorage.ToBase64(libraryDrawing.RevitFilePath),
                ThumbnailFile = fileStorage.ToBase64(libraryDrawing.ThumbnailFilePath),
                RevitFileName = libraryDrawing.RevitFileName,
                RevitVersion = uiApp.Application.VersionName
            }
        };
    }
}
