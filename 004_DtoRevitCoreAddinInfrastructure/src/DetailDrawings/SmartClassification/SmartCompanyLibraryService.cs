/*
 * Serializes the visible content of one Revit view to JSON: walls, floors, roofs, doors, windows
 * and detail components with their family names, 3D metadata and outline geometry, plus tags and
 * text notes with their text. Outline geometry comes from the injected geometry extractor, using
 * the view's own scale only for drafting views. The static helpers reduce the view and element
 * kinds to short text labels.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification;

using Autodesk.Revit.DB;
using Application.Features.GeometryExtraction.Interfaces;
using Application.Features.SmartClassification.Interfaces;
using Application.Features.TextExtraction.Interfaces;
using Application.Revit.Extensions;
using Domain.GeometryExtraction;
using Newtonsoft.Json;
using RevitViewDataFetch;

internal sealed class SmartCompanyLibraryService(
    IRevitGeometryExtractor geometryExtractor,
    IElementMetadata3DExtractor metadata3DExtractor,
    IRevitTextExtractor textExtractor) : ISmartCompanyLibraryService
{
    public string ExportView(View activeView)
    {
        // Drafting views pass their own scale to the geometry extractor, and every other view uses
        // 1.0.
        var scale = 1.0;
        if (activeView is ViewDrafting)
        {
            scale = activeView.Scale;
        }

        var builtInCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_DetailComponents
        };

        // Passing the view id keeps only elements visible in that view, and excluding element
        // types leaves just instances.
        var elements = new FilteredElementCollector(activeView.Document, activeView.Id)
            .WherePasses(new LogicalOrFilter(builtInCategories
                .Select<BuiltInCategory, ElementFilter>(x => new ElementCategoryFilter(x))
                .ToList()))
            .WhereElementIsNotElementType()
            .ToElements();

        var textTypes = new List<Type>
        {
            typeof(IndependentTag),
            typeof(TextNote)
        };

        var textNotes = new FilteredElementCollector(activeView.Document, activeView.Id)
            .WherePasses(new LogicalOrFilter(textTypes
                .Select<Type, ElementFilter>(x => new ElementClassFilter(x))
                .ToList()))
            .WhereElementIsNotElementType()
            .ToElements();

        return JsonConvert.SerializeObject(new ViewExtraction
        {
            ViewName = activeView.Name,
            ViewType = GetViewType(activeView),
            ViewSourceType = GetViewSourceType(activeView),
            ElementData = elements.Select(x =>
            {
                return new ViewElementData
                {
                    ElementType = GetElementType(x),
                    FamilyName = x.GetFamilyName(),
                    FamilyTypeName = x.GetElementTypeName(),
                    FamilyCategoryName = x.GetCategoryName(),
                    ElementMetadata3D = metadata3DExtractor.GetElementMetadata3D(x),
                    OutlineGeometry = geometryExtractor.GetGeometryData(x, activeView, scale).ToArray()
                };
            }).Where(x => x.OutlineGeometry.Length > 0).ToArray(),
            TextData = textNotes.Select(x =>
            {
                return new TextElementData
                {
                    FamilyName = x.GetFamilyName(),
                    FamilyTypeName = x.GetElementTypeName(),
                    FamilyCategoryName = x.GetCategoryName(),
                    Text = string.Join("\n", textExtractor.GetTextData(x))
                };
            }).ToArray()
        });
    }

    /// <summary>
    /// Any view that is neither a plan nor a section, such as a drafting view, is labelled Unknown.
    /// </summary>
    private static string GetViewType(View view)
    {
        if (view is ViewPlan)
        {
            return "Plan";
        }

        if (view is ViewSection)
        {
            return "Section";
        }

        return "Unknown";
    }

    /// <summary>
    /// Every view that is not a drafting view is labelled Callout, whether or not it is one.
    /// </summary>
    private static string GetViewSourceType(View view)
    {
        if (view is ViewDrafting)
        {
            return "Drafting";
        }

        return "Callout";
    }

    /// <summary>
    /// View-specific elements such as detail components count as 2D, and model elements count as
    /// 3D.
    /// </summary>
    private static string GetElementType(Element element)
    {
        if (element.ViewSpecific)
        {
            return "2D";
        }

        return "3D";
    }
}
