/*
 * Classifies the soffits cut by a view into predicted outer and inner assembly modules. It follows
 * the same path as the sloped roof strategy: select, expand into assembly elements, classify and
 * remove duplicates, but with no slope test. Each element's layers are reversed before
 * classification. An insulated panel check comes first, then an outer module is chosen from veneer
 * keywords or outer layer thickness. The inner module is chosen by whether insulation is present.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class SoffitStrategy : IAssemblyModuleExtractionStrategy
{
    public PredictedAssemblyModules[] GetAssemblyModules(View view) => view.Document
        .SelectCategoryInView(view.Id, BuiltInCategory.OST_IOSSoffit)
            .Where(soffit => soffit.IsCuttingViewPlane(view))
            .SelectMany(soffitInPlane => soffitInPlane.AssemblyElements())
            .Select(ExtractAssemblyModule)
            .Distinct()
            .ToArray();

    private static PredictedAssemblyModules ExtractAssemblyModule(Element element)
    {
        // Layers are reversed right after they are computed, so every later check, including which
        // layers count as outer, works on the reversed order.
        var compoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure().WithReversedLayers();

        if (compoundStructure.NoneLayerContainsKeyword(LayersKeywords.NonInsulatedPanelLayer, SearchScope.MaterialName, LayerFunction.Membrane))
        {
            return PredictedAssemblyModules.WithOuter(SupportedAssemblyModules.Soffit.Outer.InsulatedWallPanel);
        }

        // An element with no outer layers gets empty modules before any outer module is looked
        // for.
        if (compoundStructure.HasNoOuterLayers)
        {
            return PredictedAssemblyModules.EmptyModules();
        }

        var outerModule = DetermineOuterModule(compoundStructure);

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
        var finishStructureLayers = compoundStructure.GetFinishLayers();
        var outerLayers = compoundStructure.GetOuterLayers().ToArray();

        // Veneer needs a keyword match in both the finish layers and the outer layers; a match in
        // only one of them falls through to the thickness test.
        if (finishStructureLayers.AnyLayerContainsKeyword(LayersKeywords.VeneerFinish, SearchScope.MaterialName) &&
            outerLayers.AnyLayerContainsKeyword(LayersKeywords.VeneerOuterLayer, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.Soffit.Outer.Veneer;
        }

        // The outer layers' thickness in inches then decides: within the lookup's range gives face
        // sealed, above its maximum gives rainscreen, and anything else returns null, so the
        // element gets empty modules.
        var outerLayersTotalWidthInInches = ThicknessCounter.RainscreenLookupFromLayers(outerLayers);

        if (outerLayersTotalWidthInInches.IsWithinRange())
        {
            return SupportedAssemblyModules.Soffit.Outer.FaceSealed;
        }
        if (outerLayersTotalWidthInInches.IsGreaterThanMax())
        {
            return SupportedAssemblyModules.Soffit.Outer.Rainscreen;
        }

        return null;
    }

    private static SupportedAssemblyModule? DetermineInnerModule(SmartLayersStructure compoundStructure)
    {
        // Whether insulation is present is the only thing that picks the inner module.
        if (compoundStructure.NoInsulation)
        {
            return SupportedAssemblyModules.Soffit.Inner.NotInsulated;
        }

        return SupportedAssemblyModules.Soffit.Inner.Insulated;
    }
}
