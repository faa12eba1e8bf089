/*
 * Drives the Revit views controller the way the front end would, checking each awaited reply and
 * the payload that `Last` returns for a bus and event name. A refused request returns null from
 * the controller and shows up only in notification events that carry its request id. The second
 * test depends on call order: opening the drafting view changes the active view, so the later emit
 * reports it, and a failed open must leave it unchanged.
 */
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Commands.OpenView;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.CurrentRevitView;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.IsViewInDocument;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

namespace Dto.Revit.Core.Addin.Tests.Jobs;

public sealed class RevitViewsJobsTests : JobFixture
{
    /// <summary>
    /// Bus names passed to `Last`: view results are read from the first, errors and validation
    /// problems from the second.
    /// </summary>
    private const string Bus = "revitViewsEventBus", Notification = "notificationEventBus";

    [Fact]
    public async Task TheFrontEndListsTheDetailAndDraftingViewsAndAnInvalidSelectIsRefused()
    {
        var controller = Get<IRevitViewsController>();

        // `Select` limits the results to the listed view types.
        var views = await controller.GetRevitViews(new RevitViewsRequest { RequestId = "v1", Select = new[] { "detailView", "draftingView" } });
        // The tuples are compared in order, so both the reply and the bus payload must list the
        // detail view before the drafting view.
        var expected = new[] { ("Callout of Section 1", "view-detail-1", "detailView"), ("Parapet Diagram", "view-drafting-1", "draftingView") };
        Assert.Equal(expected, views.Views.Select(x => (x.ViewName, x.ViewUniqueId, x.ViewType)));
        Assert.Equal(expected, Last(Bus, "revitViewsReceived")["views"].Select(x => ((string)x["viewName"], (string)x["viewUniqueId"], (string)x["viewType"])));

        // "sheet" is not an accepted select value, so the whole request is refused even though
        // "detailView" is valid.
        Assert.Null(await controller.GetRevitViews(new RevitViewsRequest { RequestId = "v2", Select = new[] { "detailView", "sheet" } }));
        Assert.Equal("v2", (string)Last(Notification, "errorOccurred")["requestId"]);
        // The validation event carries the same request id, a 400 status and an `invalid_select`
        // entry in its errors.
        var problem = Last(Notification, "validationError");
        Assert.Equal(("v2", 400), ((string)problem["requestId"], (int)problem["status"]));
        Assert.Contains("invalid_select", problem["errors"].ToString());
    }

    [Fact]
    public async Task TheFrontEndReadsOpensAndLooksForViews()
    {
        var controller = Get<IRevitViewsController>();

        var current = (await controller.GetCurrentRevitView(new CurrentRevitViewRequest { RequestId = "c1" })).CurrentView;
        // The current view starts as Section 1, reported with type "none" and an empty document
        // id.
        Assert.Equal((31L, "Section 1", "view-section-1", "none", ""), (current.ViewId, current.ViewName, current.ViewUniqueId, current.ViewType, current.DocumentId));
        Assert.Equal("view-section-1", (string)Last(Bus, "currentRevitViewReceived")["currentView"]["viewUniqueId"]);

        Assert.Equal("view-drafting-1", (await controller.OpenView(new OpenViewRequest { RequestId = "o1", ViewUniqueId = "view-drafting-1" })).ViewUniqueId);
        Assert.Equal("Parapet Diagram", UiApp.ActiveUIDocument.ActiveView.Name);
        Assert.Equal(("o1", "view-drafting-1"), ((string)Last(Bus, "openViewExecuted")["requestId"], (string)Last(Bus, "openViewExecuted")["viewUniqueId"]));

        // `EmitCurrentRevitView` takes no request, yet it returns c1, the id from the earlier
        // `GetCurrentRevitView` call, together with the view opened by o1.
        var emitted = await controller.EmitCurrentRevitView();
        Assert.Equal(("c1", "Parapet Diagram", "draftingView"), (emitted.RequestId, emitted.CurrentView.ViewName, emitted.CurrentView.ViewType));
        Assert.Equal("view-drafting-1", (string)Last(Bus, "currentRevitViewReceived")["currentView"]["viewUniqueId"]);

        // An unknown unique id yields null and a `view_not_found` domain error, and the active
        // view must still be Parapet Diagram afterwards.
        Assert.Null(await controller.OpenView(new OpenViewRequest { RequestId = "o2", ViewUniqueId = "no-such-view" }));
        Assert.Equal(("o2", "view_not_found"), ((string)Last(Notification, "domainErrorOccurred")["requestId"], (string)Last(Notification, "domainErrorOccurred")["title"]));
        Assert.Equal("Parapet Diagram", UiApp.ActiveUIDocument.ActiveView.Name);

        // `IsViewInDocument` answers false for an unknown id rather than refusing it, and each
        // answer is also published on the bus.
        Assert.True((await controller.IsViewInDocument(new IsViewInDocumentRequest { RequestId = "e1", ViewUniqueId = "view-detail-1" })).IsViewInDocument);
        Assert.True((bool)Last(Bus, "isViewInDocument")["isViewInDocument"]);
        Assert.False((await controller.IsViewInDocument(new IsViewInDocumentRequest { RequestId = "e2", ViewUniqueId = "no-such-view" })).IsViewInDocument);
        Assert.False((bool)Last(Bus, "isViewInDocument")["isViewInDocument"]);
    }
}
