namespace Dto.Revit.Core.Addin.Domain.Configuration;

/// <summary>
/// Settings of one ribbon button; every string defaults to empty rather than null.
/// </summary>
public sealed class RibbonButton
{
    public string Command { get; set; } = "";

    public string Label { get; set; } = "";

    public string Tooltip { get; set; } = "";

    public string IconImage { get; set; } = "";

    public string TooltipImage { get; set; } = "";

    public string ContextualHelpUrl { get; set; } = "";

    public string RibbonSection { get; set; } = "";

    public string Url { get; set; } = "";
}
