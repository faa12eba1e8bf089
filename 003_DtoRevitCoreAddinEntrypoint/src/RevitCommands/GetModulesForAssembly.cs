/*
 * Command that has the user pick one of eight assembly names in a task dialog. It extracts module
 * geometry for that name from the active view and shows the result as indented JSON in a second
 * dialog. Closing the first dialog without a listed button cancels the command, and no extraction
 * runs.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using Newtonsoft.Json;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using Autodesk.Windows;
using Collections = System.Collections.ObjectModel;
using TaskDialog = Autodesk.Windows.TaskDialog;

namespace Dto.Revit.Core.Addin.Entrypoint.RevitCommands
{
  [Transaction(TransactionMode.Manual)]
  sealed class GetModulesForAssembly : IExternalCommand
  {
    /// <summary>
    /// Each button's id is its index in this array, so the dialog result maps straight back to the
    /// label passed to the extractor.
    /// </summary>
    private readonly string[] buttons = { "Canopy", "Soffit", "Exterior Wall", "Flat Roof", "Floor", "Foundation", "Opening", "Sloped Roof" };
    IDtoServiceProvider serviceProvider;

    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      this.serviceProvider = RevitAddin.Build();
      var extractor = this.serviceProvider.GetService<IAssemblyModuleExtractor>();

      var taskDialog = new TaskDialog();
      for (var i = 0; i < this.buttons.Length; i++)
      {
        taskDialog.Buttons.Add(new TaskDialogButton(i, this.buttons[i]));
      }

      var dialogResult = taskDialog.Show();
      // A result that is not a valid index, such as a negative value, ends with Cancelled instead
      // of indexing out of range.
      if (dialogResult < 0 || dialogResult >= this.buttons.Length)
        return Result.Cancelled;

      var theChoice = this.buttons[dialogResult];

      var moduleGeometries = extractor.ExtractModules(theChoice, commandData.View);

      // A Formatting.Indented example: a list of two module objects prints one property per line
      // under the heading.
      new TaskDialog() { ContentText = $"Modules found for assembly {theChoice}:\n{JsonConvert.SerializeObject(moduleGeometries, Formatting.Indented)}"}.Show();
      return Result.Succeeded;
    }
  }
}
