// Stand-in for the Revit API (RevitAPI.dll): the Revit session, which holds the open documents and the active one.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.ApplicationServices;

public class Application
{
    // Revit starts one session; ExternalEvent runs its handlers in the last one started.
    public Application()
    {
        Running = this;
    }

    internal static Application Running { get; private set; }

    public string VersionNumber => "2024";
    public string VersionName => $"Autodesk Revit {VersionNumber}";
    public double ShortCurveTolerance => Line.ShortCurveTolerance;
    public List<Document> Documents { get; } = new();
    public string SharedParametersFilename { get; set; }
    public Creation.Application Create { get; } = new();

    internal Document ActiveDocument { get; private set; }
    internal Dictionary<Document, List<View>> OpenViews { get; } = new();
    internal event EventHandler<ViewActivatedEventArgs> ViewActivated;

    public Document OpenDocumentFile(string path)
    {
        var document = Document.Open(path, this);
        Documents.Add(document);
        return document;
    }

    public Document NewProjectDocument(UnitSystem unitSystem)
    {
        var document = Document.New(this, unitSystem);
        Documents.Add(document);
        return document;
    }

    public DefinitionFile OpenSharedParameterFile()
    {
        return string.IsNullOrEmpty(SharedParametersFilename) ? null : new DefinitionFile(SharedParametersFilename);
    }

    // Makes the view of the document the active one and tells the ViewActivated subscribers.
    internal void Activate(Document document, View view)
    {
        if (document == ActiveDocument && view == document.ActiveView)
            return;
        ActiveDocument = document;
        document.ActiveView = view;
        if (!OpenViews.TryGetValue(document, out var views))
            OpenViews[document] = views = new List<View>();
        if (view is not null && !views.Contains(view))
            views.Add(view);
        ViewActivated?.Invoke(new UIApplication(this), new ViewActivatedEventArgs(document));
    }
}
