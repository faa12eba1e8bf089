/*
 * A chain link for BIM component contexts that compares the version stored on the existing family
 * with the latest file version, parsing both as whole numbers. If either side cannot be parsed, a
 * fresh import is forced. Otherwise an existing version equal to or higher than the latest counts
 * as up to date. Other contexts pass to the next handler.
 */
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.BimComponentRevitFile;

internal sealed class BimComponentRevitFileVersionHandler : ChainHandler<ImportingResult>
{
    private readonly IRevitFileVersionist revitFileVersionist;

    public BimComponentRevitFileVersionHandler(IRevitFileVersionist revitFileVersionist)
    {
        this.revitFileVersionist = revitFileVersionist;
    }

    public override ImportingResult Handle(IChainContext chainContext)
    {
        if (chainContext is not BimComponentRevitFileImportContext context)
        {
            return base.Handle(chainContext);
        }

        if (!long.TryParse(
                revitFileVersionist.GetRevitFileVersion(context.ExistingRevitFamily), out long existingFamilyVersion) ||
            !long.TryParse(context.RevitFileVersion, out long latestFamilyVersion))
        {
            return ImportingResult.Import;
        }

        // Example: an existing 12 against a latest 12 gives UpToDate. An existing 11 against a
        // latest 12 gives Outdated.
        bool isUpToDate = existingFamilyVersion >= latestFamilyVersion;

        return isUpToDate ? ImportingResult.UpToDate : ImportingResult.Outdated;
    }
}
