using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Entrypoint.RevitCommands;
using Dto.Revit.Core.Addin.Entrypoint.Services;

namespace Dto.Revit.Core.Addin.Entrypoint;

public sealed class DtoRevitApplication : IExternalApplication
{
    public Result OnStartup(UIControlledApplication application)
    {
        new DtoRibbonService(RevitAddin.Build().GetService<IConfiguration>(), application).AddButtonsToRibbon();
        return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication application) => Result.Succeeded;
}
