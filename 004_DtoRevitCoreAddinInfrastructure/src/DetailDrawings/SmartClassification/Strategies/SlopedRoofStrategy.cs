/*
 * Classifies the sloped roofs cut by a view into predicted outer and inner assembly modules.
 * GetAssemblyModules keeps the roofs in the view that cut the view plane and are sloped, expands
 * each into its assembly elements, classifies each element and removes duplicate predictions.
 * ExtractAssemblyModule checks for an insulated panel first. Otherwise it picks an outer module
 * from the finish layer materials and, only when one is found, an inner module from the structure
 * layer materials.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class SlopedRoofStrategy : IAssemblyModuleExtractionStrategy
{
    public PredictedAssemblyModules[] GetAssemblyModules(View view) => view.Document
        .SelectCategoryInView(view.Id, BuiltInCategory.OST_Roofs)
            .Where(roof => roof.IsCuttingViewPlane(view) is true && roof is RoofBase roofBase && roofBase.IsSloped())
            .SelectMany(slopedRoof => slopedRoof.AssemblyElements())
            .Select(ExtractAssemblyModule)
            .Distinct()
            .ToArray();

    private static PredictedAssemblyModules ExtractAssemblyModule(Element element)
    {
        var compoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure();

        // The insulated-panel case returns before any finish or structure check and carries only
        // an outer module.
        if (compoundStructure.NoneLayerContainsKeyword(LayersKeywords.NonInsulatedPanelLayer, SearchScope.MaterialName, LayerFunction.Membrane))
        {
            return PredictedAssemblyModules.WithOuter(SupportedAssemblyModules.SlopedRoof.Outer.InsulatedRoofingPanel);
        }

        var outerModule = DetermineOuterModule(compoundStructure);

        // Without a recognized finish the element gets empty modules, and its inner module is
        // never examined.
        if (outerModule is null)
        {
            return PredictedAssemblyModules.EmptyModules();
        }

        var innerModule = DetermineInnerModule(compoundStructure);

        return innerModule is null
            ? PredictedAssemblyModules.WithOuter(outerModule)
            : PredictedAssemblyModules.WithInnerAndOuter(innerModule, outerModule);
    }

    private static SupportedAssemblyModule? DetermineOuterModule(SmartLayersStructure compoundStructure)
    {
        // Keywords are tested in a fixed order over the finish layers' material names, so layers
        // that match both the membrane and the non-membrane keywords are classed as membrane
        // roofing.
        var finishLayers = compoundStructure.GetFinishLayers().ToArray();

        if (finishLayers.AnyLayerContainsKeyword(LayersKeywords.MembraneRoofingFinish, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.SlopedRoof.Outer.MembraneRoofing;
        }
        if (finishLayers.AnyLayerContainsKeyword(LayersKeywords.NonMembraneRoofingFinish, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.SlopedRoof.Outer.NonMembraneRoofing;
        }
        if (finishLayers.AnyLayerContainsKeyword(LayersKeywords.PanelizedRoofingFinish, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.SlopedRoof.Outer.PanelizedRoofing;
        }

        return null;
    }

    private static SupportedAssemblyModule? DetermineInnerModule(SmartLayersStructure compoundStructure)
    {
        // Wood framing is tested before metal deck, so a structure that matches both is classed as
        // wood framing; a structure that matches neither leaves only the outer module.
        var structureLayers = compoundStructure.GetStructureLayers().ToArray();

        if (structureLayers.AnyLayerContainsKeyword(StructuralLayersKeywords.WoodFraming, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.SlopedRoof.Inner.WoodFraming;
        }
        if (structureLayers.AnyLayerContainsKeyword(StructuralLayersKeywords.MetalDeck, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.SlopedRoof.Inner.MetalDeck;
        }

        return null;
    }


}
