namespace Dto.Revit.Core.Addin.Domain.RevitViews;

public sealed class RevitView
{
    public string DocumentId { get; set; } = "";

    public long ViewId { get; set; }

    public string ViewUniqueId { get; set; } = "";

    public string ViewName { get; set; } = "";

    /// <summary>
    /// ViewType defaults to None rather than null.
    /// </summary>
    public RevitViewType ViewType { get; set; } = RevitViewType.None;
}
