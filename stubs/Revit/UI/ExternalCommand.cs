// Stand-in for the Revit API (RevitAPIUI.dll): external commands and applications, and what Revit hands them.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI;

public enum Result
{
    Succeeded,
    Failed,
    Cancelled
}

public interface IExternalCommand
{
    Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
}

public interface IExternalApplication
{
    Result OnStartup(UIControlledApplication application);
    Result OnShutdown(UIControlledApplication application);
}

// What Revit hands a command when its button is pressed: the session and the view active at that moment.
public class ExternalCommandData
{
    public ExternalCommandData(UIApplication application)
    {
        Application = application;
        View = application.ActiveUIDocument?.ActiveView;
    }

    public UIApplication Application { get; }
    public View View { get; }
}
