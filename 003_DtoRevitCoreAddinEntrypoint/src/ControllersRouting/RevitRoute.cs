/*
 * Gives a class a route prefix and a method a route segment; ControllerRouter joins them into
 * keys.
 */
using System;

namespace Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
internal sealed class RevitRoute : Attribute
{
    public string Route { get; }

    public RevitRoute(string route)
    {
        Route = route;
    }
}
