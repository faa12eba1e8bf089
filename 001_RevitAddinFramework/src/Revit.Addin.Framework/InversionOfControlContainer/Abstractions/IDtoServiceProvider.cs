using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions
{
    /// <summary>
    /// Acts as the Container that services are summoned from.
    /// </summary>
    public interface IDtoServiceProvider
    {
        TService GetService<TService>();

        /// <summary>
        /// Non-generic form for callers that know the service type only at run time.
        /// </summary>
        object GetService(Type summoningType);

        /// <summary>
        /// The constraint means TImplementation must derive from or implement TService.
        /// </summary>
        TImplementation GetService<TService, TImplementation>() where TImplementation : TService;

        object CreateImplementation(Type implementationType);
    }
}
