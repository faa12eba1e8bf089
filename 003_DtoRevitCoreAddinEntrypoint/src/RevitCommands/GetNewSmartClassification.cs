/*
 * Command that first asks for a .json target path, then exports the active view through the
 * company library service and writes the returned string to that path. Cancelling the save dialog
 * returns Cancelled before any export runs. File.WriteAllText creates the file or overwrites an
 * existing one.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using System.IO;
using System.Windows.Forms;

namespace Dto.Revit.Core.Addin.Entrypoint.RevitCommands
{
  [Transaction(TransactionMode.Manual)]
  sealed class GetNewSmartClassification : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      IDtoServiceProvider serviceProvider = RevitAddin.Build();
 
      var saveFileDialog = new SaveFileDialog
      {
          DefaultExt = (".json"),
          Filter = "Json files (.json)|*.json",
          RestoreDirectory = true,
      };

      if (saveFileDialog.ShowDialog() != DialogResult.OK)
          return Result.Cancelled;

      // The export result is written as-is; the dialog's filter and default extension only suggest
      // JSON, and nothing here parses it.
      var response = serviceProvider.GetService<ISmartCompanyLibraryService>().ExportView(commandData.View);

      File.WriteAllText(saveFileDialog.FileName, response);
      return Result.Succeeded;
    }
  }
}
