/*
 * Keeps a SignalR-style JSON protocol connection over a raw websocket. Construction starts a
 * background loop that retries every ten seconds until the socket runs, then sends the handshake
 * and starts pinging every ten seconds. Incoming text is split into records, and invocation
 * records are dispatched by reflection to a public instance method of the hub client, matched by
 * target name. SendMessage builds invocation records in the other direction. The socket,
 * subscriptions and loop tasks are all collected in one list, which Dispose works through in one
 * pass.
 */
using Websocket.Client;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.WebSockets;
using System.Reflection;
using Dto.Shared.Extensions;
using Newtonsoft.Json;

namespace Dto.Revit.Core.Addin.Infrastructure.Websocket
{
    public sealed class DtoWebsocketClient : IDisposable
    {
        private readonly WebsocketClient websocketClient;
        /// <summary>
        /// Dispose and the connect loop lock this list while touching it.
        /// </summary>
        private readonly List<IDisposable> disposables;

        /// <summary>
        /// Set once the handshake has been sent; clearing it stops the ping loop after its current
        /// delay and makes the connect loop exit on its next pass.
        /// </summary>
        public bool Running { get; set; }
        public Task Pinging { get; set; }
        public Task Connecting { get; set; }
        private readonly TimeSpan pingFrequency = TimeSpan.FromSeconds(10);
        private readonly TimeSpan reconnectFrequency = TimeSpan.FromSeconds(10);

        public DtoWebsocketClient(WebsocketClient websocketClient, List<IDisposable> disposables)
        {
            this.websocketClient = websocketClient;
            this.disposables = disposables;

            // Connecting starts at once and the constructor does not wait for it, so Running may
            // still be false when the caller first uses the client.
            Connecting = ConnectToDto();

            disposables.Add(this.websocketClient);
            disposables.Add(Connecting);
        }

        public static DtoWebsocketClient Create(Uri uri)
        {
            // The socket is named after the URI path; a URI whose path is /hub gives the name
            // /hub.
            return new DtoWebsocketClient(new WebsocketClient(uri) { Name = uri.AbsolutePath }, new List<IDisposable>());
        }

        public void On<T>(T hubClient)
        {
            // Each call adds another subscription, so registering twice dispatches every message
            // twice.
            var sub = websocketClient.MessageReceived.Subscribe(websocketResponse =>
            {
                if (string.IsNullOrWhiteSpace(websocketResponse.Text))
                {
                    return;
                }

                foreach (var jsonMessage in websocketResponse.Text.FromSignalRMessage())
                {
                    // Each record is parsed first only for its type; pings, completions and other
                    // non-invocation records are skipped.
                    var messageResponse = jsonMessage.ToObject<MessageResponse>();
                    if (messageResponse.Type != HubProtocolConstants.InvocationMessageType)
                    {
                        continue;
                    }

                    HandleInvocationMessage(hubClient, jsonMessage);
                }
            });

            disposables.Add(sub);
        }

        private static void HandleInvocationMessage<T>(T hubClient, string jsonMessage)
        {
            var invocationMessage = jsonMessage.ToObject<InvocationMessage>();
            // The target must exactly match the name of a public instance method; when none
            // matches, the message is dropped.
            var eventMethod = hubClient.GetType().GetMethod(invocationMessage.Target, BindingFlags.Public | BindingFlags.Instance);
            if (eventMethod is null)
            {
                return;
            }

            var parameterInfos = eventMethod.GetParameters();
            var arguments = parameterInfos.ConvertArguments(invocationMessage.Arguments);
            // An exception thrown by the hub method surfaces from Invoke wrapped in a
            // TargetInvocationException.
            eventMethod.Invoke(hubClient, arguments);
        }

        private bool StartedAndRunning()
        {
            return websocketClient.IsStarted && websocketClient.IsRunning;
        }

        private async Task ConnectToDto()
        {
            while (true)
            {
                try
                {
                    // Checked at the top of each pass, so the loop ends once the client is already
                    // running.
                    if (Running)
                    {
                        break;
                    }

                    await websocketClient.Start();

                    // If the socket is not both started and running after Start, the loop waits
                    // reconnectFrequency and tries again.
                    if (StartedAndRunning())
                    {
                        await Handshake();
                        Running = true;
                        Pinging = StartPinging();

                        lock (disposables)
                        {
                            disposables.Add(Pinging);
                        }

                        break;
                    }
                }
                catch (Exception e)
                {
                    // Failures from starting or from the handshake are only written to the
                    // console; the loop retries after the delay.
                    Console.WriteLine(e.Message);
                }

                // Example: with a server unreachable for 25 seconds, attempts run at about 0, 10,
                // 20 and 30 seconds, and the fourth connects.
                await Task.Delay(reconnectFrequency);
            }
        }

        public async Task StartPinging()
        {
            // The first ping goes out ten seconds after the handshake; Running is checked only
            // between pings, so stopping can take up to one interval.
            while (Running)
            {
                await Task.Delay(pingFrequency);
                var pingMessage = new PingMessage().ToJson();
                await websocketClient.DtoSend(pingMessage);
            }
        }

        public async Task Handshake()
        {
            // The handshake carries protocol json and version 1 and is sent before Running is set
            // or pinging starts.
            var handshakeMessage = new Handshake().ToJson();
            await websocketClient.DtoSend(handshakeMessage);
        }

        public async Task SendMessage(string targetInvocation, params object[] arguments)
        {
            var invocationMessage = new InvocationMessage
            {
                Target = targetInvocation,
                Arguments = arguments,
            };

            var invocationMessageJson = invocationMessage.ToJson();

            // Nothing here waits for Connecting, so a message can be sent before the connection is
            // running.
            await websocketClient.DtoSend(invocationMessageJson);
        }

        public void Dispose()
        {
            // Clearing Running first lets the ping and connect loops end on their next check.
            Running = false;
            lock (disposables)
            {
                // The connect and ping loops may still be running: a task can be disposed only once it has finished.
                foreach (var item in disposables)
                    if (item is not Task { IsCompleted: false })
                        item.Dispose();
            }
        }
    }

    /// <summary>
    /// Payload of the opening handshake record.
    /// </summary>
    internal sealed class Handshake
    {
        public string Protocol => "json";

        public int Version => 1;
    }

    /// <summary>
    /// Message type codes of the hub protocol; this file uses only the invocation and ping codes.
    /// </summary>
    internal sealed class HubProtocolConstants
    {
        public const int InvocationMessageType = 1;
        public const int StreamItemMessageType = 2;
        public const int CompletionMessageType = 3;
        public const int StreamInvocationMessageType = 4;
        public const int CancelInvocationMessageType = 5;
        public const int PingMessageType = 6;
        public const int CloseMessageType = 7;
    }

    internal sealed class InvocationMessage
    {
        public int Type => HubProtocolConstants.InvocationMessageType;
        public string Target { get; set; }
        public object[] Arguments { get; set; }
    }

    /// <summary>
    /// Used only to read a record's type before deciding how to parse the rest of it.
    /// </summary>
    internal sealed class MessageResponse
    {
        public int Type { get; set; }
    }

    internal sealed class PingMessage
    {
        public int Type => HubProtocolConstants.PingMessageType;
    }
}
