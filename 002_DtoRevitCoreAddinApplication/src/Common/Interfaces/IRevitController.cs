/*
 * Gives a controller name paired with the name of its event bus.
 */
namespace Dto.Revit.Core.Addin.Application.Common.Interfaces;

public interface IRevitController
{
    string ControllerName { get; }
    string EventBusName { get; }
}
