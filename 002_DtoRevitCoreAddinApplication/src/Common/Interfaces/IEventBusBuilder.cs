/*
 * Creates and returns an event bus registered under the given name.
 */
namespace Dto.Revit.Core.Addin.Application.Common.Interfaces;

public interface IEventBusBuilder
{
    IEventBus RegisterEventBus(string newEventBusName);
}
