/*
 * Resolves services by type from a registration map and passes itself to each factory, so a
 * factory can resolve its own dependencies. Singletons are built on the first request and cached
 * per service type, while transients run the factory on every call. CreateImplementation builds a
 * type by reflection through its constructor with the most parameters and resolves each parameter
 * through GetService.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Addin.Framework.InversionOfControlContainer;

internal sealed class DtoServiceProvider(IReadOnlyDictionary<Type, ServiceRegistration> registrations) : IDtoServiceProvider
{
    private readonly Dictionary<Type, object> singletons = new();

    public TService GetService<TService>() => (TService)GetService(typeof(TService));

    public object GetService(Type summoningType)
    {
        if (summoningType == typeof(IDtoServiceProvider))
        {
            return this;
        }

        if (!registrations.TryGetValue(summoningType, out ServiceRegistration registration))
        {
            throw new InvalidOperationException($"Service {summoningType.FullName} is not registered.");
        }

        if (!registration.Singleton)
        {
            return registration.Factory(this);
        }

        // The factory runs while the lock is held. The lock is reentrant, so a singleton factory
        // that resolves another singleton on the same thread does not block itself.
        lock (singletons)
        {
            if (!singletons.TryGetValue(summoningType, out object instance))
            {
                instance = registration.Factory(this);
                singletons[summoningType] = instance;
            }

            return instance;
        }
    }

    public TImplementation GetService<TService, TImplementation>() where TImplementation : TService =>
        (TImplementation)CreateImplementation(typeof(TImplementation));

    public object CreateImplementation(Type implementationType)
    {
        // With public constructors () and (A, B), the two-parameter one is used; a type without a
        // public constructor makes First throw.
        var constructor = implementationType.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
        return constructor.Invoke(constructor.GetParameters().Select(p => GetService(p.ParameterType)).ToArray());
    }
}
