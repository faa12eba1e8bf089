/*
 * Resolves the modules of an assembly by reflection over the nested static classes of
 * SupportedAssemblyModules. The one-argument overload strips spaces from the name and collects the
 * Inner and Outer lists through the two-argument overload. It unions the two lists, inner first,
 * dropping any item equal to an earlier one.
 */
#region Usings

using System;
using System.Linq;
using Dto.Revit.Core.Addin.Domain.SmartClassification;

#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static SupportedAssemblyModule[] GetAllModulesOfAssemblyAndType(string assemblyName)
        {
            // Only spaces are removed and GetNestedType matches case-sensitively, so "Flat Roof"
            // finds FlatRoof but "flat roof" finds nothing. A null name throws here.
            var assemblyNameNoSpaces = assemblyName.Replace(" ", "");
            var innerModules = GetAllModulesOfAssemblyAndType(assemblyNameNoSpaces, ModuleType.Inner.Value);
            var outerModules = GetAllModulesOfAssemblyAndType(assemblyNameNoSpaces, ModuleType.Outer.Value);

            return innerModules.Union(outerModules).ToArray();
        }


        public static SupportedAssemblyModule[] GetAllModulesOfAssemblyAndType(string assemblyName, string typeName)
        {
            var current = typeof(SupportedAssemblyModules);

            var assemblyClass = current.GetNestedType(assemblyName);
            var moduleTypeClass = assemblyClass?.GetNestedType(typeName);

            // An unknown assembly or type name leaves this null and gives an empty array.
            if (moduleTypeClass == null)
            {
                return Array.Empty<SupportedAssemblyModule>();
            }

            // The fields are static, so GetValue(null) reads them. Their order follows GetFields,
            // which does not promise declaration order.
            return moduleTypeClass.GetFields()
                .Where(x => x.FieldType == typeof(SupportedAssemblyModule))
                .Select(x => x.GetValue(null) as SupportedAssemblyModule)
                .ToArray();
        }
    }
}
