/*
 * Drives the detail drawing controller as the front end does. Each call is checked twice: by its
 * response, and by the message on detailDrawingEventBus, or on failure by the last
 * domainErrorOccurred notification with its request id and title. It covers callouts generated
 * only in sections, a served diagram opened only when its Revit version is not newer than the
 * session's, and a served family loaded and placed, then reused without download once that version
 * is loaded.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.GenerateCallouts2D;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportBimComponent;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportDiagram;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Tests.Jobs;

public sealed class DetailDrawingJobsTests : JobFixture
{
    private const string Bus = "detailDrawingEventBus", Notification = "notificationEventBus";

    private IRevitDetailDrawingController Controller => Get<IRevitDetailDrawingController>();

    /// <summary>
    /// Problem reads the latest domain error, so it is meaningful only right after a call that
    /// returned null.
    /// </summary>
    private (string RequestId, string Title) Problem => ((string)Last(Notification, "domainErrorOccurred")["requestId"], (string)Last(Notification, "domainErrorOccurred")["title"]);

    [Fact]
    public async Task CalloutsAreGeneratedWhereTheCutElementsMeetInASectionOnly()
    {
        // The project is linked first because the request names its document by the linked id.
        var request = new GenerateCallouts2DRequest { RequestId = "c1", DocumentId = await LinkProject(), ViewUniqueId = "view-section-1" };
        List<View> Callouts() => new FilteredElementCollector(Document).OfClass(typeof(View)).Cast<View>().Where(x => x.GetCalloutParentId() == View("Section 1").Id).ToList();

        Assert.Equal("c1", (await Controller.GenerateCallouts2D(request)).RequestId);
        Assert.Equal("c1", (string)Last(Bus, "callouts2DGenerated")["requestId"]);
        // The model's own callout, and one where the wall meets the floor and one where it meets the roof.
        Assert.Equal(3, Callouts().Count);
        Assert.All(Callouts(), x => Assert.Equal(ViewType.Detail, x.ViewType));

        request.RequestId = "c2";
        request.ViewUniqueId = "view-detail-1";
        // A detail view fails with view_type_not_section_type, and the count stays at 3, so
        // nothing was created.
        Assert.Null(await Controller.GenerateCallouts2D(request));
        Assert.Equal(("c2", "view_type_not_section_type"), Problem);
        Assert.Equal(3, Callouts().Count);
    }

    [Fact]
    public async Task TheServedDiagramIsOpenedWithItsDraftingViewRenamedAndActiveUnlessItIsTooNew()
    {
        var request = new ImportDiagramRequest
        {
            RequestId = "d1", RevitFileUrl = Serve(File.ReadAllBytes(CopyOf("model.json"))) + "diagram.rvt", RevitFileName = "Parapet Diagram",
            ImportingViewName = "Parapet", DiagramRevitVersion = "2026"
        };

        // 2026 is newer than the session's Revit, so the import is refused and the project stays
        // active.
        Assert.Null(await Controller.ImportDiagramView(request));
        Assert.Equal(("d1", "revit_version_too_low"), Problem);
        Assert.Same(Document, UiApp.ActiveUIDocument.Document);

        request.RequestId = "d2";
        request.DiagramRevitVersion = "2024";
        Assert.Equal("d2", (await Controller.ImportDiagramView(request)).RequestId);
        Assert.Equal("d2", (string)Last(Bus, "diagramViewImported")["requestId"]);
        var diagram = UiApp.ActiveUIDocument;
        Assert.NotSame(Document, diagram.Document);
        // The diagram opens as a second .rvt document, and its view "Parapet" becomes
        // "DTO_Parapet" and is active.
        Assert.Equal((2, ".rvt"), (UiApp.Application.Documents.Count, Path.GetExtension(diagram.Document.PathName)));
        Assert.Equal(("DTO_Parapet", ViewType.DraftingView), (diagram.ActiveView.Name, diagram.ActiveView.ViewType));
        // The project's own view keeps its name: only the opened diagram is renamed.
        Assert.Equal("Parapet Diagram", View("Parapet Diagram").Name);
    }

    [Fact]
    public async Task TheServedFamilyIsLoadedAndPlacedAndAnUpToDateOneIsPlacedWithoutDownload()
    {
        var request = new ImportBimComponentRequest
        {
            RequestId = "b1", RevitFileUrl = Serve(File.ReadAllBytes(CopyOf("family.json"))) + "anchor.rfa", RevitFamilyName = "Anchor",
            RevitFileVersion = "100", BimComponentRevitVersion = "2024"
        };
        // Placed counts the Anchor family instances that belong to Section 1.
        List<Element> Placed() => new FilteredElementCollector(Document, View("Section 1").Id).OfClass(typeof(FamilyInstance))
            .Where(x => ((ElementType)Document.GetElement(x.GetTypeId())).FamilyName == "Anchor").ToList();

        Assert.Equal("b1", (await Controller.ImportBimComponent(request)).RequestId);
        Assert.Single(Placed());

        // Version 100 is loaded now: nothing is downloaded (nothing is served at that address).
        request.RequestId = "b2";
        request.RevitFileUrl = "http://127.0.0.1:1/anchor.rfa";
        Assert.Equal("b2", (await Controller.ImportBimComponent(request)).RequestId);
        Assert.Equal(2, Placed().Count);
        Assert.Equal(new[] { "b1", "b2" }, Emitted.Where(x => x.Event == "bimComponentImported").Select(x => (string)x.Message["requestId"]));
        // Neither import raised any notification, not even for the unreachable address.
        Assert.DoesNotContain(Emitted, x => x.Bus == Notification);
    }
}
