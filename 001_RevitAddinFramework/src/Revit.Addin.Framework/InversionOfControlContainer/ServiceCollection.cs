/*
 * Collects registrations keyed by service type and turns them into a provider; each registration
 * is a singleton flag and a factory from provider to object. Every overload ends in the private
 * Add. Type-only overloads wrap the implementation type in a factory that calls
 * CreateImplementation, instance overloads capture the object, and factory overloads pass their
 * delegate on. Registering a service type again replaces its earlier entry. BuildContainer copies
 * the map, so later registrations do not reach a provider that is already built.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Addin.Framework.InversionOfControlContainer;

public sealed class ServiceCollection : IServiceCollection
{
    private readonly Dictionary<Type, ServiceRegistration> registrations = new();

    public void RegisterSingleton<TService>() => Add<TService>(true, typeof(TService));

    public void RegisterSingleton<TService>(TService implementation) => Add<TService>(true, _ => implementation);

    public void RegisterSingleton<TService>(Func<IDtoServiceProvider, TService> implementationFactory) =>
        Add<TService>(true, provider => implementationFactory(provider));

    public void RegisterSingleton<TService, TImplementation>()
        where TImplementation : TService => Add<TService>(true, typeof(TImplementation));

    public void RegisterSingleton<TService, TImplementation>(TService implementation)
        where TImplementation : TService => Add<TService>(true, _ => implementation);

    public void RegisterSingleton<TService, TImplementation>(Func<IDtoServiceProvider, TService> implementationFactory)
        where TImplementation : TService => Add<TService>(true, provider => implementationFactory(provider));

    public void RegisterTransient<TService>() => Add<TService>(false, typeof(TService));

    public void RegisterTransient<TService, TImplementation>()
        where TImplementation : TService => Add<TService>(false, typeof(TImplementation));

    /// <summary>
    /// The factory ignores the provider and returns the captured object, so this transient
    /// registration yields the same instance on every resolve.
    /// </summary>
    public void RegisterTransient<TService>(TService implementation) => Add<TService>(false, _ => implementation);

    public void RegisterTransient<TService, TImplementation>(Func<IDtoServiceProvider, TService> implementationFactory)
        where TService : class
        where TImplementation : TService => Add<TService>(false, implementationFactory);

    public IDtoServiceProvider BuildContainer() => new DtoServiceProvider(new Dictionary<Type, ServiceRegistration>(registrations));

    private void Add<TService>(bool singleton, Type implementationType) =>
        Add<TService>(singleton, provider => provider.CreateImplementation(implementationType));

    private void Add<TService>(bool singleton, Func<IDtoServiceProvider, object> factory) =>
        registrations[typeof(TService)] = new ServiceRegistration(singleton, factory);
}

/// <summary>
/// Singleton tells the provider whether to cache the first object that Factory returns.
/// </summary>
internal sealed record ServiceRegistration(bool Singleton, Func<IDtoServiceProvider, object> Factory);
