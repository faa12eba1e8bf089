// Stand-in for the Revit API (RevitAPIUI.dll): UIApplication, the user interface of the Revit session.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI;

public class UIApplication
{
    public UIApplication(ApplicationServices.Application application)
    {
        Application = application;
    }

    public ApplicationServices.Application Application { get; }

    public UIDocument ActiveUIDocument => Application.ActiveDocument is { } document ? new UIDocument(document) : null;

    public event EventHandler<ViewActivatedEventArgs> ViewActivated
    {
        add => Application.ViewActivated += value;
        remove => Application.ViewActivated -= value;
    }

    // An open document is activated again (in its last active view); otherwise it is opened in its starting view.
    public UIDocument OpenAndActivateDocument(string path)
    {
        var fullPath = Path.GetFullPath(path);
        var document = Application.Documents.FirstOrDefault(d => !string.IsNullOrEmpty(d.PathName) && Path.GetFullPath(d.PathName) == fullPath)
                       ?? Application.OpenDocumentFile(fullPath);
        var view = document.ActiveView;
        if (!Application.OpenViews.ContainsKey(document)
            && document.GetElement(StartingViewSettings.GetStartingViewSettings(document).ViewId) is View startingView)
            view = startingView;
        Application.Activate(document, view);
        return new UIDocument(document);
    }

    public UIDocument OpenAndActivateDocument(ModelPath modelPath, OpenOptions openOptions, bool detachAndPrompt)
    {
        return OpenAndActivateDocument(modelPath.Path);
    }
}
