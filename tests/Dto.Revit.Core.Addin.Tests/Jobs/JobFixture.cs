using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CefSharp;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Commands.AddDtoProjectId;
using Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;
using Dto.Revit.Core.Addin.Entrypoint.RevitCommands;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using Dto.Revit.Core.Addin.Tests.Infrastructure;
using Newtonsoft.Json.Linq;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dto.Revit.Core.Addin.Tests.Jobs;

// Where a job starts: a fresh copy of a model file of Data/ active in a new Revit session, the add-in's container, and the
// scripts its event buses send the browser. Job test classes derive from it (xunit makes one instance per test).
public abstract class JobFixture : IDisposable
{
    /// <summary>
    /// This records every script the event buses send. All access goes through a lock on Scripts,
    /// because emits may come from other threads.
    /// </summary>
    private sealed class Browser : IWebBrowser
    {
        public readonly List<string> Scripts = new();

        public void ExecuteScriptAsync(string script)
        {
            lock (Scripts) Scripts.Add(script);
        }
    }

    /// <summary>
    /// One browser serves every test instance; the assembly-wide DisableTestParallelization keeps
    /// two tests from using it at once.
    /// </summary>
    private static readonly Browser browser = new();
    private readonly List<HttpListener> listeners = new();

    /// <summary>
    /// Each test gets its own folder, which Dispose deletes with everything in it.
    /// </summary>
    protected readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "job-" + Guid.NewGuid().ToString("N"))).FullName;
    internal readonly IDtoServiceProvider Addin = RevitAddin.Build();
    internal readonly UIApplication UiApp = new(new RevitApplication());
    internal readonly Document Document;

    protected JobFixture(string model = "model.json")
    {
        // The seam through which WebBrowserBuilder hands the proxy its browser.
        ((ChromiumWebBrowserProxy)Get<IChromiumWebBrowserProxy>()).Browser = browser;
        // Clearing here means Emitted and Last only see messages from the current test.
        lock (browser.Scripts) browser.Scripts.Clear();
        // The model is opened from a copy, so the test can change it without touching Data/.
        Document = UiApp.OpenAndActivateDocument(CopyOf(model)).Document;
    }

    internal T Get<T>() => Addin.GetService<T>();

    // What Revit hands a command whose button is pressed now.
    internal ExternalCommandData CommandData => new(UiApp);

    internal View View(string name) => Document.View(name);

    // The front end links the opened project first and then names it by that id.
    internal async Task<string> LinkProject()
    {
        var controller = Get<IRevitDocController>();
        // Single() requires exactly one opened project.
        var project = (await controller.GetOpenedRevitDocuments(new DtoMessage())).Projects.Single();
        return (await controller.AddLinkedRevitProjectIdentifier(new AddLinkedRevitProjectIdentifierRequest { RevitProject = project })).DocumentId.ToString();
    }

    internal string CopyOf(string name)
    {
        var path = Path.Combine(Folder, name);
        // The copy overwrites an existing file, so calling CopyOf again with the same name starts
        // again from the original.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name), path, true);
        return path;
    }

    internal IReadOnlyList<string> Scripts
    {
        // Callers get a snapshot, so they can iterate without holding the lock.
        get { lock (browser.Scripts) return browser.Scripts.ToList(); }
    }

    // The messages emitted since the test started, as `bus.emit('event', message);` scripts give them.
    internal IReadOnlyList<(string Bus, string Event, JToken Message)> Emitted => Scripts
        .Select(x => Regex.Match(x, @"^(\w+)\.emit\('(\w+)', (.*)\);$", RegexOptions.Singleline)).Where(x => x.Success)
        .Select(x => (x.Groups[1].Value, x.Groups[2].Value, JToken.Parse(x.Groups[3].Value))).ToList();

    internal JToken Last(string bus, string eventName) => Emitted.Last(x => x.Bus == bus && x.Event == eventName).Message;

    // Serves the bytes at http://127.0.0.1:<free port>/ (any path below it) until the test ends.
    internal string Serve(byte[] bytes)
    {
        var url = $"http://127.0.0.1:{FreePort()}/";
        var listener = new HttpListener { Prefixes = { url } };
        listener.Start();
        listeners.Add(listener);
        Task.Run(async () =>
        {
            // Every request gets the same bytes, whatever its path. Closing the listener in
            // Dispose makes GetContextAsync fail, which ends this loop.
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
        return url;
    }

    internal static int FreePort()
    {
        // Port 0 lets the system choose a free port. The port is released before returning so
        // HttpListener can bind it, and another process could take it in between.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        return port;
    }

    public void Dispose()
    {
        // Listeners close before the folder is deleted.
        listeners.ForEach(x => x.Close());
        Directory.Delete(Folder, true);
    }
}
