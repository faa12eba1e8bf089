/*
 * Lists the opening modules, six inner and six outer, as static fields found by reflection under
 * the nested names Opening, Inner and Outer. A lookup for "Opening" therefore returns up to twelve
 * modules, inner ones first.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class Opening
        {
            public static class Inner
            {
                /// <summary>
                /// Fixed and Operable are built with no properties set. They are still
                /// SupportedAssemblyModule fields, so the reflective lookup returns them along with
                /// the door modules. Union may merge them if SupportedAssemblyModule equality
                /// treats them as equal.
                /// </summary>
                public static readonly SupportedAssemblyModule Fixed = new();
                public static readonly SupportedAssemblyModule Operable = new();

                public static readonly SupportedAssemblyModule SlidingDoor = new() { ModuleType = "Inner", ModuleName = "Sliding Door", ModuleKey = "SLD" };

                public static readonly SupportedAssemblyModule FoldingDoor = new() { ModuleType = "Inner", ModuleName = "Folding Door", ModuleKey = "FLD" };

                public static readonly SupportedAssemblyModule OverheadDoor = new() { ModuleType = "Inner", ModuleName = "Overhead Coiling Door", ModuleKey = "OCD" };

                public static readonly SupportedAssemblyModule SwingDoor = new() { ModuleType = "Inner", ModuleName = "Swing Door", ModuleKey = "SWG" };
            }

            public static class Outer
            {
                public static readonly SupportedAssemblyModule Window = new() { ModuleType = "Outer", ModuleName = "Window", ModuleKey = "WN" };

                public static readonly SupportedAssemblyModule Louver = new() { ModuleType = "Outer", ModuleName = "Louver", ModuleKey = "LV" };

                /// <summary>
                /// The outer Door, keyed DR, is a separate module from the inner door kinds such as
                /// SwingDoor.
                /// </summary>
                public static readonly SupportedAssemblyModule Door = new() { ModuleType = "Outer", ModuleName = "Door", ModuleKey = "DR" };

                public static readonly SupportedAssemblyModule Storefront = new() { ModuleType = "Outer", ModuleName = "Storefront", ModuleKey = "SF" };

                public static readonly SupportedAssemblyModule WindowWall = new() { ModuleType = "Outer", ModuleName = "Window Wall", ModuleKey = "WW" };

                public static readonly SupportedAssemblyModule CurtainWall = new() { ModuleType = "Outer", ModuleName = "Curtain Wall", ModuleKey = "CW" };
            }
        }
    }
}
