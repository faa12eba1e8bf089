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
            var assemblyNameNoSpaces = assemblyName.Replace(" ", "");
            var innerModules = GetAllModulesOfAssemblyAndType(assemblyNameNoSpaces, ModuleType.Inner.Value);
            var outerModules = GetAllModulesOfAssemblyAndType(assemblyNameNoSpaces, ModuleType.Outer.Value);

            return innerModules.Union(outerModules).ToArray();
        }


        public static SupportedAssemblyModule[] GetAllModulesOfAssemblyAndType(string assemblyName, string typeName)
        {
            var current = typeof(SupportedAssemblyModules);

            var assemblyField = current.GetNestedType(assemblyName);
            var assemblyTypeField = assemblyField?.GetNestedType(typeName);

            if (assemblyTypeField == null)
            {
                return Array.Empty<SupportedAssemblyModule>();
            }

            return assemblyTypeField.GetFields()
                .Where(x => x.FieldType == typeof(SupportedAssemblyModule))
                .Select(x => x.GetValue(null) as SupportedAssemblyModule)
                .ToArray();
        }
    }
}
