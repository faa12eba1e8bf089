/*
 * Sends events from Revit to the embedded browser by building JavaScript and running it through
 * the browser proxy. RegisterEventBus fixes the bus name once by declaring a constant bound to the
 * same-named window property. Emit then calls that bus's emit with the event name and the message
 * serialised to JSON.
 */
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Domain.Interfaces;
using Dto.Shared.Extensions;
using System.Collections.Generic;

namespace Dto.Revit.Core.Addin.Infrastructure.Services
{
    public sealed class RevitToBrowserMessageBuilder : IEventBus, IEventBusBuilder
    {
        private readonly IChromiumWebBrowserProxy proxy;
        private string eventBusName;

        public RevitToBrowserMessageBuilder(IChromiumWebBrowserProxy proxy)
        {
            this.proxy = proxy;
            Reset();
        }

        private void Reset()
        {
            eventBusName = "";
        }

        public IEventBus RegisterEventBus(string newEventBusName)
        {
            // Only the first non-empty name takes effect; later calls return this builder
            // unchanged.
            if (!string.IsNullOrEmpty(eventBusName))
            {
                return this;
            }

            eventBusName = newEventBusName;
            proxy.ExecuteRevitBusAsync($"const {eventBusName} = window.{eventBusName};");
            return this;
        }

        public IEventBus Emit<TContract>(IRevitToBrowser eventName, TContract message) where TContract : class
        {
            // A null message is dropped without any script being run.
            if (EqualityComparer<TContract>.Default.Equals(message, default))
            {
                return this;
            }

            // Example: bus name bus, event E and a message with Id 1 produce a script calling
            // bus.emit('E', ...) with the JSON of the message as the second argument.
            proxy.ExecuteRevitBusAsync($"{eventBusName}.emit('{eventName}', {message.ToJson()});");
            return this;
        }
    }
}
