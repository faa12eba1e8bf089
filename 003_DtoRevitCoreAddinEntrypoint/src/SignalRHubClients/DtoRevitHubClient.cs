/*
 * WebSocket client that lets Revit answer requests relayed through a hub. Once the connection
 * completes it sends an announcement and hands this instance to the socket client's On. Each
 * RevitRequest is routed by endpoint through the controller dispatcher, and the result is sent
 * back tagged with the caller's connection id.
 */
using Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;
using Dto.Revit.Core.Addin.Infrastructure.Websocket;
using System;
using System.Threading.Tasks;
using static Dto.Revit.Core.Addin.Entrypoint.SignalRHubClients.DtoRevitHubClient;

namespace Dto.Revit.Core.Addin.Entrypoint.SignalRHubClients
{
  public sealed class DtoRevitHubClient
  {
    private readonly IControllerDispatcher controllerDispatcher;
    private readonly DtoWebsocketClient dtoWebsocketClient;

    public DtoRevitHubClient(IControllerDispatcher controllerDispatcher, Uri uri)
    {
      this.controllerDispatcher = controllerDispatcher;
      this.dtoWebsocketClient = DtoWebsocketClient.Create(uri);
    }

    /// <summary>
    /// Host, port, scheme and path are fixed here; only the token varies, and it travels in the
    /// query string as access_token.
    /// </summary>
    public static DtoRevitHubClient Create(IControllerDispatcher controllerDispatcher, string jwtToken)
    {
      var revitPath = "api/hubs/revit";
      var uriBuilder = new UriBuilder
      {
        Scheme = "ws",
        Host = "localhost",
        Port = 5084,
        Path = revitPath,
        Query = $"access_token={jwtToken}",
      };

      return new DtoRevitHubClient(controllerDispatcher, uriBuilder.Uri);
    }
    /// <summary>
    /// Order matters: the announcement is sent only after Connecting completes, and this instance
    /// is handed to On only after that send.
    /// </summary>
    public async Task WaitForConnection()
    {
      await this.dtoWebsocketClient.Connecting;
      await this.dtoWebsocketClient.SendMessage("IamRevit");
      this.dtoWebsocketClient.On(this);
    }

    public async Task RevitRequest(RevitRequestViewModel viewModel, string connectionId)
    {
      var result = await this.controllerDispatcher.Dispatch(new DispatchParameters { Route = viewModel.Endpoint, Payload = viewModel.Payload });
      // Unknown routes get no reply at all, so the requesting connection receives nothing for
      // them.
      if (result is RouteNotFound)
        return;

      // The connection id is sent along so the reply can be tied to the requester.
      await this.dtoWebsocketClient.SendMessage("SendRevitResponse", result, connectionId);
    }

    public class RevitRequestViewModel
    {
      public string Endpoint { get; set; }
      public string Payload { get; set; }

    }

  }

}
