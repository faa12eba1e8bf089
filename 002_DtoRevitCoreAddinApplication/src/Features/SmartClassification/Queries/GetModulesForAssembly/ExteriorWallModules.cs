/*
 * Lists the exterior wall modules, four inner and four outer, as static SupportedAssemblyModule
 * fields. The reflective lookup reaches this class when "Exterior Wall" loses its space and
 * becomes "ExteriorWall". It then reads the Inner and Outer nested classes, so the class names
 * here are part of that lookup.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class ExteriorWall
        {
            public static class Inner
            {
                public static readonly SupportedAssemblyModule WoodFraming = new() { ModuleType = "Inner", ModuleName = "Wood Framing", ModuleKey = "WD" };

                public static readonly SupportedAssemblyModule MetalFraming = new() { ModuleType = "Inner", ModuleName = "Metal Framing", ModuleKey = "MT" };

                public static readonly SupportedAssemblyModule MasonryWall = new() { ModuleType = "Inner", ModuleName = "Masonry Wall", ModuleKey = "MU" };

                /// <summary>
                /// Its key CIP is also used by Foundation.Inner.Concrete, so a key alone does not
                /// say which assembly a module belongs to.
                /// </summary>
                public static readonly SupportedAssemblyModule Concrete = new() { ModuleType = "Inner", ModuleName = "Concrete (Cast-in-Place/Precast)", ModuleKey = "CIP" };
            }
            public static class Outer
            {
                /// <summary>
                /// These four outer modules carry the same names and keys as the four in
                /// Soffit.Outer, but they are separate instances.
                /// </summary>
                public static readonly SupportedAssemblyModule InsulatedWallPanel = new() { ModuleType = "Outer", ModuleName = "Insulated Wall Panel", ModuleKey = "IWP" };
                public static readonly SupportedAssemblyModule Veneer = new() { ModuleType = "Outer", ModuleName = "Veneer", ModuleKey = "VN" };
                public static readonly SupportedAssemblyModule FaceSealed = new() { ModuleType = "Outer", ModuleName = "Face Sealed (Non-Rainscreen)", ModuleKey = "NRS" };
                public static readonly SupportedAssemblyModule Rainscreen = new() { ModuleType = "Outer", ModuleName = "Rainscreen", ModuleKey = "RS" };
            }
        }
    }
}
