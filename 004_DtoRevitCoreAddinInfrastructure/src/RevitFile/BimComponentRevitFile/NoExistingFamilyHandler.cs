/*
 * A chain link that looks for a family in the active document whose name exactly equals the
 * requested family name. If none exists, it ends the chain with Import. Otherwise it stores the
 * family on the context for later links and passes control on. Other contexts pass through
 * untouched.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.BimComponentRevitFile;

internal sealed class NoExistingFamilyHandler : ChainHandler<ImportingResult>
{
    public override ImportingResult Handle(IChainContext chainContext)
    {
        if (chainContext is not BimComponentRevitFileImportContext context)
        {
            return base.Handle(chainContext);
        }

        var family = context.UiApp.ActiveUIDocument.Document.Select<Family>()
            .FirstOrDefault(fs => fs.Name == context.RevitFamilyName);

        if (family == null)
        {
            return ImportingResult.Import;
        }

        context.ExistingRevitFamily = family;

        return base.Handle(context);
    }
}
