/*
 * Holds the route key and raw payload string passed to ControllerDispatcher.Dispatch.
 */
namespace Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

public sealed class DispatchParameters
{
    public string Route { get; set; }
    public string Payload { get; set; }
}
