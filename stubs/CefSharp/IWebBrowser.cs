// Stand-in for CefSharp (CefSharp.dll): the browser seen without WPF, its JavaScript object repository, and the dev tools
// (an extension method, as in CefSharp).
namespace CefSharp;

public interface IWebBrowser
{
    void ExecuteScriptAsync(string script);
}

public interface IJavascriptObjectRepository
{
    bool IsBound(string name);
    void Register(string name, object objectToBind, bool isAsync = false);
}

internal sealed class JavascriptObjectRepository : IJavascriptObjectRepository
{
    private readonly Dictionary<string, object> objects = new();

    public bool IsBound(string name) => objects.ContainsKey(name);

    public void Register(string name, object objectToBind, bool isAsync = false) => objects.Add(name, objectToBind);
}

public static class WebBrowserExtensions
{
    public static void ShowDevTools(this IWebBrowser browser)
    {
    }
}
