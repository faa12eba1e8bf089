/*
 * Emit returns the bus itself, so several typed messages can be chained to browser events.
 */
using Dto.Revit.Core.Addin.Domain.Interfaces;

namespace Dto.Revit.Core.Addin.Application.Common.Interfaces;

public interface IEventBus
{
    IEventBus Emit<TContract>(
        IRevitToBrowser eventName,
        TContract message) where TContract : class;
}
