/*
 * ControllerDispatcher returns this instead of a result when no route matches.
 */
namespace Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

internal sealed class RouteNotFound
{
    public string Route { get; set; }
}
