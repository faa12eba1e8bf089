/*
 * Lists the soffit modules, two inner and four outer, read by the reflective lookup through the
 * nested names Soffit, Inner and Outer.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class Soffit
        {
            public static class Inner
            {
                public static readonly SupportedAssemblyModule Insulated = new() { ModuleType = "Inner", ModuleName = "Insulated", ModuleKey = "IN" };

                /// <summary>
                /// The field is named NotInsulated, but its values are ModuleName "Structure" and
                /// key ST, the same as Canopy.Inner.Structure. Consumers see those values, not the
                /// field name.
                /// </summary>
                public static readonly SupportedAssemblyModule NotInsulated = new() { ModuleType = "Inner", ModuleName = "Structure", ModuleKey = "ST" };
            }
            public static class Outer
            {
                /// <summary>
                /// The four outer modules repeat the names and keys of ExteriorWall.Outer as
                /// separate instances.
                /// </summary>
                public static readonly SupportedAssemblyModule InsulatedWallPanel = new() { ModuleType = "Outer", ModuleName = "Insulated Wall Panel", ModuleKey = "IWP" };
                public static readonly SupportedAssemblyModule Veneer = new() { ModuleType = "Outer", ModuleName = "Veneer", ModuleKey = "VN" };
                public static readonly SupportedAssemblyModule FaceSealed = new() { ModuleType = "Outer", ModuleName = "Face Sealed (Non-Rainscreen)", ModuleKey = "NRS" };
                public static readonly SupportedAssemblyModule Rainscreen = new() { ModuleType = "Outer", ModuleName = "Rainscreen", ModuleKey = "RS" };
            }
        }
    }
}
