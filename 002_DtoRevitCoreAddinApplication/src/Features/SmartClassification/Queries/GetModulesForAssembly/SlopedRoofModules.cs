/*
 * Lists the sloped roof modules, two inner and four outer, found by the reflective lookup under
 * SlopedRoof, Inner and Outer. "Sloped Roof" without its space yields six modules.
 */
#region Usings

#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class SlopedRoof
        {
            public static class Inner
            {
                /// <summary>
                /// Same name and key as FlatRoof.Inner.WoodFraming, and MetalDeck below likewise
                /// matches FlatRoof.Inner.MetalDeck, but each is a separate instance.
                /// </summary>
                public static readonly SupportedAssemblyModule WoodFraming = new() { ModuleType = "Inner", ModuleName = "Sheathing on Wood Framing", ModuleKey = "WF" };
                public static readonly SupportedAssemblyModule MetalDeck = new() { ModuleType = "Inner", ModuleName = "Metal Deck", ModuleKey = "MD" };
            }
            public static class Outer
            {
                public static readonly SupportedAssemblyModule InsulatedRoofingPanel = new() { ModuleType = "Outer", ModuleName = "Insulated Roof Panel", ModuleKey = "IRP" };
                /// <summary>
                /// Matches FlatRoof.Outer.MembraneRoofing in name and key MR.
                /// </summary>
                public static readonly SupportedAssemblyModule MembraneRoofing = new() { ModuleType = "Outer", ModuleName = "Membrane Roofing", ModuleKey = "MR" };
                public static readonly SupportedAssemblyModule NonMembraneRoofing = new() { ModuleType = "Outer", ModuleName = "Non Membrane Roofing", ModuleKey = "NMR" };
                public static readonly SupportedAssemblyModule PanelizedRoofing = new() { ModuleType = "Outer", ModuleName = "Panelized Roofing", ModuleKey = "PNL" };
            }
        }
    }
}
