/*
 * Lists the foundation modules, one inner and one outer. The inner Concrete shares key CIP with
 * ExteriorWall.Inner.Concrete but has the shorter name "Concrete".
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class Foundation
        {

            public static class Inner
            {
                public static readonly SupportedAssemblyModule Concrete = new() { ModuleType = "Inner", ModuleName = "Concrete", ModuleKey = "CIP" };
            }

            public static class Outer
            {
                public static readonly SupportedAssemblyModule Grade = new() { ModuleType = "Outer", ModuleName = "Grade", ModuleKey = "GR" };
            }
        }
    }
}
