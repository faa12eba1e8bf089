/*
 * Revit command that resolves the 2D callout generator and runs it on the view that was active
 * when the command was invoked. With no try/catch here, a generator exception goes to Revit
 * instead of filling message.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Interfaces;

namespace Dto.Revit.Core.Addin.Entrypoint.RevitCommands
{
  [Transaction(TransactionMode.Manual)]
  sealed class GenerateCallouts2D : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var generator = RevitAddin.Build().GetService<ICalloutGenerator2D>();
      
      generator.GenerateCallouts2D(commandData.View);
      return Result.Succeeded;
    }
  }
}
