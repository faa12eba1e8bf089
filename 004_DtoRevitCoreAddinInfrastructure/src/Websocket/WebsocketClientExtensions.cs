using System;
using System.Threading.Tasks;
using Websocket.Client;

namespace Dto.Revit.Core.Addin.Infrastructure.Websocket
{
    public static class WebsocketClientExtensions
    {
        private static string EndOfMessage => "\u001e";  //ASCII record separator character
        public static Task DtoSend(this WebsocketClient websocketClient, string message)
        {
            return websocketClient.Send(message.ToSignalRMessage());
        }

        public static string ToSignalRMessage(this string data)
        {
            return data + EndOfMessage;
        }

        // A message can hold several records, each ended by the record separator.
        public static string[] FromSignalRMessage(this string data)
        {
            return data?.Split(new[] { EndOfMessage }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
