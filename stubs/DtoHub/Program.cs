// Stand-in for the D.TO platform's SignalR hub: the add-in says IamRevit, each "<endpoint> <json payload>" line of standard input goes to it as RevitRequest, each SendRevitResponse is printed.
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;

var builder = WebApplication.CreateBuilder(args);
if (builder.Configuration["urls"] is null)
    builder.WebHost.UseUrls("http://localhost:5084");
builder.Services.AddSignalR();
var app = builder.Build();
app.MapHub<RevitHub>("/api/hubs/revit");
await app.StartAsync();

var hub = app.Services.GetRequiredService<IHubContext<RevitHub>>();
var requests = 0;
while (Console.ReadLine() is { } line)
{
    var parts = line.Trim().Split(' ', 2);
    if (parts[0].Length == 0)
        continue;
    if (RevitHub.Revit is null)
    {
        Console.WriteLine("No Revit has said IamRevit yet.");
        continue;
    }
    var viewModel = new { Endpoint = parts[0], Payload = parts.Length > 1 ? parts[1] : "{}" };
    await hub.Clients.Client(RevitHub.Revit).SendAsync("RevitRequest", viewModel, $"console-{++requests}");
}
await app.WaitForShutdownAsync();

internal sealed class RevitHub : Hub
{
    public static string? Revit { get; private set; }

    public void IamRevit()
    {
        Revit = Context.ConnectionId;
        Console.WriteLine($"Revit connected: {Revit}");
    }

    public void SendRevitResponse(JsonElement result, string connectionId) => Console.WriteLine($"{connectionId} {result.GetRawText()}");
}
