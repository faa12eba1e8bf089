using CefSharp;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;

namespace Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

internal sealed class ChromiumWebBrowserProxy : IChromiumWebBrowserProxy
{
    public IWebBrowser? Browser { get; set; }

    /// <summary>
    /// Does nothing while no browser is attached.
    /// </summary>
    public void ExecuteRevitBusAsync(string script) => Browser?.ExecuteScriptAsync(script);
}
