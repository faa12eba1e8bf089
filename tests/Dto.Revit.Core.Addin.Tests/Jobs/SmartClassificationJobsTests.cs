/*
 * Exercises smart classification on a linked project: a graph of the elements a detail callout
 * cuts, module predictions for a named assembly, and a company library built from a drafting view.
 * Results are compared with the awaited reply and with the last payload on the drawing, smart
 * classification or notification bus. The graph and library come back as JSON strings, which are
 * parsed here to check node types, edge targets, layers, element data and text. A refused request
 * returns null and publishes a domain error whose title names the rule that was broken.
 */
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;
using Newtonsoft.Json.Linq;

namespace Dto.Revit.Core.Addin.Tests.Jobs;

// The front end asks both the detail drawing and the smart classification controller for the callout's graph and modules.
public sealed class SmartClassificationJobsTests : JobFixture
{
    /// <summary>
    /// Bus names passed to `Last`, one for each controller plus the bus that carries domain errors.
    /// </summary>
    private const string Drawing = "detailDrawingEventBus", Smart = "smartClassificationEventBus", Notification = "notificationEventBus";

    [Fact]
    public async Task TheLinkedCalloutGivesTheGraphOfTheElementsItCuts()
    {
        // The same request object goes to both controllers, with the document id taken from
        // `LinkProject`.
        var request = new SmartDesignSessionRequest { RequestId = "g1", DocumentId = await LinkProject(), ViewUniqueId = "view-detail-1" };

        var geometry = (await Get<IRevitDetailDrawingController>().GetSmartClassificationGeometry(request)).Result;
        var session = (await Get<ISmartClassificationController>().GetSmartDesignSession(request)).Result;

        // The callout named by the request is expected to be the active view once both calls have
        // run.
        Assert.Equal("Callout of Section 1", UiApp.ActiveUIDocument.ActiveView.Name);
        // Both controllers must return the identical JSON string for the same request.
        Assert.Equal(geometry, session);
        Assert.Equal(geometry, (string)Last(Drawing, "smartClassificationGeometryReceived")["result"]);
        Assert.Equal(session, (string)Last(Smart, "smartDesignSessionReceived")["result"]);
        var graph = JObject.Parse(session);
        var nodes = graph["Nodes"].Select(x => (int)x["Id"]).ToList();
        Assert.Equal(new[] { "Floor_Concrete on Metal Deck", "Roof", "Wall_Concrete Masonry Units" }, graph["Nodes"].Select(x => (string)x["Type"]).Distinct().OrderBy(x => x));
        Assert.NotEmpty(graph["Edges"]);
        // Every edge must point to an id that is present in `Nodes`.
        Assert.All(graph["Edges"], x => Assert.Contains((int)x["NodeTo"], nodes));
        // `CompoundStructures` is a list of layer lists, so [1][3] is the fourth layer of the
        // second structure.
        Assert.Equal(("Section", "Finish1(Brick)", "Structure(Metal Deck)"), ((string)graph["ViewType"], (string)graph["CompoundStructures"][0][0], (string)graph["CompoundStructures"][1][3]));
    }

    [Fact]
    public async Task ExteriorWallModulesArePredictedFromTheWallLayersAndAnUnknownAssemblyIsRefused()
    {
        // Each available module pairs a side, Inner or Outer, with a name that is also used as its
        // key; the prediction picks one module for each side.
        var request = new GetModulesForAssemblyRequest
        {
            RequestId = "m1", DocumentId = await LinkProject(), ViewUniqueId = "view-detail-1", AssemblyName = "Exterior Wall",
            AvailableModules = new[] { ("Inner", "WD"), ("Inner", "MU"), ("Outer", "RS"), ("Outer", "VN") }
                .Select(x => new AssemblyModuleViewModel { ModuleType = x.Item1, ModuleName = x.Item2, ModuleKey = x.Item2 }).ToArray()
        };

        // `Single` requires exactly one module set for the one assembly requested.
        var modules = (await Get<IRevitDetailDrawingController>().GetModulesForAssembly(request)).Modules.Single();
        Assert.Equal(("MU", "VN"), (modules.Inner.ModuleKey, modules.Outer.ModuleKey));
        Assert.Equal("VN", (string)Last(Drawing, "modulesForAssemblyReceived")["modules"][0]["outer"]["moduleKey"]);
        // The smart classification controller must agree on the inner pick and echo the assembly
        // name.
        var session = await Get<ISmartClassificationController>().GetSmartDesignSessionModules(request);
        Assert.Equal(("Exterior Wall", "MU"), (session.AssemblyName, session.Modules.Single().Inner.ModuleKey));
        Assert.Equal("MU", (string)Last(Smart, "smartDesignSessionModulesReceived")["modules"][0]["inner"]["moduleKey"]);

        // The request is reused with only its id and assembly name changed, so the document, view
        // and modules stay as in m1.
        request.RequestId = "m2";
        request.AssemblyName = "Green Roof";
        // Green Roof is refused with `unsupported_assembly_for_prediction` instead of returning a
        // prediction.
        Assert.Null(await Get<ISmartClassificationController>().GetSmartDesignSessionModules(request));
        var problem = Last(Notification, "domainErrorOccurred");
        Assert.Equal(("m2", "unsupported_assembly_for_prediction"), ((string)problem["requestId"], (string)problem["title"]));
    }

    [Fact]
    public async Task TheCompanyLibraryTakesTheElementsAndTextsOfTheActiveDraftingViewOnly()
    {
        var controller = Get<ISmartClassificationController>();

        // The view the fixture leaves active is refused with `only_drafting_view`.
        Assert.Null(await controller.GetSmartCompanyLibrary(new SmartCompanyLibraryRequest { RequestId = "l1" }));
        Assert.Equal("only_drafting_view", (string)Last(Notification, "domainErrorOccurred")["title"]);

        // Switching the active view to the drafting view is what lets the second call succeed.
        UiApp.ActiveUIDocument.ActiveView = View("Parapet Diagram");
        var result = (await controller.GetSmartCompanyLibrary(new SmartCompanyLibraryRequest { RequestId = "l2" })).Result;
        Assert.Equal(result, (string)Last(Smart, "smartCompanyLibraryReceived")["result"]);
        var library = JObject.Parse(result);
        Assert.Equal(("Parapet Diagram", "Drafting"), ((string)library["ViewName"], (string)library["ViewSourceType"]));
        // `Single` requires the view to contain exactly one element entry.
        var component = library["ElementData"].Single();
        Assert.Equal(("2D", "Batt Insulation", "3 in"), ((string)component["ElementType"], (string)component["FamilyName"], (string)component["FamilyTypeName"]));
        // The detail component's first line, (0.5, 0.2) to (3.5, 0.2), at the view's scale of 12.
        Assert.Equal(new[] { 6.0, 42.0 }, component["OutlineGeometry"][0]["Geometry"].Select(x => (double)x["X"]));
        // The view must also contain exactly one text note.
        Assert.Equal("BRICK VENEER ON CMU", (string)library["TextData"].Single()["Text"]);
    }
}
