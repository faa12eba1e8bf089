/*
 * Looks up a route in ControllerRouter's table and resolves the method's controller from the
 * service provider. It invokes the method with the payload as its argument and returns the awaited
 * task's result.
 */
using System.Threading.Tasks;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

internal sealed class ControllerDispatcher : IControllerDispatcher
{
    private readonly IDtoServiceProvider serviceProvider;

    public ControllerDispatcher(IDtoServiceProvider serviceProvider)
    {
        this.serviceProvider = serviceProvider;
    }

    public async Task<object> Dispatch(DispatchParameters parameters)
    {
        // An unknown route yields a RouteNotFound object instead of an exception, so callers must
        // check the returned type.
        if (!ControllerRouter.RouteMappings.TryGetValue(parameters.Route, out var method))
            return new RouteNotFound { Route = parameters.Route };

        var parameterObject = parameters.Payload.ToDynamicObject();
        // The payload becomes one dynamic object passed as the single argument.
        var arguments = method.GetParameters().ConvertArguments(new object[] { parameterObject });

        // The controller type must be registered in the container, and the method must return a
        // Task or the cast throws.
        var response = (Task)method.Invoke(serviceProvider.GetService(method.DeclaringType), arguments);
        await response;

        return response.GetResultFromTask();
    }
}
