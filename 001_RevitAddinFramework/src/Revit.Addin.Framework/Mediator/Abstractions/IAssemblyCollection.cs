/*
 * Declares an enumerable assembly collection, filled singly or in batches.
 */
using System.Reflection;

namespace Dto.Revit.Addin.Framework.Mediator.Abstractions;

public interface IAssemblyCollection : IEnumerable<Assembly>
{
    void Add(Assembly assembly);
    void AddRange(IEnumerable<Assembly> assembly);
}
