/*
 * Command that finds its own ribbon button entry by matching its class name against each button's
 * Command value, then opens that entry's Url through the native browser handler. A missing entry
 * or any exception yields Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Entrypoint.WebBrowser;
using System;
using System.Linq;

namespace Dto.Revit.Core.Addin.Entrypoint.RevitCommands
{
  [Transaction(TransactionMode.Manual)]
  sealed class OpenTutorialVideos : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      try
      {
        var configuration = RevitAddin.Build().GetService<IConfiguration>();

        var command = nameof(OpenTutorialVideos);
        // FirstOrDefault means that if several entries share this command, only the first one's
        // Url is opened.
        var tutorialsConfiguration = configuration.RibbonButtons.FirstOrDefault(x => x.Command == command);

        // Without a matching entry the command fails with message left unchanged.
        if (tutorialsConfiguration == null) return Result.Failed;

        NativeBrowserHandler.OpenBrowser(tutorialsConfiguration.Url);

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
