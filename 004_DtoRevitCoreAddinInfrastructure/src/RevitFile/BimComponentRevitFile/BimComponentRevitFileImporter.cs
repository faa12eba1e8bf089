/*
 * Brings a BIM component family into the active Revit document and then asks the user to place an
 * instance of it. A handler chain chooses the outcome: first RevitVersionCheckHandler, then a
 * lookup for an existing family with the requested name, then a comparison of the stored and
 * latest file versions. Import then throws if the Revit version is too low. It downloads and loads
 * the .rfa when a fresh import or an update is needed, or it reuses the existing family when that
 * family is up to date. In each of those cases it finishes by prompting for placement.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Application.Revit.RevitOptions;
using Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.BimComponentRevitFile;

internal sealed class BimComponentRevitFileImporter : IBimComponentRevitFileImporter
{
    private readonly IRevitFileProvider revitFileProvider;
    private readonly IRevitContext revitContext;
    private readonly IChainHandler<ImportingResult> chain;

    /// <summary>
    /// Private, so instances come only from BimComponentImportChain, which wires up the handler
    /// chain.
    /// </summary>
    private BimComponentRevitFileImporter(IRevitFileProvider revitFileProvider,
        IRevitContext revitContext, IChainHandler<ImportingResult> firstChain)
    {
        this.revitFileProvider = revitFileProvider;
        this.revitContext = revitContext;
        chain = firstChain;
    }

    public static BimComponentRevitFileImporter BimComponentImportChain(IDtoServiceProvider serviceProvider)
    {
        var revitVersionCheckHandler = new RevitVersionCheckHandler();
        var noExistingFamilyHandler = new NoExistingFamilyHandler();
        var bimComponentRevitFileVersionHandler =
            new BimComponentRevitFileVersionHandler(serviceProvider.GetService<IRevitFileVersionist>());

        // The order matters here. The existing-family handler stores ExistingRevitFamily, which
        // the version handler reads. When no family is found it returns Import itself, so the
        // version handler never runs.
        revitVersionCheckHandler
            .SetNext(noExistingFamilyHandler)
            .SetNext(bimComponentRevitFileVersionHandler);

        return new BimComponentRevitFileImporter(serviceProvider.GetService<IRevitFileProvider>(),
            serviceProvider.GetService<IRevitContext>(),
            revitVersionCheckHandler);
    }

    public async Task Import(BimComponentRevitFileImportContext context)
    {
        ImportingResult result = chain.Handle(context);

        if (Equals(result, ImportingResult.RevitVersionTooLow))
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.RevitVersionTooLow,
                DetailDrawingErrorCodes.RevitVersionTooLowMessage);
        }

        // Import and Outdated both take the same path: download the file, load it, then place it.
        if (Equals(result, ImportingResult.Import))
        {
            PlaceFamily(await ImportBimComponent(context));
            return;
        }

        // UpToDate without a recorded family, or any unlisted result, falls through and neither
        // imports nor places anything.
        if (Equals(result, ImportingResult.UpToDate) && context.ExistingRevitFamily != null)
        {
            PlaceFamily(context.ExistingRevitFamily);
            return;
        }

        if (Equals(result, ImportingResult.Outdated))
        {
            PlaceFamily(await ImportBimComponent(context));
        }
    }

    public async Task<Family> ImportBimComponent(BimComponentRevitFileImportContext context)
    {
        // The file is saved under the family name with the .rfa extension, and the returned path
        // is what LoadFamily reads.
        string destinationPath = await revitFileProvider
            .DownloadRevitFile(context.RevitFileUrl, context.RevitFamilyName, ".rfa",
                context.AuthorizationToken, context.MembershipToken);

        UIDocument activeUiDocument = context.UiApp.ActiveUIDocument;

        Document activeDocument = activeUiDocument.Document;

        // Loading the family changes the document, so it must run inside a transaction. Revit
        // consults the FamilyLoadOptions callback when a family of that name is already loaded, as
        // on the Outdated path.
        return DtoRevitTransaction.ActionInTransaction(activeDocument, "Load Family",
            () =>
            {
                bool isLoaded = activeDocument.LoadFamily(destinationPath,
                        new FamilyLoadOptions(), out Family family);

                if (!isLoaded)
                {
                    throw new DtoDomainException(DetailDrawingErrorCodes.CouldNotLoadRevitFamily,
                        DetailDrawingErrorCodes.CouldNotLoadRevitFamilyMessage);
                }

                return family;
            });
    }

    public void PlaceFamily(Family family)
    {
        // Only Revit's cancellation exception is swallowed here. The DtoDomainException for a
        // missing symbol still reaches the caller.
        try
        {
            // Placement needs a family symbol, so the first symbol belonging to the family is
            // used. A family with no symbols in the document is reported as a load failure.
            var familySymbol = revitContext.GetActiveDocument().Select<FamilySymbol>()
                .FirstOrDefault(symbol => symbol.Family.Id == family.Id);

            if (familySymbol == null)
            {
                throw new DtoDomainException(DetailDrawingErrorCodes.CouldNotLoadRevitFamily,
                    DetailDrawingErrorCodes.CouldNotLoadRevitFamilyMessage);
            }

            revitContext.GetActiveUiDocument().PromptForFamilyInstancePlacement(familySymbol,
                new PromptForFamilyInstancePlacementOptions());
        }
        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
        {
            //do nothing when escape is used to cancel placement
        }
    }
}
