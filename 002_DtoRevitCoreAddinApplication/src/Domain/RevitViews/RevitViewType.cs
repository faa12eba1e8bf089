using Dto.Shared;

namespace Dto.Revit.Core.Addin.Domain.RevitViews;

public sealed class RevitViewType : StringEnum
{
    public static RevitViewType DetailView => new("detailView");
    public static RevitViewType DraftingView => new("draftingView");
    public static RevitViewType None => new("none");

    /// <summary>
    /// Unlike the other StringEnum types here, this constructor is public, so any string, including
    /// unlisted ones, can become a view type.
    /// </summary>
    public RevitViewType(string value) : base(value)
    {
    }

    public static explicit operator RevitViewType(string value) => new(value);
}
