/*
 * Imports a diagram drafting view from a remote Revit file. Import runs the handler chain first:
 * RevitVersionTooLow becomes a domain exception, Import triggers the download, and any other
 * result ends the call with nothing changed. ImportDiagram downloads the file to a temp .rvt,
 * opens and activates that document, finds the drafting view named RevitFileName, and renames it
 * to "DTO_" plus ImportingViewName inside a transaction. That view is then made active. The
 * constructor is private, so instances come only from DiagramImportChain.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.DiagramRevitFile;

internal sealed class DiagramRevitFileImporter : IDiagramRevitFileImporter
{
    private readonly IRevitFileProvider revitFileProvider;
    private readonly IRevitContext revitContext;
    private readonly IChainHandler<ImportingResult> chain;

    private DiagramRevitFileImporter(
        IRevitFileProvider revitFileProvider,
        IRevitContext revitContext,
        IChainHandler<ImportingResult> firstChain
    )
    {
        this.revitFileProvider = revitFileProvider;
        this.revitContext = revitContext;
        chain = firstChain;
    }
    
    /// <summary>
    /// Factory the container calls. The chain starts at the version check, and its pass-through
    /// leads to ImportHandler.
    /// </summary>
    public static DiagramRevitFileImporter DiagramImportChain(IDtoServiceProvider serviceProvider)
    {
        var revitVersionCheckHandler = new RevitVersionCheckHandler();
        var importHandler = new ImportHandler();
        
        revitVersionCheckHandler.SetNext(importHandler);
        importHandler.SetNext(revitVersionCheckHandler);

        return new DiagramRevitFileImporter(
            serviceProvider.GetService<IRevitFileProvider>(),
            serviceProvider.GetService<IRevitContext>(),
            revitVersionCheckHandler
        );
    }

    public async Task Import(DiagramRevitFileImportContext context)
    {
        // The result is whatever the first handler returns instead of delegating.
        var result = chain.Handle(context);
        if (Equals(result, ImportingResult.RevitVersionTooLow))
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.RevitVersionTooLow, DetailDrawingErrorCodes.RevitVersionTooLowMessage);
        }

        // Only Import downloads anything; UpToDate, Outdated or any other value returns without
        // touching documents.
        if (Equals(result, ImportingResult.Import))
        {
            ActivateImportedView(await ImportDiagram(context));
        }
    }

    private async Task<ViewDrafting> ImportDiagram(DiagramRevitFileImportContext context)
    {
        // A fresh GUID as the file name gives each import a distinct name from which the temp path
        // is built.
        var revitFilePath = await revitFileProvider.DownloadRevitFile(context.RevitFileUrl, Guid.NewGuid().ToString(), ".rvt", context.AuthorizationToken, context.MembershipToken);
        var importedDoc = DocumentUtils.OpenAndActivateDocument(revitContext.GetUiApplication(), revitFilePath);
            
        // The opened file's drafting view is found by an exact name match with RevitFileName.
        // Without it nothing can be renamed or activated, so the import fails with
        // CouldNotImportDiagram.
        var importedView = importedDoc.Document.Select<ViewDrafting>().FirstOrDefault(vd => vd.Name == context.RevitFileName);
        if (importedView is null)
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.CouldNotImportDiagram, DetailDrawingErrorCodes.CouldNotImportDiagramMessage);
        }
        
        // Renaming changes the document, so it runs in a transaction. Revit's ArgumentException
        // from the name setter is turned into ViewIsNotOwnedByDto, which carries the original
        // exception.
        DtoRevitTransaction.ActionInTransaction(importedDoc.Document, "Target View Rename", () =>
        {
            try
            {
                importedView.Name = "DTO_" + context.ImportingViewName;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException e)
            {
                throw new DtoDomainException(DetailDrawingErrorCodes.ViewIsNotOwnedByDto, DetailDrawingErrorCodes.ViewIsNotOwnedByDtoMessage, e);
            }
            return true;
        });
        
        return importedView;
    }

    private void ActivateImportedView(ViewDrafting viewDrafting)
    {
        // Assigns the imported view to the active UI document that revitContext returns.
        revitContext.GetActiveUiDocument().ActiveView = viewDrafting;
    }
}
