/*
 * Helpers that make ribbon setup repeatable: one creates a tab that may already exist, and the
 * other reuses a panel by name before creating one.
 */
using System.Linq;

using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace Dto.Revit.Core.Addin.Entrypoint.Extensions;

internal static class UiControlledApplicationExtensions
{
    public static void TryCreateRibbonTab(this UIControlledApplication application, string tabName)
    {
        // ArgumentException here resolves to Autodesk.Revit.Exceptions.ArgumentException through
        // the using directive. Any other exception still propagates.
        try
        {
            application.CreateRibbonTab(tabName);
        }
        catch (ArgumentException)
        {
            // Tab already exists, pass through...
        }
    }

    public static RibbonPanel GetOrCreateRibbonPanel(this UIControlledApplication application, string tabName, string panelName)
    {
        // FirstOrDefault picks the first panel whose name matches exactly, so an existing panel is
        // reused rather than added again.
        return application.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == panelName)
               ?? application.CreateRibbonPanel(tabName, panelName);
    }
}
