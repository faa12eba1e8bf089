using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

/// <summary>
/// Turns every supported element of the given categories in the view into an ElementSection.
/// </summary>
internal sealed class ElementSectionExtractor(ViewSetup viewSetup)
{
    private readonly FunctionComputer functionComputer = new();

    public List<ElementSection> GetElementSections(IEnumerable<BuiltInCategory> builtInCategories)
    {
        // Unsupported types are filtered out before Create because ComputeFunction throws for
        // them. Elements with no cut outline come back null and are removed.
        return new FilteredElementCollector(viewSetup.View.Document, viewSetup.View.Id)
            .WherePasses(new LogicalOrFilter(builtInCategories
                .Select<BuiltInCategory, ElementFilter>(x => new ElementCategoryFilter(x))
                .ToList()))
            .WhereElementIsNotElementType()
            .ToElements()
            .Where(functionComputer.CanComputeFunction)
            .Select(x => ElementSection.Create(x, viewSetup, functionComputer))
            .Where(x => x is not null)
            .ToList()!;
    }
}
