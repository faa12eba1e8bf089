/*
 * Gathers three groups that cut the view plane: windows and doors, each expanded into its assembly
 * elements, and walls that carry a curtain grid. Each element is classified by keywords found in
 * its type and family names. Each classifier tries its keyword sets in a fixed order, returns on
 * the first hit and falls back to a default module. The three result sequences are joined and
 * de-duplicated into one array.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;
using Dto.Revit.Core.Addin.Infrastructure.RevitElementAssembly;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class OpeningStrategy : IAssemblyModuleExtractionStrategy
{
    public PredictedAssemblyModules[] GetAssemblyModules(View view)
    {
        var windowModules = view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Windows)
            .Where(
                window => window.IsCuttingViewPlane(view)
            )
            .SelectMany(
                x => x.AssemblyElements()
            )
            .Select(ExtractWindowAssemblyModule);

        var doorModules = view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Doors)
            .Where(
                door => door.IsCuttingViewPlane(view)
            )
            .SelectMany(
                x => x.AssemblyElements()
            )
            .Select(ExtractDoorAssemblyModule);

        // Curtain walls are recognized by a non-null CurtainGrid instead of by category. Each wall
        // is classified directly, without expanding it into assembly elements.
        var curtainModules = view.Document
            .SelectInViewOrDocument<Wall>(view.Id)
            .Where(
                x => x.CurtainGrid is not null
                     && x.IsCuttingViewPlane(view)
            )
            .Select(ExtractCurtainAssemblyModule);

        // The three sequences are lazy, so none of the element queries run until ToArray
        // enumerates the joined result.
        return windowModules
            .Concat(doorModules)
            .Concat(curtainModules)
            .Distinct()
            .ToArray();
    }

    private PredictedAssemblyModules ExtractWindowAssemblyModule(Element element)
    {
        var typeName = element.GetElementTypeName();
        var familyName = element.GetFamilyName();
        var metadata = DtoElementMetadata.Create(typeName, familyName);

        // Louvers are tested first and get an outer module only. For example, a type named "Fixed
        // Louver" whose metadata matches "louver" returns Louver here and never reaches the fixed
        // check.
        if (metadata.AnyMetadataContainsKeyword(louverTypeKeywords))
        {
            return PredictedAssemblyModules.WithOuter(SupportedAssemblyModules.Opening.Outer.Louver);
        }

        var outerModule = SupportedAssemblyModules.Opening.Outer.Window;
        
        // Fixed is tested before operable, so a name matching both "fixed" and "casement" yields
        // the Fixed inner module.
        if (metadata.AnyMetadataContainsKeyword(fixedTypeKeywords))
        {
            return PredictedAssemblyModules.WithInnerAndOuter(SupportedAssemblyModules.Opening.Inner.Fixed, outerModule);
        }

        if (metadata.AnyMetadataContainsKeyword(operableTypeKeywords))
        {
            return PredictedAssemblyModules.WithInnerAndOuter(SupportedAssemblyModules.Opening.Inner.Operable, outerModule);
        }

        //Default outer only
        return PredictedAssemblyModules.WithOuter(outerModule);
    }
    
    private PredictedAssemblyModules ExtractDoorAssemblyModule(Element element)
    {
        var typeName = element.GetElementTypeName();
        var familyName = element.GetFamilyName();
        var metadata = DtoElementMetadata.Create(typeName, familyName);

        var outerModule = SupportedAssemblyModules.Opening.Outer.Door;

        // Door keywords are tested in the order sliding, folding, then overhead. A door matching
        // none of them still gets an inner module, SwingDoor, unlike windows, whose default is
        // outer only.
        if (metadata.AnyMetadataContainsKeyword(slidingDoorTypeKeywords))
        {
            return PredictedAssemblyModules.WithInnerAndOuter(SupportedAssemblyModules.Opening.Inner.SlidingDoor, outerModule);
        }
        
        if (metadata.AnyMetadataContainsKeyword(foldingDoorTypeKeywords))
        {
            return PredictedAssemblyModules.WithInnerAndOuter(SupportedAssemblyModules.Opening.Inner.FoldingDoor, outerModule);
        }

        if (metadata.AnyMetadataContainsKeyword(overheadDoorTypeKeywords))
        {
            return PredictedAssemblyModules.WithInnerAndOuter(SupportedAssemblyModules.Opening.Inner.OverheadDoor, outerModule);
        }

        //Default inner and outer
        return PredictedAssemblyModules.WithInnerAndOuter(SupportedAssemblyModules.Opening.Inner.SwingDoor, outerModule);
    }
    
    private PredictedAssemblyModules ExtractCurtainAssemblyModule(Element element)
    {
        var typeName = element.GetElementTypeName();
        var familyName = element.GetFamilyName();
        var metadata = DtoElementMetadata.Create(typeName, familyName);

        // Storefront is tested before window wall, so a name matching both "storefront" and
        // "window" yields Storefront. Curtain-grid walls matching neither set fall through to
        // CurtainWall.
        if (metadata.AnyMetadataContainsKeyword(storefrontTypeKeywords))
        {
            return PredictedAssemblyModules.WithOuter(SupportedAssemblyModules.Opening.Outer.Storefront);
        }
        
        if (metadata.AnyMetadataContainsKeyword(windowWallTypeKeywords))
        {
            return PredictedAssemblyModules.WithOuter(SupportedAssemblyModules.Opening.Outer.WindowWall);
        }

        //Default outer only
        return PredictedAssemblyModules.WithOuter(SupportedAssemblyModules.Opening.Outer.CurtainWall);
    }

    /// <summary>
    /// The keyword sets are instance fields, which is why the three classifiers are instance
    /// methods. Each set is read only through AnyMetadataContainsKeyword against the combined type
    /// and family names.
    /// </summary>
    private readonly HashSet<string> louverTypeKeywords = new()
    {
        "louver",
    };
    

    private readonly HashSet<string> fixedTypeKeywords = new()
    {
        "fixed",
    };

    private readonly HashSet<string> operableTypeKeywords = new()
    {
        "hung",
        "hopper",
        "awning",
        "casement",
        "slider",
    };

    private readonly HashSet<string> slidingDoorTypeKeywords = new()
    {
        "sliding",
    };

    private readonly HashSet<string> foldingDoorTypeKeywords = new()
    {
        "folding",
        "fold",
        "bifold",
    };
    
    private readonly HashSet<string> overheadDoorTypeKeywords = new()
    {
        "overhead",
        "oh",
        "coiling",
        "rolling",
        "roll"
    };

    private readonly HashSet<string> storefrontTypeKeywords = new()
    {
        "storefront",
        "store",
        "front",
        "sf"
    };

    private readonly HashSet<string> windowWallTypeKeywords = new()
    {
        "window",
        "windowwall",
        "ww",
    };
}
