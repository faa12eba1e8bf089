namespace Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions
{
    /// <summary>
    /// Implements a collection of services registered. When service provider is created, Behaviors is cached and
    /// are summoned when requested.
    /// </summary>
    public interface IServiceCollection
    {
        /// <summary>
        /// Registers a singleton service with the concrete type. Summons the same instance of concrete type everytime it requested.
        /// Service and Implementation are the same type.
        /// </summary>
        /// <typeparam name="TService">Service and Implementation type.</typeparam>
        void RegisterSingleton<TService>();

        /// <summary>
        /// Registers a singleton service with a concrete instance.
        /// </summary>
        void RegisterSingleton<TService>(TService implementation);

        /// <summary>
        /// Registers a singleton service using a factory delegate.
        /// </summary>
        void RegisterSingleton<TService>(Func<IDtoServiceProvider, TService> implementationFactory);



        /// <summary>
        /// Registers a singleton service. <see cref="RegisterSingleton{TService}()"/>
        /// </summary>
        /// <typeparam name="TService">Service type</typeparam>
        /// <typeparam name="TImplementation">Implementation type</typeparam>
        void RegisterSingleton<TService, TImplementation>()
            where TImplementation : TService;

        /// <summary>
        /// The instance is typed as TService, so TImplementation is not checked against the
        /// instance's run-time type here.
        /// </summary>
        void RegisterSingleton<TService, TImplementation>(TService implementation)
            where TImplementation : TService;

        /// <summary>
        /// The factory returns TService, not TImplementation, so the constraint does not limit what
        /// the factory may build.
        /// </summary>
        void RegisterSingleton<TService, TImplementation>(Func<IDtoServiceProvider, TService> implementationFactory)
            where TImplementation : TService;

        void RegisterTransient<TService>();
        void RegisterTransient<TService, TImplementation>()
            where TImplementation : TService;

        void RegisterTransient<TService>(TService implementation);

        /// <summary>
        /// Only this overload constrains TService to a reference type, so value-type services
        /// cannot be registered through it.
        /// </summary>
        void RegisterTransient<TService, TImplementation>(
            Func<IDtoServiceProvider, TService> implementationFactory)
            where TService : class
            where TImplementation : TService;


        IDtoServiceProvider BuildContainer();
    }
}
