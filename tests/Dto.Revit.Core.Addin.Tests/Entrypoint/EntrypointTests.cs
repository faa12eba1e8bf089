/*
 * Checks the add-in's entry-point wiring: the socket-controller route table, the dispatcher's
 * answer to an unknown route, the .addin manifest and ribbon configuration against the built
 * assembly, and the service container from RevitAddin.Build. The manifest is read from the folder
 * of the built assembly, and the icons from its embedded resources.
 */
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Entrypoint;
using Dto.Revit.Core.Addin.Entrypoint.Configuration;
using Dto.Revit.Core.Addin.Entrypoint.Controllers;
using Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;
using Dto.Revit.Core.Addin.Entrypoint.RevitCommands;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using Xunit;

namespace Dto.Revit.Core.Addin.Tests.Entrypoint;

public class EntrypointTests
{
    [Fact]
    public void ControllerRouterMapsTheSocketControllerRoutes()
    {
        // Routes are compared after sorting, so table order does not matter, but the set of four
        // is fixed. A new route means updating this list.
        Assert.Equal(new[] { "revit/views/all", "revit/views/current", "revit/views/exists", "revit/views/open" }, ControllerRouter.RouteMappings.Keys.OrderBy(route => route));
        var method = ControllerRouter.GetMethodForRoute("revit/views/all");
        Assert.Equal(typeof(RevitViewsSocketController), method.DeclaringType);
        Assert.Equal(nameof(RevitViewsSocketController.GetRevitViews), method.Name);
        // Lookup needs the full route: a prefix such as revit/views gives null.
        Assert.Null(ControllerRouter.GetMethodForRoute("revit/views"));
    }

    [Fact]
    public async Task ControllerDispatcherAnswersAnUnknownRouteWithRouteNotFound()
    {
        // An unknown route comes back as a RouteNotFound result carrying the route, not as an
        // exception.
        var result = await new ControllerDispatcher(RevitAddin.Build()).Dispatch(new DispatchParameters { Route = "revit/unknown", Payload = "{}" });
        Assert.Equal("revit/unknown", Assert.IsType<RouteNotFound>(result).Route);
    }

    [Fact]
    public void TheManifestNamesTheApplicationWhoseAssemblyHoldsEveryButtonsCommandAndIcon()
    {
        var configuration = ConfigurationProvider.ReadConfiguration();
        var assembly = typeof(RevitAddin).Assembly;
        // Single requires exactly one AddIn element in the manifest.
        var addIn = XDocument.Load(Path.Combine(Path.GetDirectoryName(assembly.Location), "Dto.Revit.Core.Addin.Entrypoint.addin")).Root.Elements("AddIn").Single();

        Assert.Equal("Application", (string)addIn.Attribute("Type"));
        Assert.Equal(Path.GetFileName(assembly.Location), (string)addIn.Element("Assembly"));
        // Passing true to GetType makes a wrong class name throw rather than compare against null.
        Assert.Equal(typeof(DtoRevitApplication), assembly.GetType((string)addIn.Element("FullClassName"), true));
        // A button's Command is a type name relative to RevitAddin's namespace and must implement
        // IExternalCommand. Its IconImage must be embedded under Assets.Icons.
        Assert.All(configuration.RibbonButtons, button => Assert.True(typeof(IExternalCommand).IsAssignableFrom(assembly.GetType($"{typeof(RevitAddin).Namespace}.{button.Command}", true))));
        Assert.All(configuration.RibbonButtons, button => Assert.NotNull(assembly.GetManifestResourceStream($"{assembly.GetName().Name}.Assets.Icons.{button.IconImage}")));
        Assert.Equal("https://dto.example.com/manual", configuration.RibbonButtons.Single(button => button.Command == nameof(OpenUserManual)).Url);
        Assert.Equal("Production", configuration.RevitAddinEnvironment);
    }

    [Fact]
    public void EveryServiceOfTheAddinResolvesButTheWindowOnes()
    {
        var provider = RevitAddin.Build();
        // The provider's private registrations dictionary is read by reflection, taking the field
        // whose name contains 'registrations'. Renaming that field breaks this test.
        var registrations = (IDictionary)provider.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
            .Single(field => field.Name.Contains("registrations")).GetValue(provider);
        // The browser window holder and builder are excluded from the resolve check.
        var services = registrations.Keys.Cast<Type>().Except(new[] { typeof(BrowserWindowHolder), typeof(IWebBrowserBuilder) }).ToList();

        Assert.Contains(typeof(RevitViewsSocketController), services);
        Assert.All(services, service => Assert.NotNull(provider.GetService(service)));
        // Build returns the same provider every time, so the add-in has a single container.
        Assert.Same(provider, RevitAddin.Build());
    }
}
