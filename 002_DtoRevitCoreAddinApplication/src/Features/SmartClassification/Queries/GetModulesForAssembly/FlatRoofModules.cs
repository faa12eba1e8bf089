/*
 * Lists the flat roof modules, three inner and one outer, found by reflection under the nested
 * names FlatRoof, Inner and Outer. "Flat Roof" resolves here once its space is removed, giving
 * four modules.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class FlatRoof
        {
            public static class Inner
            {
                /// <summary>
                /// The keys WF, MD and MR recur in SlopedRoof with the same names, so those keys
                /// are shared across both roof types.
                /// </summary>
                public static readonly SupportedAssemblyModule WoodFraming = new() { ModuleType = "Inner", ModuleName = "Sheathing on Wood Framing", ModuleKey = "WF" };

                public static readonly SupportedAssemblyModule ConcreteOnMetalDeck = new() { ModuleType = "Inner", ModuleName = "Concrete on Metal Deck (Roof)", ModuleKey = "CDR" };

                public static readonly SupportedAssemblyModule MetalDeck = new() { ModuleType = "Inner", ModuleName = "Metal Deck", ModuleKey = "MD" };
            }
            public static class Outer
            {
                public static readonly SupportedAssemblyModule MembraneRoofing = new() { ModuleType = "Outer", ModuleName = "Membrane Roofing", ModuleKey = "MR" };
            }
        }
    }
}
