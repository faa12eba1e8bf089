using System;
using System.Linq;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Entrypoint.Views;

namespace Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

internal sealed class BrowserWindowHolder
{
    private readonly IConfiguration configuration;
    private Action? closeWindow; // no WPF-typed field: Mono loads this class when the container is built

    public BrowserWindowHolder(IConfiguration configuration)
    {
        this.configuration = configuration;
    }

    public void Show(ExternalCommandData commandData, string commandName)
    {
        // First throws when no ribbon button is configured for commandName.
        var url = configuration.RibbonButtons.First(x => x.Command == commandName).Url;
        // Only one window is kept open. The previous one is closed before the new one takes over
        // the shared browser.
        closeWindow?.Invoke();
        var window = new DtoFrontendWindow(commandData, url);
        closeWindow = window.Close;
        window.Show();
    }
}
