/*
 * Imports a library drawing by opening a downloaded Revit file. The chain built by
 * LibraryDrawingImportChain runs the version check and then ImportHandler. RevitVersionTooLow
 * becomes a domain exception, while Import downloads the file and opens and activates it as a
 * document. Unlike the diagram importer, no view is located, renamed or activated, and the
 * constructor is public.
 */
using Dto.Revit.Addin.Framework.InversionOfControlContainer.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Infrastructure.RevitFile.CommonRevitFile;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitFile.LibraryDrawingRevitFile;

internal sealed class LibraryDrawingRevitFileImporter : ILibraryDrawingRevitFileImporter
{
    private readonly IRevitFileProvider revitFileProvider;
    private readonly IRevitContext revitContext;
    private readonly IChainHandler<ImportingResult> chain;

    public LibraryDrawingRevitFileImporter(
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
    /// The handler chain is the version check followed by ImportHandler, so a compatible file
    /// passes through to ImportHandler's Import result.
    /// </summary>
    public static LibraryDrawingRevitFileImporter LibraryDrawingImportChain(IDtoServiceProvider serviceProvider)
    {
        var revitVersionCheckHandler = new RevitVersionCheckHandler();
        var importHandler = new ImportHandler();
        
        revitVersionCheckHandler.SetNext(importHandler);

        return new LibraryDrawingRevitFileImporter(
            serviceProvider.GetService<IRevitFileProvider>(),
            serviceProvider.GetService<IRevitContext>(),
            revitVersionCheckHandler
        );
    }

    public async Task Import(LibraryDrawingRevitFileImportContext context)
    {
        var result = chain.Handle(context);
        // Any result other than these two ends the call with nothing opened.
        if (Equals(result, ImportingResult.RevitVersionTooLow))
        {
            throw new DtoDomainException(DetailDrawingErrorCodes.RevitVersionTooLow, DetailDrawingErrorCodes.RevitVersionTooLowMessage);
        }

        if (Equals(result, ImportingResult.Import))
        {
            // The temp file is named after RevitFileName, not after a fresh GUID as in the diagram
            // importer.
            var revitFilePath = await revitFileProvider.DownloadRevitFile(
                context.RevitFileUrl,
                context.RevitFileName,
                ".rvt",
                context.AuthorizationToken,
                context.MembershipToken);

            DocumentUtils.OpenAndActivateDocument(revitContext.GetUiApplication(), revitFilePath);
        }
    }
}
