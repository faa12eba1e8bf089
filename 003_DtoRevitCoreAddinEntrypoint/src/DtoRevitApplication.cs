using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Entrypoint.RevitCommands;
using Dto.Revit.Core.Addin.Entrypoint.Services;

namespace Dto.Revit.Core.Addin.Entrypoint;

public sealed class DtoRevitApplication : IExternalApplication
{
    public Result OnStartup(UIControlledApplication application)
    {
        var serviceProvider = RevitAddin.Build();
        // Revit lets an ExternalEvent be created only within an API call: the IRevitTask singleton creates its
        // ExternalEvent when first made, so make it here, not at the first controller call on the browser's thread.
        serviceProvider.GetService<IRevitTask>();
        new DtoRibbonService(serviceProvider.GetService<IConfiguration>(), application).AddButtonsToRibbon();
        return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication application) => Result.Succeeded;
}
