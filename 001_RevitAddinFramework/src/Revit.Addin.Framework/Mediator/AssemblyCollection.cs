/*
 * A plain list of assemblies that the mediator scans for handler types.
 */
using System.Reflection;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Addin.Framework.Mediator;

public sealed class AssemblyCollection : List<Assembly>, IAssemblyCollection
{
}
