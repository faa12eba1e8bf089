/*
 * Checks the validators that resolve the linked Revit document and view and that decide whether a
 * view can serve as a detail callout. Each test writes the Model text as JSON to a temp .rvt file
 * named by a new GUID. TitleLinker reads that GUID back from the document title, so the id the
 * validators see is the file name. The views in Model give one case per outcome: a section, a
 * detail callout of it, a detail with no parent, a plan with its own detail callout, and a
 * drafting view.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Services;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Dto.Revit.Core.Addin.Tests.Application;

public sealed class ViewValidatorsTests
{
    /// <summary>
    /// Parent links a callout to the view it was drawn in: 101 to section 100, and 104 to plan 103.
    /// Detail 102 has none. WriteModel replaces the exact text '"isFamily": false', so its spacing
    /// must stay as written.
    /// </summary>
    private const string Model = """
        { "version": "2024", "isFamily": false, "views": [
          { "id": 100, "class": "ViewSection", "kind": "Section", "name": "Section", "uniqueId": "section" },
          { "id": 101, "class": "ViewSection", "kind": "Detail", "name": "Section callout", "uniqueId": "section-callout", "parent": 100 },
          { "id": 102, "class": "ViewSection", "kind": "Detail", "name": "Detail", "uniqueId": "detail" },
          { "id": 103, "class": "ViewPlan", "kind": "FloorPlan", "name": "Plan", "uniqueId": "plan" },
          { "id": 104, "class": "ViewSection", "kind": "Detail", "name": "Plan callout", "uniqueId": "plan-callout", "parent": 103 },
          { "id": 105, "class": "ViewDrafting", "kind": "DraftingView", "name": "Drafting", "uniqueId": "drafting" } ] }
        """;

    // Links each document to the id written in its title.
    private sealed class TitleLinker : IProjectLinker
    {
        /// <summary>
        /// A title that does not parse as a GUID gives null, meaning the document carries no id.
        /// </summary>
        public Guid? GetDocumentId(Document document) => Guid.TryParse(document.Title, out var id) ? id : null;

        /// <summary>
        /// This throws, so any path under test that tries to write an id fails the test instead of
        /// linking.
        /// </summary>
        public Guid SetDocumentId(Document document) => throw new NotSupportedException();
    }

    private static string WriteModel(Guid id, bool isFamily = false)
    {
        var path = Path.Combine(Path.GetTempPath(), $"{id}.rvt");
        // The flag is written lowercase, as JSON needs. Every call creates a new file named by the
        // id, and the document title later carries that id.
        File.WriteAllText(path, Model.Replace("\"isFamily\": false", $"\"isFamily\": {isFamily.ToString().ToLowerInvariant()}"));
        return path;
    }

    /// <summary>
    /// Fails the test unless the action throws DtoDomainException, and returns its code so cases
    /// compare as plain strings.
    /// </summary>
    private static string ErrorOf(Action action) => Assert.Throws<DtoDomainException>(action).ErrorCode;

    [Fact]
    public void Linked_document_must_be_open_and_active()
    {
        var app = new UIApplication(new RevitApplication());
        Guid active = Guid.NewGuid(), other = Guid.NewGuid();
        var document = app.OpenAndActivateDocument(WriteModel(active)).Document;
        // The second document is opened but not activated. Its id is real, yet it is refused below
        // with linked_project_not_found, the same code as an unknown id. The linked document must
        // therefore be the active one.
        app.Application.OpenDocumentFile(WriteModel(other));
        var linker = new TitleLinker();

        Assert.Same(document, DocumentActiveViewValidator.GetActiveAndLinkedDocument(app, active.ToString(), linker));
        Assert.Equal("linked_project_not_found", ErrorOf(() => DocumentActiveViewValidator.GetActiveAndLinkedDocument(app, other.ToString(), linker)));
        Assert.Equal("linked_project_not_found", ErrorOf(() => DocumentActiveViewValidator.GetActiveAndLinkedDocument(app, Guid.NewGuid().ToString(), linker)));
        Assert.Equal("is_family_document", ErrorOf(() => DocumentActiveViewValidator.AssertDocumentIsProject(
            app.Application.OpenDocumentFile(WriteModel(Guid.NewGuid(), isFamily: true)))));
    }

    [Fact]
    public void Linked_view_is_found_by_its_unique_id()
    {
        var document = new RevitApplication().OpenDocumentFile(WriteModel(Guid.NewGuid()));

        // Views are found by unique id. An unknown id gives linked_view_not_found, while
        // IsViewUniqueIdInDocument answers false without throwing.
        Assert.Equal("Section callout", DocumentActiveViewValidator.GetLinkedView(document, "section-callout").Name);
        Assert.Equal("linked_view_not_found", ErrorOf(() => DocumentActiveViewValidator.GetLinkedView(document, "gone")));
        Assert.True(document.IsViewUniqueIdInDocument("drafting"));
        Assert.False(document.IsViewUniqueIdInDocument("gone"));
        // GetDetailViews returns every Detail-kind view in model order, whether it has a parent or
        // not. Drafting views come only from GetDraftingViews.
        Assert.Equal(new[] { "section-callout", "detail", "plan-callout" }, document.GetDetailViews().Select(v => v.UniqueId));
        Assert.Equal(new[] { "drafting" }, document.GetDraftingViews().Select(v => v.UniqueId));
    }

    /// <summary>
    /// Only section-callout passes both checks: its kind is Detail and its parent is a section. A
    /// detail with no parent fails the same way as a callout of a plan.
    /// </summary>
    [Theory]
    [InlineData("section-callout", "")]
    [InlineData("detail", "parent_view_type_not_section_type")]
    [InlineData("plan-callout", "parent_view_type_not_section_type")]
    [InlineData("drafting", "linked_view_type_not_detail")]
    [InlineData("section", "linked_view_type_not_detail")]
    public void Linked_view_must_be_a_detail_callout_of_a_section(string viewUniqueId, string errorCode)
    {
        var document = new RevitApplication().OpenDocumentFile(WriteModel(Guid.NewGuid()));
        var calloutView = CalloutView.From(document.GetElement(viewUniqueId) as View);

        var error = Record.Exception(() =>
        {
            // AssertIsDetail runs first, so the drafting and section views report
            // linked_view_type_not_detail before any parent is checked.
            CalloutViewValidator.AssertIsDetail(calloutView);
            CalloutViewValidator.AssertIsParentViewSection(calloutView);
        });

        // When nothing is thrown, the code is empty, which matches the passing row.
        Assert.Equal(errorCode, (error as DtoDomainException)?.ErrorCode ?? "");
    }
}
