/*
 * Terminal chain handler that decides whether an existing diagram view needs refreshing. It reads
 * the version stored on ExistingView, which an earlier handler must have set, and the incoming
 * RevitFileVersion, and parses both as long. If either fails to parse, it returns Import.
 * Otherwise it never delegates and returns UpToDate or Outdated.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.DiagramRevitFile;

internal sealed class DiagramRevitFileVersionHandler : ChainHandler<ImportingResult>
{
    private readonly IRevitFileVersionist revitFileVersionist;

    public DiagramRevitFileVersionHandler(IRevitFileVersionist revitFileVersionist)
    {
        this.revitFileVersionist = revitFileVersionist;
    }
    
    public override ImportingResult Handle(IChainContext context)
    {
        if (context is not DiagramRevitFileImportContext importContext)
        {
            return base.Handle(context);
        }

        if (!long.TryParse(revitFileVersionist.GetRevitFileVersion(importContext.ExistingView), out var existingViewVersion)
            || !long.TryParse(importContext.RevitFileVersion, out var importingRevitFileVersion))
        {
            return ImportingResult.Import;
        }

        // Equal versions count as up to date. Example: stored 1700000500 with incoming 1700000000
        // gives UpToDate; stored 1700000000 with incoming 1700000500 gives Outdated.
        if (existingViewVersion >= importingRevitFileVersion)
        {
            return ImportingResult.UpToDate;
        }

        return ImportingResult.Outdated;
    }
}
