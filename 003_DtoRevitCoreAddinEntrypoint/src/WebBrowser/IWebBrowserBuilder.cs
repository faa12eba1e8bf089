/*
 * Most methods return the builder so calls can be chained, and GetBrowser may return null.
 */
using System.Threading.Tasks;
using System.Windows;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;

namespace Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

public interface IWebBrowserBuilder
{
    Task<IWebBrowserBuilder> SetupBrowserConfiguration(string browserUrl);
    IWebBrowserBuilder RegisterSharedObject<T>(T sharedObject, string sharedObjectName);
    /// <summary>
    /// The IRevitController constraint lets any of the controller interfaces here be registered.
    /// </summary>
    IWebBrowserBuilder RegisterRevitControllerSharedObject<T>(T controllerObject) where T : IRevitController;
    void ShowDevTools();
    UIElement? GetBrowser();
}
