/*
 * Lists the floor modules, three inner and one outer, read by the reflective lookup through the
 * nested names Floor, Inner and Outer.
 */
#region Usings
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly
{
    public static partial class SupportedAssemblyModules
    {
        public static class Floor
        {
            public static class Inner
            {
                public static readonly SupportedAssemblyModule Wood = new() { ModuleType = "Inner", ModuleName = "Substrate on Wood Framing (Fire Retardant Treated per Construction Type)", ModuleKey = "SW" };

                /// <summary>
                /// Named "Concrete on Metal Deck (Floor)" with key CD, distinct from the FlatRoof
                /// variant keyed CDR.
                /// </summary>
                public static readonly SupportedAssemblyModule ConcreteOnMetalDeck = new() { ModuleType = "Inner", ModuleName = "Concrete on Metal Deck (Floor)", ModuleKey = "CD" };

                public static readonly SupportedAssemblyModule SlabOnGrade = new() { ModuleType = "Inner", ModuleName = "Slab on Grade", ModuleKey = "SG" };
            }

            public static class Outer
            {
                /// <summary>
                /// This is the only outer module, so a Floor lookup for type Outer returns just
                /// this one.
                /// </summary>
                public static readonly SupportedAssemblyModule Finish = new() { ModuleType = "Outer", ModuleName = "Finish Flooring", ModuleKey = "FS" };
            }
        }
    }
}
