using Dto.Revit.Addin.Framework.InversionOfControlContainer;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Addin.Framework.Mediator;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Entrypoint.Configuration;
using Dto.Revit.Core.Addin.Entrypoint.Controllers;
using Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using Dto.Revit.Core.Addin.Infrastructure;

namespace Dto.Revit.Core.Addin.Entrypoint.RevitCommands;

internal static class RevitAddin
{
    private static IDtoServiceProvider? serviceProvider;

    /// <summary>
    /// Builds the container once and caches it. Every later call, from any command or window, gets
    /// the same provider, so its singletons are shared across commands.
    /// </summary>
    public static IDtoServiceProvider Build()
    {
        if (serviceProvider != null)
            return serviceProvider;

        var services = new ServiceCollection();
        services.AddConfiguration().AddDtoControllers().AddDtoControllersRouting().AddInfrastructure();
        services.RegisterSingleton<IAssemblyCollection>(new AssemblyCollection { typeof(DtoMessage).Assembly });
        services.RegisterSingleton<RevitViewsSocketController>();

        // The same proxy instance is registered and handed to the builder, so scripts sent through
        // the proxy reach the browser that builder owns.
        var proxy = new ChromiumWebBrowserProxy();
        services.RegisterSingleton<IChromiumWebBrowserProxy>(proxy);
        // A factory: Mono (no WPF) must not load the WPF browser's class when the container is built.
        services.RegisterSingleton<IWebBrowserBuilder>(_ => new WebBrowserBuilder(proxy));
        services.RegisterSingleton<BrowserWindowHolder>();

        return serviceProvider = services.BuildContainer();
    }
}
