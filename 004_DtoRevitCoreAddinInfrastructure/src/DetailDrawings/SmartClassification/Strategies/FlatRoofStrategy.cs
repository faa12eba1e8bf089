/*
 * Predicts flat roof assembly modules for a view. It keeps roofs that cut the view plane and are
 * RoofBase elements not reported as sloped, then expands them into assembly elements. Each element
 * is classified from its computed layer structure, and the distinct results are returned. Membrane
 * roofing is the only outer module recognized, and an element without it gets an empty prediction.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class FlatRoofStrategy : IAssemblyModuleExtractionStrategy
{
    public PredictedAssemblyModules[] GetAssemblyModules(View view)
    {
        return view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Roofs)
            .Where(roof => roof.IsCuttingViewPlane(view) && roof is RoofBase roofBase &&
                           !roofBase.IsSloped())
            .SelectMany(flatRoof => flatRoof.AssemblyElements())
            .Select(ExtractAssemblyModule)
            .Distinct()
            .ToArray();
    }

    private static PredictedAssemblyModules ExtractAssemblyModule(Element element)
    {
        // Unlike the wall and canopy strategies, there is no check for missing outer layers here;
        // the outer module comes from type metadata or finish layers instead.
        var compoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure();
        
        var determinedOuterModule = DetermineOuterModule(compoundStructure);

        if (determinedOuterModule is null) return PredictedAssemblyModules.EmptyModules();

        var determinedInnerModule = DetermineInnerModule(compoundStructure);

        if (determinedInnerModule is null) return PredictedAssemblyModules.WithOuter(determinedOuterModule);

        return PredictedAssemblyModules.WithInnerAndOuter(determinedInnerModule, determinedOuterModule);
    }

    private static SupportedAssemblyModule DetermineOuterModule(SmartLayersStructure compoundStructure)
    {
        // The type-level metadata match is tried first, and the finish layer material match gives
        // the same membrane result when the metadata does not match.
        if (compoundStructure.GetMetadata()
            .AnyMetadataContainsKeyword(LayersKeywords.BuiltUpRoofingType))
        {
            return SupportedAssemblyModules.FlatRoof.Outer.MembraneRoofing;
        }

        var finishLayers = compoundStructure.GetFinishLayers();

        if (finishLayers.AnyLayerContainsKeyword(
            LayersKeywords.BuiltUpRoofingFinish, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.FlatRoof.Outer.MembraneRoofing;
        }

        return null;
    }

    private static SupportedAssemblyModule DetermineInnerModule(SmartLayersStructure compoundStructure)
    {
        var structureLayers = compoundStructure.GetStructureLayers().ToArray();
        bool AnyLayerContainsKeyword(HashSet<string> keyWords) =>
            structureLayers.AnyLayerContainsKeyword(keyWords, SearchScope.MaterialName);

        if (AnyLayerContainsKeyword(StructuralLayersKeywords.WoodFraming))
        {
            return SupportedAssemblyModules.FlatRoof.Inner.WoodFraming;
        }

        // Tested before MetalDeck, so layers matching both keyword sets yield ConcreteOnMetalDeck;
        // a wood framing match outranks both.
        if (AnyLayerContainsKeyword(StructuralLayersKeywords.ConcreteOnMetalDeck))
        {
            return SupportedAssemblyModules.FlatRoof.Inner.ConcreteOnMetalDeck;
        }

        if (AnyLayerContainsKeyword(StructuralLayersKeywords.MetalDeck))
        {
            return SupportedAssemblyModules.FlatRoof.Inner.MetalDeck;
        }

        return null;
    }
}
