using System.Diagnostics;
using System.Reactive.Subjects;
using System.Reflection;
using Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;
using Dto.Revit.Core.Addin.Entrypoint.SignalRHubClients;
using Dto.Revit.Core.Addin.Infrastructure.Websocket;
using Dto.Revit.Core.Addin.Tests.Jobs;
using Newtonsoft.Json.Linq;
using Websocket.Client;

namespace Dto.Revit.Core.Addin.Tests.Hub;

// The platform's hub (stubs/DtoHub on a port of the test's own) sends RevitRequests to the add-in's hub client,
// which answers through the dispatcher, the mediator and the stand-in model.
public sealed class HubRouteTests : JobFixture
{
    [Fact]
    public async Task TheHubGetsTheViewsOfTheModelAndNothingForAnUnknownRoute()
    {
        var port = FreePort();
        // The hub is built in the tests' configuration: <root>/tests/<project>/bin/<configuration>/net48 -> <root>/stubs/DtoHub/bin/...
        var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        // Five Parent steps lead from net48 up to the repository root; the hub must be built
        // beforehand in the same configuration.
        var hubDll = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs", "DtoHub", "bin", bin.Parent.Name, "net10.0", "DtoHub.dll");
        // Both streams are redirected, which needs UseShellExecute off: requests are typed into
        // the hub's console and its output is read for answers.
        using var hub = Process.Start(new ProcessStartInfo("dotnet", $"\"{hubDll}\" --urls http://127.0.0.1:{port}")
        {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
        });
        DtoRevitHubClient client = null;
        try
        {
            // Connecting before the hub listens would be refused.
            await ReadUntil(hub, "Now listening on");
            client = new DtoRevitHubClient(Get<IControllerDispatcher>(), new Uri($"ws://127.0.0.1:{port}/api/hubs/revit"));
            await Within(client.WaitForConnection());
            // Waiting until the hub has seen the client keeps the first request from being sent to
            // nobody.
            await ReadUntil(hub, "Revit connected");

            // An unknown route is not answered: had it been, the hub would print that answer before the next one.
            await client.RevitRequest(new DtoRevitHubClient.RevitRequestViewModel { Endpoint = "revit/nothing", Payload = "{}" }, "console-0");
            hub.StandardInput.WriteLine("revit/views/all {\"requestId\":\"h1\",\"select\":[\"detailView\",\"draftingView\"]}");

            // Answers are printed under their console id; the first one being console-1 shows
            // console-0 got none.
            var answer = await ReadUntil(hub, "console-");
            Assert.StartsWith("console-1 ", answer);
            var views = JObject.Parse(answer.Substring("console-1 ".Length));
            Assert.Equal("h1", (string)views["requestId"]);
            Assert.Equal(new[] { ("Callout of Section 1", "detailView"), ("Parapet Diagram", "draftingView") },
                views["views"].Select(x => ((string)x["viewName"], (string)x["viewType"])));
        }
        finally
        {
            // Killed in finally so a failed assertion does not leave the hub running.
            hub.Kill();
            // The add-in keeps its websocket for Revit's lifetime; close it here (pinging), else it keeps the test host from exiting.
            if (client != null)
                ((DtoWebsocketClient)typeof(DtoRevitHubClient).GetField("dtoWebsocketClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client)).Dispose();
        }
    }

    /// <summary>
    /// Its method name matches the invocation target, which is called with each record's arguments.
    /// </summary>
    public sealed class Receiver : List<string>
    {
        public void RevitRequest(string endpoint) => Add(endpoint);
    }

    // The hub may send several records in one websocket message; the client may be disposed while it still tries to connect.
    [Fact]
    public void EachRecordOfAMessageIsInvokedAndAClientStillConnectingIsDisposed()
    {
        var receiver = new Receiver();
        // Nothing listens on this port, so the client is still trying to connect when it is
        // disposed.
        using var socket = DtoWebsocketClient.Create(new Uri($"ws://127.0.0.1:{FreePort()}/api/hubs/revit"));
        socket.On(receiver);
        var websocket = typeof(DtoWebsocketClient).GetField("websocketClient", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(socket);
        // Pushes a message into Websocket.Client's private receive subject, so no server is
        // needed; this depends on the library's field name.
        var received = (ISubject<ResponseMessage>)websocket.GetType().GetField("_messageReceivedSubject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(websocket);

        // Each record ends with the record separator; the type 6 ping record between the two
        // invocations must be skipped.
        received.OnNext(ResponseMessage.TextMessage("{\"type\":1,\"target\":\"RevitRequest\",\"arguments\":[\"revit/views/all\"]}\u001e" +
            "{\"type\":6}\u001e{\"type\":1,\"target\":\"RevitRequest\",\"arguments\":[\"revit/views/current\"]}\u001e"));

        Assert.Equal(["revit/views/all", "revit/views/current"], receiver);
    }

    private static Task<string> ReadUntil(Process hub, string start) => Within(Task.Run(() =>
    {
        while (true)
        {
            // A null line means the hub's output has closed, so the loop throws instead of
            // spinning.
            var line = hub.StandardOutput.ReadLine() ?? throw new InvalidOperationException("The hub has stopped.");
            if (line.TrimStart().StartsWith(start))
                return line.Trim();
        }
    }));

    private static async Task<T> Within<T>(Task<T> task)
    {
        await Within((Task)task);
        return await task;
    }

    private static async Task Within(Task task)
    {
        // On timeout the task is left running; only the wait is given up.
        if (await Task.WhenAny(task, Task.Delay(TimeSpan.FromSeconds(60))) != task)
            throw new TimeoutException();
        await task;
    }
}
