// Stand-in for the Revit API (RevitAPI.dll): FilteredElementCollector and element filters.
using System.Collections;

namespace Autodesk.Revit.DB;

// Collects from the whole document, or from what a view shows.
public class FilteredElementCollector : IEnumerable<Element>
{
    private IEnumerable<Element> elements;

    public FilteredElementCollector(Document document) => elements = document.Elements.ToList();

    public FilteredElementCollector(Document document, ElementId viewId)
    {
        var view = document.GetElement(viewId) as View ?? throw new Exceptions.ArgumentException("viewId is not a view of the document.");
        elements = document.Elements.Where(view.Shows).ToList();
    }

    public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));

    public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));

    public FilteredElementCollector WherePasses(ElementFilter filter)
    {
        elements = elements.Where(filter.Passes);
        return this;
    }

    public FilteredElementCollector WhereElementIsNotElementType()
    {
        elements = elements.Where(x => x is not ElementType);
        return this;
    }

    /// <summary>
    /// This stub returns every element when no filter was applied, while Revit throws when elements
    /// are taken from a collector without a filter.
    /// </summary>
    public IList<Element> ToElements() => elements.ToList();

    public ICollection<ElementId> ToElementIds() => elements.Select(x => x.Id).ToList();

    public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public abstract class ElementFilter
{
    internal abstract bool Passes(Element element);
}

// Passes the elements of the class and of its subclasses.
public class ElementClassFilter : ElementFilter
{
    private readonly Type type;

    public ElementClassFilter(Type type) => this.type = type;

    internal override bool Passes(Element element) => type.IsInstanceOfType(element);
}

public class ElementCategoryFilter : ElementFilter
{
    private readonly BuiltInCategory category;

    public ElementCategoryFilter(BuiltInCategory category) => this.category = category;

    internal override bool Passes(Element element) => element.Data.Category == category;
}

public class LogicalOrFilter : ElementFilter
{
    private readonly IList<ElementFilter> filters;

    public LogicalOrFilter(IList<ElementFilter> filters) => this.filters = filters;

    internal override bool Passes(Element element) => filters.Any(x => x.Passes(element));
}
