using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Application.Revit;

/// <summary>
/// A view seen as a callout of a parent view.
/// </summary>
public sealed class CalloutView
{
    private readonly View view;

    private CalloutView(View view) => this.view = view;

    public static CalloutView From(View view) => new(view);

    public ViewType GetCalloutViewType() => view.ViewType;

    /// <summary>
    /// Undefined when the parent id resolves to no element, or to an element that is not a view.
    /// </summary>
    public ViewType GetParentViewType()
        => (view.Document.GetElement(view.GetCalloutParentId()) as View)?.ViewType ?? ViewType.Undefined;
}
