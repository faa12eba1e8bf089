/*
 * Terminal chain handler that ignores the context and always returns ImportingResult.Import, so
 * reaching it means the earlier handlers let the import go ahead.
 */
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

internal sealed class ImportHandler : ChainHandler<ImportingResult>
{
    public override ImportingResult Handle(IChainContext chainContext)
    {
        return ImportingResult.Import;
    }
}
