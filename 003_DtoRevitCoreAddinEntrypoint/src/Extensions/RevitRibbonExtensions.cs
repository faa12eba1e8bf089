/*
 * Adds a push button to a Revit ribbon panel from a parameter object. The icon, tooltip image,
 * tooltip text and contextual help URL are applied only when they are supplied.
 */
using System.Windows.Media.Imaging;

using Autodesk.Revit.UI;

namespace Dto.Revit.Core.Addin.Entrypoint.Extensions;

/// <summary>
/// Tooltip and ContextualHelp default to empty, and AddButton treats empty as absent. Label and
/// CommandType have no default and must be set, because both are dereferenced.
/// </summary>
internal sealed class CreateButtonParameters
{
    public string Label { get; set; }
    public string Tooltip { get; set; } = "";
    public string ContextualHelp { get; set; } = "";
    public System.Type CommandType { get; set; }
    public BitmapImage IconImage { get; set; }
    public BitmapImage TooltipImage { get; set; }
}

internal static class RevitRibbonExtensions
{
    public static void AddButton(this RibbonPanel ribbonPanel, CreateButtonParameters parameters)
    {
        // Label serves as both the internal button name and the visible text. Revit finds the
        // command by the assembly file path and the full name of the class.
        var buttonData = new PushButtonData(
            parameters.Label,
            parameters.Label,
            parameters.CommandType.Assembly.Location,
            parameters.CommandType.FullName);

        // AddItem returns a RibbonItem, and the cast holds because PushButtonData produces a push
        // button.
        var newButton = (PushButton)ribbonPanel.AddItem(buttonData);

        if (parameters.IconImage is not null)
        {
            newButton.LargeImage = parameters.IconImage;
        }

        if (parameters.TooltipImage is not null)
        {
            newButton.ToolTipImage = parameters.TooltipImage;
        }

        if (!string.IsNullOrWhiteSpace(parameters.Tooltip))
        {
            newButton.ToolTip = parameters.Tooltip;
        }

        if (!string.IsNullOrWhiteSpace(parameters.ContextualHelp))
        {
            // ContextualHelpType.Url makes Revit treat the help string as a URL.
            var contextHelp = new ContextualHelp(ContextualHelpType.Url, parameters.ContextualHelp);
            newButton.SetContextualHelp(contextHelp);
        }

        newButton.Visible = true;
    }
}
