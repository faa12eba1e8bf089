/*
 * Chain handler that looks in the active document for a drafting view named ImportingViewName or
 * RevitFileName. If it finds none, it returns Import and ends the chain. If it finds one, it
 * stores that view in ExistingView for later handlers and passes on.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.DiagramRevitFile;

internal sealed class NoExistingViewHandler : ChainHandler<ImportingResult>
{
    public override ImportingResult Handle(IChainContext context)
    {
        if (context is not DiagramRevitFileImportContext importContext)
        {
            return base.Handle(context);
        }

        return Handle(importContext);
    }

    private ImportingResult Handle(DiagramRevitFileImportContext importContext)
    {
        // FirstOrDefault takes the first match in collector order, so when views exist under both
        // names only one of them is stored.
        var existingView = new FilteredElementCollector(importContext.UiApp.GetActiveDocument())
            .OfClass(typeof(ViewDrafting))
            .Cast<ViewDrafting>()
            .FirstOrDefault(vd => vd.Name == importContext.ImportingViewName || vd.Name == importContext.RevitFileName);
        
        if (existingView is null)
        {
            return ImportingResult.Import;
        }

        importContext.ExistingView = existingView;
        return base.Handle(importContext);
    }
}
