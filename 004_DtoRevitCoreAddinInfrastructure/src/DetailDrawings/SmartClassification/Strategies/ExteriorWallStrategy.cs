/*
 * Predicts exterior wall assembly modules from the layer structure of walls in a view. It keeps
 * walls whose type Function reads Exterior and that cut the view plane, expands them into assembly
 * elements, classifies each one and returns the distinct results. Classification first checks for
 * an insulated panel. It then picks the outer module from the finish and outer layers, and the
 * inner module from the structural layer materials.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class ExteriorWallStrategy : IAssemblyModuleExtractionStrategy
{
    public PredictedAssemblyModules[] GetAssemblyModules(View view)
    {
        return view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Walls)
            .Where(wall => IsExterior(wall) && wall.IsCuttingViewPlane(view))
            .SelectMany(x => x.AssemblyElements())
            .Select(ExtractAssemblyModule)
            .Distinct()
            .ToArray();
    }

    /// <summary>
    /// Reads the Function parameter from the wall's type; when the parameter is absent, the
    /// null-conditional yields null, which never equals Exterior, so the wall is dropped. The
    /// comparison is a case-sensitive match on the displayed value string.
    /// </summary>
    private static bool IsExterior(Element element)
    {
        return element.Document
            .GetElement(element.GetTypeId())
            .get_Parameter(BuiltInParameter.FUNCTION_PARAM)?
            .AsValueString() == "Exterior";
    }

    private static PredictedAssemblyModules ExtractAssemblyModule(Element element)
    {
        var compoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure();

        // Checked before the outer-layer test, so a wall with no outer layers can still be classed
        // as an insulated wall panel, and that result never carries an inner module.
        if (compoundStructure.NoneLayerContainsKeyword(
                LayersKeywords.NonInsulatedPanelLayer,
                SearchScope.MaterialName,
                LayerFunction.Membrane))
        {
            return PredictedAssemblyModules.WithOuter(SupportedAssemblyModules.ExteriorWall.Outer.InsulatedWallPanel);
        }

        if (compoundStructure.HasNoOuterLayers) return PredictedAssemblyModules.EmptyModules();

        var determinedOuterModule = DetermineOuterModule(compoundStructure);

        if (determinedOuterModule is null) return PredictedAssemblyModules.EmptyModules();

        var determinedInnerModule = DetermineInnerModule(compoundStructure);

        if (determinedInnerModule is null) return PredictedAssemblyModules.WithOuter(determinedOuterModule);

        return PredictedAssemblyModules.WithInnerAndOuter(determinedInnerModule, determinedOuterModule);
    }

    private static SupportedAssemblyModule DetermineOuterModule(SmartLayersStructure compoundStructure)
    {
        var finishes = compoundStructure.GetFinishLayers();
        var outerLayers = compoundStructure.GetOuterLayers().ToArray();

        // Veneer needs both a matching finish material and a matching outer layer material; either
        // one alone falls through to the thickness test.
        if (finishes.AnyLayerContainsKeyword(LayersKeywords.VeneerFinish, SearchScope.MaterialName) &&
            outerLayers.AnyLayerContainsKeyword(LayersKeywords.VeneerOuterLayer, SearchScope.MaterialName))
        {
            return SupportedAssemblyModules.ExteriorWall.Outer.Veneer;
        }

        // Within range means face sealed and above the maximum means rainscreen; any other result
        // leaves the outer module null, which makes the whole prediction empty.
        var measurementEngine = ThicknessCounter.RainscreenLookupFromLayers(outerLayers);

        if (measurementEngine.IsWithinRange())
        {
            return SupportedAssemblyModules.ExteriorWall.Outer.FaceSealed;
        }

        if (measurementEngine.IsGreaterThanMax())
        {
            return SupportedAssemblyModules.ExteriorWall.Outer.Rainscreen;
        }

        return null;
    }

    private static SupportedAssemblyModule DetermineInnerModule(SmartLayersStructure compoundStructure)
    {
        // Turned into an array once, so all four keyword checks below read the same layers.
        var structureLayers = compoundStructure.GetStructureLayers().ToArray();
        bool AnyLayerContainsKeyword(HashSet<string> keyWords) =>
            structureLayers.AnyLayerContainsKeyword(keyWords, SearchScope.MaterialName);

        // The order sets priority: a structure whose materials match both the wood and the metal
        // framing keywords is classed as wood framing. With no match at all, the caller returns an
        // outer-only prediction.
        if (AnyLayerContainsKeyword(StructuralLayersKeywords.WoodFraming))
        {
            return SupportedAssemblyModules.ExteriorWall.Inner.WoodFraming;
        }

        if (AnyLayerContainsKeyword(StructuralLayersKeywords.MetalFraming))
        {
            return SupportedAssemblyModules.ExteriorWall.Inner.MetalFraming;
        }

        if (AnyLayerContainsKeyword(StructuralLayersKeywords.MasonryWall))
        {
            return SupportedAssemblyModules.ExteriorWall.Inner.MasonryWall;
        }

        if (AnyLayerContainsKeyword(StructuralLayersKeywords.ConcreteStructure))
        {
            return SupportedAssemblyModules.ExteriorWall.Inner.Concrete;
        }

        return null;
    }
}
