/*
 * Revit command that builds the add-in's service provider, resolves the browser window holder and
 * shows it with this class's name as the key. Any exception is handed back to Revit as a Failed
 * result carrying the exception message.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using System;

namespace Dto.Revit.Core.Addin.Entrypoint.RevitCommands
{
  [Transaction(TransactionMode.Manual)]
  sealed class DtoPlatformDevelopment : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      try
      {
        var browserWindow = RevitAddin.Build().GetService<BrowserWindowHolder>();
        browserWindow.Show(commandData, nameof(DtoPlatformDevelopment));
        return Result.Succeeded;
      }
      catch (Exception ex)
      {
        message = ex.Message;
        return Result.Failed;
      }
    }
  }
}
