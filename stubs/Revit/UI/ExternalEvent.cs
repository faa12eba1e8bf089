// Stand-in for the Revit API (RevitAPIUI.dll): ExternalEvent and its handler interface.
namespace Autodesk.Revit.UI;

public interface IExternalEventHandler
{
    void Execute(UIApplication app);
    string GetName();
}

public class ExternalEvent
{
    private readonly IExternalEventHandler handler;

    private ExternalEvent(IExternalEventHandler handler)
    {
        this.handler = handler;
    }

    public static ExternalEvent Create(IExternalEventHandler handler)
    {
        return new ExternalEvent(handler);
    }

    // Revit runs the handler when it is next idle; here nothing else runs, so it runs at once.
    public void Raise()
    {
        handler.Execute(new UIApplication(ApplicationServices.Application.Running));
    }
}
