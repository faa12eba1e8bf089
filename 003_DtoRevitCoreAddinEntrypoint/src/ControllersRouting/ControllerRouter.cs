/*
 * Builds a table from full route strings to methods once, in the static constructor. It scans this
 * assembly for classes marked RevitRoute and collects their public instance methods also marked
 * RevitRoute. Each key joins the class route and the method route with a single slash. A duplicate
 * route throws during static construction, which surfaces as a TypeInitializationException on
 * first use of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dto.Revit.Core.Addin.Entrypoint.ControllersRouting;

internal static class ControllerRouter
{
    public static readonly Dictionary<string, MethodInfo> RouteMappings;

    static ControllerRouter()
    {
        RouteMappings = new Dictionary<string, MethodInfo>();
        InitializeRouteMappings();
    }

    private static void InitializeRouteMappings()
    {
        Type[] types;
        try
        {
            types = Assembly.GetExecutingAssembly().GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            // Mono does not load the WPF window's type
            types = exception.Types;
        }
        // Types that failed to load arrive as null entries in exception.Types, which the
        // null-conditional check skips.
        foreach (var controllerType in types.Where(type => type?.GetCustomAttribute<RevitRoute>() != null))
        {
            var controllerRoute = GetRoute(controllerType);
            // Only public instance methods count, so a RevitRoute on a static or non-public method
            // is ignored.
            var methods = controllerType.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(method => method.GetCustomAttribute<RevitRoute>() != null);

            foreach (var method in methods)
            {
                var methodRoute = GetRoute(method);
                var route = CombineRoutes(controllerRoute, methodRoute);
                RouteRegistrationGuard(route);
                RouteMappings[route] = method;
            }
        }
    }
    private static void RouteRegistrationGuard(string route)
    {
        if (RouteMappings.ContainsKey(route)) throw new ArgumentException("Route is already registered!");
    }

    private static string GetRoute(MemberInfo member)
    {
        return member.GetCustomAttribute<RevitRoute>()?.Route ?? string.Empty;
    }

    private static string CombineRoutes(string route1, string route2)
    {
        // Example: "revit/views/" and "/all" trim to "revit/views" and "all", giving
        // "revit/views/all"; an empty side returns the other side unchanged.
        if (string.IsNullOrEmpty(route1)) return route2;
        if (string.IsNullOrEmpty(route2)) return route1;

        route1 = route1.TrimEnd('/');
        route2 = route2.TrimStart('/');

        return route1 + '/' + route2;
    }

    public static MethodInfo GetMethodForRoute(string route)
    {
        // Returns null when the route has no mapping.
        return RouteMappings.TryGetValue(route, out var method) ? method : null;
    }
}
