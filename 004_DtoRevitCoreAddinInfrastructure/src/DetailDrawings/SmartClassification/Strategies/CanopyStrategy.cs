/*
 * Predicts canopy assembly modules for a view, preferring sloped glazing roofs and falling back to
 * ceilings. Each roof that cuts the view plane is classified from its type and family names, and
 * if any roof yields a non-empty prediction, only the roof results are returned. Otherwise each
 * ceiling that cuts the view plane is expanded into its assembly elements. Each element is then
 * classified from its computed layer structure: outer layer thickness picks the soffit module, and
 * the inner module is always structure.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;
using System.Collections.Generic;
using System.Linq;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class CanopyStrategy : IAssemblyModuleExtractionStrategy
{
    /// <summary>
    /// Matched against the roof's type and family names; a roof whose metadata contains a keyword
    /// from this set is classed as sloped glazing.
    /// </summary>
    private readonly HashSet<string> slopedGlazingTypeKeywords = new()
    {
        "sloped glazing"
    };

    public PredictedAssemblyModules[] GetAssemblyModules(View view)
    {
        // Roofs are classified as whole elements, not expanded through AssemblyElements as the
        // ceilings are below.
        var sloped = view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Roofs)
            .Where(roof => roof.IsCuttingViewPlane(view))
            .Select(ExtractRoofAssemblyModule)
            .ToArray();

        // One matching roof is enough to skip the ceiling query, and roofs that yielded empty
        // predictions are returned alongside the matches.
        if (sloped.Any(x => !x.IsEmpty()))
        {
            return sloped.ToArray();
        }

        var flat = view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Ceilings)
            .Where(ceiling => ceiling.IsCuttingViewPlane(view))
            .SelectMany(x => x.AssemblyElements())
            .Select(ExtractCeilingAssemblyModule);

        // Reached only when every roof result is empty, so the roof part adds only empty
        // predictions; Distinct relies on the equality of PredictedAssemblyModules to merge
        // repeats.
        return sloped
            .Concat(flat)
            .Distinct()
            .ToArray();
    }

    private PredictedAssemblyModules ExtractRoofAssemblyModule(Element element)
    {
        var typeName = element.GetElementTypeName();
        var familyName = element.GetFamilyName();
        var metadata = DtoElementMetadata.Create(typeName, familyName);

        if (metadata.AnyMetadataContainsKeyword(slopedGlazingTypeKeywords))
        {
            return PredictedAssemblyModules.WithInnerAndOuter(
                SupportedAssemblyModules.Canopy.Inner.Structure,
                SupportedAssemblyModules.Canopy.Outer.Glazed);
        }

        return PredictedAssemblyModules.EmptyModules();
    }


    private PredictedAssemblyModules ExtractCeilingAssemblyModule(Element element)
    {
        // A ceiling with no outer layers, or whose outer thickness passes neither range test, gets
        // an empty prediction rather than a partial one.
        var compoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure();

        if (compoundStructure.HasNoOuterLayers) return PredictedAssemblyModules.EmptyModules();

        var determinedOuterModule = DetermineOuterModule(compoundStructure);

        if (determinedOuterModule is null) return PredictedAssemblyModules.EmptyModules();

        var determinedInnerModule = DetermineInnerModule(compoundStructure);

        if (determinedInnerModule is null) return PredictedAssemblyModules.WithOuter(determinedOuterModule);

        return PredictedAssemblyModules.WithInnerAndOuter(determinedInnerModule, determinedOuterModule);
    }

    private static SupportedAssemblyModule DetermineOuterModule(SmartLayersStructure compoundStructure)
    {
        // Thickness within range means a non-rainscreen soffit, and thickness above the maximum
        // means a rainscreen soffit.
        var measurementEngine = ThicknessCounter.RainscreenLookupFromLayers(compoundStructure.GetOuterLayers().ToArray());

        if (measurementEngine.IsWithinRange())
        {
            return SupportedAssemblyModules.Canopy.Outer.OpaqueNonRainscreenSoffit;
        }

        if (measurementEngine.IsGreaterThanMax())
        {
            return SupportedAssemblyModules.Canopy.Outer.OpaqueRainscreenSoffit;
        }

        return null;
    }

    private static SupportedAssemblyModule DetermineInnerModule(SmartLayersStructure compoundStructure)
    {
        return SupportedAssemblyModules.Canopy.Inner.Structure;
    }
}
