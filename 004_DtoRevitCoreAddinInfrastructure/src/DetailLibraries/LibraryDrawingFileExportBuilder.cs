/*
 * Builds an exported library drawing step by step: a drafting view is copied into a target
 * document, made its startup view and saved to a temporary .rvt. The view is then rendered to a
 * PNG thumbnail and the thumbnail reshaped, with paths collected in an ExportedLibraryDrawing. The
 * steps share copiedView and exportedLibraryDrawing, so they must run in that order: each later
 * step dereferences copiedView, image export opens the saved file path, and thumbnail modification
 * reads the exported image path. ExportView hands out the collected result and resets the builder
 * for another run.
 */
using System;
using System.Linq;
using System.Runtime.Versioning;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Features.ContentManager;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.DTOs;
using Dto.Revit.Core.Addin.Application.Features.Storage.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Infrastructure.RevitServices;
using Dto.Shared.Extensions;
using DocumentExtensions = Dto.Revit.Core.Addin.Application.Revit.Extensions.DocumentExtensions;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailLibraries;

internal sealed class LibraryDrawingFileExportBuilder
{
    private readonly IFileStorage fileStorage;
    /// <summary>
    /// Accumulates file paths and names across the steps; Reset replaces it.
    /// </summary>
    private ExportedLibraryDrawing exportedLibraryDrawing = new();
    private ViewDrafting? copiedView;

    public LibraryDrawingFileExportBuilder(IFileStorage fileStorage)
    {
        this.fileStorage = fileStorage;
        Reset();
    }

    private void Reset()
    {
        copiedView = null;
        exportedLibraryDrawing = new ExportedLibraryDrawing();
    }

    public LibraryDrawingFileExportBuilder DuplicateView(Document sourceDocument, Document targetDocument, ViewDrafting draftingView)
    { 
        // copiedView stays null until this runs, and every later step dereferences it.
        copiedView = DuplicateViewUtils.DuplicateSingleDraftingView(sourceDocument, draftingView, targetDocument);

        return this;
    }

    public LibraryDrawingFileExportBuilder SetStartupView()
    {
        var startupViewSettings = StartingViewSettings.GetStartingViewSettings(copiedView.Document);
        DtoRevitTransaction.ActionInTransaction(copiedView.Document, "Change startup view", () =>
        {
            startupViewSettings.ViewId = copiedView.Id;
            return true;
        });
        return this;
    }

    public LibraryDrawingFileExportBuilder SaveTargetDocument()
    {
        // A fresh GUID name keeps separate exports from reusing a temp file; the user-facing file
        // name is derived separately from the view name.
        var tempFilePath = fileStorage.GetTempFilePathWithExtension(Guid.NewGuid().ToString(), ".rvt");
        DocumentExtensions.SaveDocument(copiedView.Document, tempFilePath);
        exportedLibraryDrawing.RevitFilePath = tempFilePath;
        exportedLibraryDrawing.RevitFileName = $"{copiedView.Name.MakeValidFileName()}.rvt";

        return this;
    }

    public LibraryDrawingFileExportBuilder ExportMainViewToImage()
    {
        var guidelines = new FilteredElementCollector(copiedView.Document, copiedView.Id)
            .OfClass(typeof(ReferencePlane))
            .ToElementIds();

        // Opening the just-saved file needs RevitFilePath, so SaveTargetDocument must have run
        // first.
        var uiDocument = DocumentExtensions.GetUiApp(copiedView.Document).OpenAndActivateDocument(exportedLibraryDrawing.RevitFilePath);

        DtoRevitTransaction.ActionInTransaction(copiedView.Document, "Hiding elements for thumbnail", () =>
        {   
            copiedView.HideElementsTemporary(guidelines);
            // First throws if no open UI view has the copied view's id.
            uiDocument.GetOpenUIViews().First(v => v.ViewId == copiedView.Id).ZoomToFit();

            return true;
        });

        var exportPath = fileStorage.ChangeExtension(exportedLibraryDrawing.RevitFilePath,".png");
        var exportOptions = new ImageExportOptions
        {
            ExportRange = ExportRange.SetOfViews,
            ShouldCreateWebSite = false,
            // FilePath is the path and filename of the image to be exported.
            FilePath = exportPath,
            FitDirection = FitDirectionType.Horizontal,
            HLRandWFViewsFileType = ImageFileType.PNG,
            ShadowViewsFileType = ImageFileType.PNG,
            ImageResolution = ImageResolution.DPI_600,
            PixelSize = 1024,
            ZoomType = ZoomFitType.FitToPage
        };
        exportOptions.SetViewsAndSheets(new List<ElementId>{copiedView.Id});
        var fileNamePrefix = ImageExportOptions.GetFileName(copiedView.Document, copiedView.Id);
        // Replace inserts the GetFileName result after each occurrence of the document title in
        // the path. With title T, name N and path tmp/T.png, the stored path becomes tmp/TN.png.
        var fileNameWithPrefix = exportPath.Replace(copiedView.Document.Title, copiedView.Document.Title + fileNamePrefix);
        copiedView.Document.ExportImage(exportOptions);
        exportedLibraryDrawing.ThumbnailFilePath = fileNameWithPrefix;

        return this;
    }

    [SupportedOSPlatform("windows")]
    public LibraryDrawingFileExportBuilder ModifyThumbnail(IImageResizer imageResizer)
    {
        var width = 1024;
        var height = 1024;
        var padding = 12;
        
        var fixedImage = imageResizer.ResizeAndFill(exportedLibraryDrawing.ThumbnailFilePath, width, height, padding);
        // The resized image overwrites the exported PNG at the same path.
        fixedImage.Save(exportedLibraryDrawing.ThumbnailFilePath);
        
        return this;
    }
    
    public ExportedLibraryDrawing ExportView()
    {
        var result = exportedLibraryDrawing;
        // Resetting after taking the result keeps the returned object from being changed by a
        // later run of this builder.
        Reset();
        return result;
    }
}
