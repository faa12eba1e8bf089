/*
 * Pins the lifetimes and construction rules of the framework's container. Services are registered
 * on a ServiceCollection, and each BuildContainer call makes an independent provider, so a
 * singleton is shared within one provider but not across providers built from the same collection.
 * Consumer takes both a registered service and IDtoServiceProvider, showing that the provider
 * passes itself into constructors.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;

namespace Dto.Revit.Core.Addin.Tests.Framework;

public sealed class ContainerTests
{
    public interface IClock { }

    public sealed class Clock : IClock { }

    public sealed class Consumer(IClock clock, IDtoServiceProvider provider)
    {
        public IClock Clock { get; } = clock;
        public IDtoServiceProvider Provider { get; } = provider;
    }

    [Fact]
    public void Singletons_are_made_once_per_container_transients_each_time()
    {
        var services = new ServiceCollection();
        services.RegisterSingleton<IClock, Clock>();
        services.RegisterTransient<Consumer>();
        IDtoServiceProvider first = services.BuildContainer();
        IDtoServiceProvider second = services.BuildContainer();

        Assert.Same(first.GetService<IClock>(), first.GetService<IClock>());
        // Both providers come from one collection, yet each made its own Clock.
        Assert.NotSame(first.GetService<IClock>(), second.GetService<IClock>());
        Assert.NotSame(first.GetService<Consumer>(), first.GetService<Consumer>());
    }

    [Fact]
    public void Instances_and_factories_are_served_by_their_lifetime()
    {
        var clock = new Clock();
        int made = 0;
        var services = new ServiceCollection();
        services.RegisterSingleton<IClock>(clock);
        // The singleton factory receives the provider, and its result is cached, so the Consumer
        // and the Clock inside it are the same instances on every resolve.
        services.RegisterSingleton<Consumer>(provider => new Consumer(provider.GetService<IClock>(), provider));
        // The factory counts its calls, so two resolves of a transient must make two instances.
        services.RegisterTransient<Clock, Clock>(_ => { made++; return new Clock(); });
        IDtoServiceProvider provider = services.BuildContainer();

        Assert.Same(clock, provider.GetService<IClock>());
        Assert.Same(provider.GetService<Consumer>(), provider.GetService<Consumer>());
        Assert.Same(clock, provider.GetService<Consumer>().Clock);
        provider.GetService<Clock>();
        provider.GetService<Clock>();
        Assert.Equal(2, made);
    }

    [Fact]
    public void Constructors_get_their_services_and_the_provider_itself()
    {
        var services = new ServiceCollection();
        services.RegisterSingleton<IClock, Clock>();
        IDtoServiceProvider provider = services.BuildContainer();

        // CreateImplementation builds a type that was never registered, filling its constructor
        // from the provider.
        var consumer = (Consumer)provider.CreateImplementation(typeof(Consumer));

        Assert.Same(provider.GetService<IClock>(), consumer.Clock);
        Assert.Same(provider, consumer.Provider);
        Assert.Same(provider, provider.GetService<IDtoServiceProvider>());
        Assert.Same(provider.GetService<IClock>(), provider.GetService<Consumer, Consumer>().Clock);
        // Consumer is unregistered, so plain GetService throws InvalidOperationException rather
        // than returning null, while the two-type overload above builds it.
        Assert.Throws<InvalidOperationException>(() => provider.GetService<Consumer>());
    }
}
