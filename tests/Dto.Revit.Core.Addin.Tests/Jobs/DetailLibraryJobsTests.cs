/*
 * Exports the active drafting view as a base64 Revit file and a base64 PNG thumbnail, and imports
 * a served library drawing. Each response is checked against its message on detailLibraryEventBus.
 * Export must leave the session as it was, with the project active and one document open. The
 * exported file is decoded and reopened to check its content. A family document refuses export
 * with is_family_document.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ImportDetailLibraryDrawing;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Tests.Jobs;

public sealed class DetailLibraryJobsTests : JobFixture
{
    private const string Bus = "detailLibraryEventBus";

    [Fact]
    public async Task TheActiveDraftingViewIsExportedAsAModelAndAThumbnailButNotFromAFamily()
    {
        var controller = Get<IDetailLibraryController>();
        UiApp.ActiveUIDocument.ActiveView = View("Parapet Diagram");

        var drawing = (await controller.ExportDetailLibraryDrawing(new ExportDetailLibraryDrawingRequest { RequestId = "x1" })).DetailDrawing;
        Assert.Equal(("Parapet Diagram.rvt", "Autodesk Revit 2024"), (drawing.RevitFileName, drawing.RevitVersion));
        // The emitted message carries the same base64 strings as the response.
        Assert.Equal((drawing.RevitFile, drawing.ThumbnailFile), ((string)Last(Bus, "detailLibraryDrawingExported")["detailDrawing"]["revitFile"], (string)Last(Bus, "detailLibraryDrawingExported")["detailDrawing"]["thumbnailFile"]));
        Assert.Same(Document, UiApp.ActiveUIDocument.Document);
        // A single open document shows the export opened nothing that it left behind.
        Assert.Single(UiApp.Application.Documents);

        var path = Path.Combine(Folder, drawing.RevitFileName);
        // The decoded file is written under Folder, which Dispose deletes.
        File.WriteAllBytes(path, Convert.FromBase64String(drawing.RevitFile));
        var exported = UiApp.Application.OpenDocumentFile(path);
        Assert.Equal(("Parapet Diagram", ViewType.DraftingView), (exported.ActiveView.Name, exported.ActiveView.ViewType));
        // Only the elements owned by the exported view are collected; their type names are sorted
        // before comparing.
        Assert.Equal(new[] { "DetailLine", "FamilyInstance", "TextNote" }, new FilteredElementCollector(exported, exported.ActiveView.Id).Select(x => x.GetType().Name).OrderBy(x => x));
        using (var thumbnail = Image.FromStream(new MemoryStream(Convert.FromBase64String(drawing.ThumbnailFile))))
            Assert.Equal((1024, 1024, ImageFormat.Png.Guid), (thumbnail.Width, thumbnail.Height, thumbnail.RawFormat.Guid));

        // Opening the family makes it the active document, which the next export is refused for.
        UiApp.OpenAndActivateDocument(CopyOf("family.json"));
        Assert.Null(await controller.ExportDetailLibraryDrawing(new ExportDetailLibraryDrawingRequest { RequestId = "x2" }));
        var problem = Last("notificationEventBus", "domainErrorOccurred");
        Assert.Equal(("x2", "is_family_document"), ((string)problem["requestId"], (string)problem["title"]));
    }

    [Fact]
    public async Task TheServedLibraryDrawingIsOpenedAndActive()
    {
        var request = new ImportDetailLibraryDrawingRequest
        {
            RequestId = "i1",
            DetailDrawing = new LibraryDrawingImportParameters { RevitFileUrl = Serve(File.ReadAllBytes(CopyOf("model.json"))) + "parapet.rvt", RevitFileName = "Parapet Detail", FileRevitVersion = "2024" }
        };

        Assert.Equal("i1", (await Get<IDetailLibraryController>().ImportDetailLibraryDrawing(request)).RequestId);
        Assert.Equal("i1", (string)Last(Bus, "detailLibraryDrawingImported")["requestId"]);
        var drawing = UiApp.ActiveUIDocument.Document;
        // The requested file name becomes the title of a second open .rvt document.
        Assert.Equal((2, "Parapet Detail", ".rvt"), (UiApp.Application.Documents.Count, drawing.Title, Path.GetExtension(drawing.PathName)));
        // The served bytes are a copy of model.json, so the opened drawing's active view is that
        // model's "Section 1".
        Assert.Equal("Section 1", drawing.ActiveView.Name);
    }
}
