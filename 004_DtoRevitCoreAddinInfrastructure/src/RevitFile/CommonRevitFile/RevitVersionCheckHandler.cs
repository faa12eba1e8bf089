/*
 * Chain handler that stops an import when the running Revit cannot open the file. It builds the
 * current version from the application's VersionNumber and returns RevitVersionTooLow if that
 * version is not compatible with the context's RevitFileRevitVersion. Contexts that are not
 * IRevitFileImportContext, and compatible ones, pass on through base.Handle.
 */
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitServices;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

internal sealed class RevitVersionCheckHandler : ChainHandler<ImportingResult>
{
    public override ImportingResult Handle(IChainContext chainContext)
    {
        if (chainContext is not IRevitFileImportContext importContext)
        {
            return base.Handle(chainContext);
        }

        var revitVersion = RevitVersion.CurrentRevit(importContext.UiApp.Application.VersionNumber, "");
        if (!revitVersion.IsCompatible(importContext.RevitFileRevitVersion))
        {
            return ImportingResult.RevitVersionTooLow;
        }

        return base.Handle(importContext);
    }
}
