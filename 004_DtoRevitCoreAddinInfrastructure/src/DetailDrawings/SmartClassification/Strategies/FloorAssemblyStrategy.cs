/*
 * Collects floors in a view whose type's Function parameter reads "Interior" and that cut the view
 * plane, expands each into its assembly elements, and turns each element into predicted inner and
 * outer modules. Each element's layered structure is computed first. Inner-module rules are then
 * tried in a fixed order, concrete-on-metal-deck, slab-on-grade, then wood, and the first match
 * wins. Duplicate predictions are removed before the array is returned.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class FloorAssemblyStrategy : IAssemblyModuleExtractionStrategy
{
    public PredictedAssemblyModules[] GetAssemblyModules(View view)
    {
        return view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Floors)
            .Where(
                floor => IsInterior(floor) && floor.IsCuttingViewPlane(view)
            )
            .SelectMany(
                x => x.AssemblyElements()
            )
            .Select(ExtractAssemblyModule)
            .Distinct()
            .ToArray();
    }

    private static bool IsInterior(Element element)
    {
        // The null-conditional chain turns a missing type element or missing Function parameter
        // into null, and `is "Interior"` is then false, so such floors are dropped. The match is
        // an exact, case-sensitive comparison with the parameter's display string.
        return element.Document.GetElement(element.GetTypeId())?
            .get_Parameter(BuiltInParameter.FUNCTION_PARAM)?
            .AsValueString() is "Interior";
    }

    private PredictedAssemblyModules ExtractAssemblyModule(Element element)
    {
        var compoundStructure = new CompoundStructureComputer(element).ComputeCompoundStructure();

        var outerModule = DetermineOuterModule(compoundStructure);

        if (outerModule is null) return PredictedAssemblyModules.EmptyModules();

        var innerModule = DetermineInnerModule(compoundStructure);

        // A null inner module means none of the keyword rules matched, so only the outer module is
        // predicted.
        return innerModule is null
            ? PredictedAssemblyModules.WithOuter(outerModule)
            : PredictedAssemblyModules.WithInnerAndOuter(innerModule, outerModule);
    }

    private static SupportedAssemblyModule DetermineOuterModule(SmartLayersStructure compoundStructure)
    {
        return SupportedAssemblyModules.Floor.Outer.Finish;
    }

    private SupportedAssemblyModule? DetermineInnerModule(SmartLayersStructure compoundStructure)
    {
        // Materialized once because the layers are searched by up to three keyword checks below,
        // and this avoids enumerating GetStructureLayers again for each one.
        var layers = compoundStructure.GetStructureLayers().ToArray();
        var metadata = compoundStructure.GetMetadata();

        // Order decides the result: a floor with material layers named "Concrete" and "Metal Deck"
        // matches here first and becomes ConcreteOnMetalDeck, never SlabOnGrade.
        if (
            layers.AnyLayerContainsKeyword(
                concreteOnMetalDeckKeywords,
                SearchScope.MaterialName
            )
            || metadata.AnyMetadataContainsKeyword(concreteOnMetalDeckKeywords)
        )
        {
            return SupportedAssemblyModules.Floor.Inner.ConcreteOnMetalDeck;
        }

        // Layer material names are searched with one keyword set and the type metadata with a
        // different, narrower set (slabOnGradeTypeKeywords).
        if (
            layers.AnyLayerContainsKeyword(
                slabOnGradeLayerKeywords,
                SearchScope.MaterialName
            )
            || metadata.AnyMetadataContainsKeyword(slabOnGradeTypeKeywords)
        )
        {
            return SupportedAssemblyModules.Floor.Inner.SlabOnGrade;
        }

        // Wood is decided from layer material names only; the metadata is not consulted for this
        // case.
        if (
            layers.AnyLayerContainsKeyword(
                woodLayerKeywords,
                SearchScope.MaterialName
            )
        )
        {
            return SupportedAssemblyModules.Floor.Inner.Wood;
        }

        //We don't handle any of this cases yet
        return null;
    }

    private readonly HashSet<string> concreteOnMetalDeckKeywords = new()
    {
        "metal",
        "mtl",
    };

    private readonly HashSet<string> slabOnGradeLayerKeywords = new()
    {
        "concrete",
        "conc",
        "cast in place",
        "on grade",
    };

    private readonly HashSet<string> slabOnGradeTypeKeywords = new()
    {
        "slab",
        "on grade",
    };

    private readonly HashSet<string> woodLayerKeywords = new()
    {
        "subfloor",
        "plywood",
        "osb",
        "board",
        "sheathing",
    };
}
