/*
 * Ribbon command that opens the user manual in a browser. It takes the URL from the configured
 * ribbon button whose Command matches this class's name. A missing button returns Failed with no
 * message, and any exception returns Failed with the exception message.
 */
using System.Linq;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Dto.Revit.Core.Addin.Domain.Configuration;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;

using RibbonButton = Dto.Revit.Core.Addin.Domain.Configuration.RibbonButton;

namespace Dto.Revit.Core.Addin.Entrypoint.RevitCommands;

/// <summary>
/// In manual transaction mode Revit opens no transaction for this command, and this command never
/// touches the model.
/// </summary>
[Transaction(TransactionMode.Manual)]
internal sealed class OpenUserManual : IExternalCommand
{

    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
        try
        {
            // RevitAddin.Build() is called on every execution, and only the configuration service
            // is taken from it.
            var configuration = RevitAddin.Build().GetService<Application.Common.Interfaces.IConfiguration>();

            var command = nameof(OpenUserManual);

            if (configuration.RibbonButtons.FirstOrDefault(x => x.Command == command) is not RibbonButton button)
            {
                return Result.Failed;
            }

            NativeBrowserHandler.OpenBrowser(button.Url);

            return Result.Succeeded;
        }
        catch (System.Exception ex)
        {
            message = ex.Message;

            return Result.Failed;
        }
    }
}
