/*
 * Finds walls in a view whose type's Function parameter is "Foundation" or "Retaining" and that
 * cut the view plane, expands each into its assembly elements, and gives each element the same
 * predicted pair: a concrete inner module and a grade outer module.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.DTOs;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies.Abstractions;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings.SmartClassification.Strategies;

internal sealed class FoundationStrategy : IAssemblyModuleExtractionStrategy
{
    public PredictedAssemblyModules[] GetAssemblyModules(View view)
    {
        return view.Document
            .SelectCategoryInView(view.Id, BuiltInCategory.OST_Walls)
            .Where(
                wall => IsFoundation(wall) && wall.IsCuttingViewPlane(view)
            )
            .SelectMany(
                x => x.AssemblyElements()
            )
            .Select(ExtractAssemblyModule)
            .Distinct()
            .ToArray();
    }

    private static bool IsFoundation(Element element)
    {
        // A missing type element or Function parameter yields null here, which matches neither
        // name, so that wall is skipped.
        var type = element.Document.GetElement(element.GetTypeId())?
            .get_Parameter(BuiltInParameter.FUNCTION_PARAM)?
            .AsValueString();
        
        return type is "Foundation" or "Retaining";
    }

    /// <summary>
    /// The prediction does not depend on the element; every element that passed the filter gets
    /// this same pair.
    /// </summary>
    private static PredictedAssemblyModules ExtractAssemblyModule(Element element)
    {
        return PredictedAssemblyModules.WithInnerAndOuter(
            SupportedAssemblyModules.Foundation.Inner.Concrete,
            SupportedAssemblyModules.Foundation.Outer.Grade
        );
    }
}
