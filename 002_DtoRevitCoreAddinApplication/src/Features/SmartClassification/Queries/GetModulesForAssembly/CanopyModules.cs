/*
 * Lists the Canopy modules, one inner and three outer, as static fields. SupportedAssemblyModules
 * finds them by reflection through the nested class names Canopy, Inner and Outer. Renaming those
 * classes or changing the field type therefore drops these modules from lookups by assembly name.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class Canopy
        {
            public static class Inner
            {
                public static readonly SupportedAssemblyModule Structure = new() { ModuleType = "Inner", ModuleName = "Structure", ModuleKey = "ST" };
            }
            public static class Outer
            {
                public static readonly SupportedAssemblyModule Glazed = new() { ModuleType = "Outer", ModuleName = "Glazed", ModuleKey = "GL" };
                public static readonly SupportedAssemblyModule OpaqueNonRainscreenSoffit = new() { ModuleType = "Outer", ModuleName = "Opaque Non Rainscreen Soffit", ModuleKey = "ONR" };
                public static readonly SupportedAssemblyModule OpaqueRainscreenSoffit = new() { ModuleType = "Outer", ModuleName = "Opaque Rainscreen Soffit", ModuleKey = "OR" };
            }
        }
    }
}
