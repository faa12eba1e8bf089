// Stand-in for the Revit API (RevitAPIUI.dll): UIDocument and UIView, a document as the user sees it.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI;

public class UIDocument
{
    public UIDocument(Document document)
    {
        Document = document;
    }

    public Document Document { get; }

    public View ActiveView
    {
        get => Document.ActiveView;
        set => Document.Application.Activate(Document, value);
    }

    public IList<UIView> GetOpenUIViews()
    {
        return Document.Application.OpenViews.TryGetValue(Document, out var views)
            ? views.Select(v => new UIView(v)).ToList()
            : new List<UIView>();
    }

    // Nothing is drawn here: showing elements and refreshing the screen change no model state.
    public void ShowElements(ICollection<ElementId> elementIds)
    {
    }

    public void RefreshActiveView()
    {
    }

    // Places one instance at the active view's origin, as one click of the user would.
    public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol, PromptForFamilyInstancePlacementOptions options)
    {
        // The options argument is ignored here, unlike Revit, which applies it.
        using var transaction = new Transaction(Document, "Place " + familySymbol.Name);
        transaction.Start();
        Document.AddFamilyInstance(familySymbol, ActiveView.Origin, ActiveView);
        transaction.Commit();
    }
}

public class PromptForFamilyInstancePlacementOptions
{
}

public class UIView
{
    private readonly View view;

    internal UIView(View view)
    {
        this.view = view;
    }

    public ElementId ViewId => view.Id;

    // Zooming changes no model state.
    public void ZoomToFit()
    {
    }
}
