/*
 * Runs the full library-drawing export for one drafting view. It creates a new project document
 * with the source document's unit system, drives a fresh LibraryDrawingFileExportBuilder through
 * its steps in the required order, and returns the collected ExportedLibraryDrawing. The target
 * document is wrapped in a DocumentCloser whose Close is called in finally, so it runs whether the
 * export succeeds or throws.
 */
using System.Runtime.Versioning;
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.ContentManager;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.DTOs;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.Storage.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.RevitServices;
using DocumentExtensions = Dto.Revit.Core.Addin.Application.Revit.Extensions.DocumentExtensions;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailLibraries;

internal sealed class LibraryDrawingFileExportDirector : ILibraryDrawingFileExportDirector
{
    private readonly IFileStorage fileStorage;
    private readonly IImageResizer imageResizer;

    public LibraryDrawingFileExportDirector(IFileStorage fileStorage, IImageResizer imageResizer)
    {
        this.fileStorage = fileStorage;
        this.imageResizer = imageResizer;
    }

    /// <summary>
    /// The Windows platform attribute is carried up from ModifyThumbnail so that callers see the
    /// platform requirement.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public ExportedLibraryDrawing SaveLibraryDrawing(Document sourceDocument, ViewDrafting draftingView)
    {
        var targetDocument = DocumentExtensions.GetUiApp(sourceDocument).Application.NewProjectDocument(DocumentExtensions.DetermineUnitSystem(sourceDocument));
        using var targetDocumentCloser = new DocumentCloser(targetDocument, sourceDocument);
        try
        {
            return SaveLibraryDrawing(sourceDocument, targetDocument, draftingView);
        }
        finally
        {
            targetDocumentCloser.Close();
        }
    }

    [SupportedOSPlatform("windows")]
    private ExportedLibraryDrawing SaveLibraryDrawing(Document sourceDocument, Document targetDocument, ViewDrafting draftingView)
    {
        // A new builder per call means no state carries over between exports.
        return new LibraryDrawingFileExportBuilder(fileStorage)
            .DuplicateView(sourceDocument, targetDocument, draftingView)
            .SetStartupView()
            .SaveTargetDocument()
            .ExportMainViewToImage()
            .ModifyThumbnail(imageResizer)
            .ExportView();
    }
}
