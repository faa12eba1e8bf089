using System.Threading.Tasks;
using System.Windows;
using CefSharp;
using CefSharp.Wpf;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;

namespace Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

internal sealed class WebBrowserBuilder : IWebBrowserBuilder
{
    private readonly ChromiumWebBrowserProxy proxy;
    /// <summary>
    /// One browser per builder, created with the builder and replaced in GetBrowser once disposed.
    /// </summary>
    private ChromiumWebBrowser browser = new ChromiumWebBrowser();

    public WebBrowserBuilder(ChromiumWebBrowserProxy proxy)
    {
        this.proxy = proxy;
        proxy.Browser = browser;
    }

    public Task<IWebBrowserBuilder> SetupBrowserConfiguration(string browserUrl)
    {
        browser.Address = browserUrl;
        // Completes at once. The page load is not awaited.
        return Task.FromResult<IWebBrowserBuilder>(this);
    }

    public IWebBrowserBuilder RegisterSharedObject<T>(T sharedObject, string sharedObjectName)
    {
        // A name already bound is skipped, so the first object registered under that name stays
        // bound.
        if (!browser.JavascriptObjectRepository.IsBound(sharedObjectName))
            browser.JavascriptObjectRepository.Register(sharedObjectName, sharedObject, isAsync: true);
        return this;
    }

    public IWebBrowserBuilder RegisterRevitControllerSharedObject<T>(T controllerObject) where T : IRevitController =>
        RegisterSharedObject(controllerObject, controllerObject.ControllerName);

    public void ShowDevTools() => browser.ShowDevTools();

    public UIElement? GetBrowser()
    {
        // CefSharp disposes the browser when the window that held it closes: the next window gets a new one.
        if (browser.IsDisposed)
            proxy.Browser = browser = new ChromiumWebBrowser();
        return browser;
    }
}
