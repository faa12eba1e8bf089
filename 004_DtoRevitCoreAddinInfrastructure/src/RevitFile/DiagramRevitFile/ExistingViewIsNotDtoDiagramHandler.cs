/*
 * Chain guard that rejects an existing view carrying no version. If ExistingView has no stored
 * version that parses as a long, it throws ViewIsNotOwnedByDto; otherwise it passes the context
 * on. Non-diagram contexts are passed on unchecked.
 */
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.DiagramRevitFile;

internal sealed class ExistingViewIsNotDtoDiagramHandler : ChainHandler<ImportingResult>
{
    private readonly IRevitFileVersionist revitFileVersionist;

    public ExistingViewIsNotDtoDiagramHandler(IRevitFileVersionist revitFileVersionist)
    {
        this.revitFileVersionist = revitFileVersionist;
    }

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
        // GetRevitFileVersion returns an empty string when the view lacks the version field, and
        // TryParse fails on that, so unmarked views throw here. The parsed value itself is
        // discarded.
        if (!long.TryParse(revitFileVersionist.GetRevitFileVersion(importContext.ExistingView), out _))
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.ViewIsNotOwnedByDto, DetailDrawingErrorCodes.ViewIsNotOwnedByDtoMessage);
        }

        return base.Handle(importContext);
    }
}
