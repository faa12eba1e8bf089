// Stand-in for CefSharp (CefSharp.dll): the browser seen without WPF, and its JavaScript object repository.
namespace CefSharp;

public interface IWebBrowser
{
    void ExecuteScriptAsync(string script);
}

public interface IJavascriptObjectRepository
{
    bool IsBound(string name);
    void Register(string name, object objectToBind);
}

internal sealed class JavascriptObjectRepository : IJavascriptObjectRepository
{
    private readonly Dictionary<string, object> objects = new();

    public bool IsBound(string name) => objects.ContainsKey(name);

    public void Register(string name, object objectToBind) => objects.Add(name, objectToBind);
}
