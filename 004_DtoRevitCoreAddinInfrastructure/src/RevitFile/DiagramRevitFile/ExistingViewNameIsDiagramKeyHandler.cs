/*
 * Chain guard that throws ViewNameAsRevitFileName when the existing view still carries the
 * downloaded file's name, RevitFileName. Any other name, or a non-diagram context, passes on to
 * the next handler.
 */
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.DiagramRevitFile;

internal sealed class ExistingViewNameIsDiagramKeyHandler : ChainHandler<ImportingResult>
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
        // This is an exact, case-sensitive comparison. It requires ExistingView to be set already,
        // as NoExistingViewHandler does.
        if (importContext.ExistingView.Name == importContext.RevitFileName)
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.ViewNameAsRevitFileName, DetailDrawingErrorCodes.ViewNameAsRevitFileNameMessage);
        }
        
        return base.Handle(importContext);
    }
}
