using System.Threading.Tasks;
using System.Windows;
using CefSharp.Wpf;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;

namespace Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

internal sealed class WebBrowserBuilder : IWebBrowserBuilder
{
    private readonly ChromiumWebBrowser browser = new ChromiumWebBrowser();

    public WebBrowserBuilder(ChromiumWebBrowserProxy proxy)
    {
        proxy.Browser = browser;
    }

    public Task<IWebBrowserBuilder> SetupBrowserConfiguration(string browserUrl)
    {
        browser.Address = browserUrl;
        return Task.FromResult<IWebBrowserBuilder>(this);
    }

    public IWebBrowserBuilder RegisterSharedObject<T>(T sharedObject, string sharedObjectName)
    {
        if (!browser.JavascriptObjectRepository.IsBound(sharedObjectName))
            browser.JavascriptObjectRepository.Register(sharedObjectName, sharedObject);
        return this;
    }

    public IWebBrowserBuilder RegisterRevitControllerSharedObject<T>(T controllerObject) where T : IRevitController =>
        RegisterSharedObject(controllerObject, controllerObject.ControllerName);

    public void ShowDevTools() => browser.ShowDevTools();

    public UIElement? GetBrowser() => browser;
}
