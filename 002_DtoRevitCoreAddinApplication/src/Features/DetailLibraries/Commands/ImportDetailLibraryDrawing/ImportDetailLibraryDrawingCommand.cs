/*
 * Carries a request to import one detail library drawing into Revit, and the handler that performs
 * it. FromRequest copies the transport request into the command, and the validator rejects a
 * command that has no DetailDrawing. The handler then packs the drawing's file name, URL and Revit
 * version, together with both tokens, into a LibraryDrawingRevitFileImportContext and awaits
 * ILibraryDrawingRevitFileImporter.Import. The response only echoes RequestId.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Addin.Framework.Validations;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;

namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ImportDetailLibraryDrawing
{
    public sealed class ImportDetailLibraryDrawingCommand : IDtoRequest<ImportDetailLibraryDrawingResponse>
    {
        public string RequestId { get; set; }

        public LibraryDrawingImportParameters DetailDrawing { get; set; }

        public string AuthorizationToken { get; set; }

        public string MembershipToken { get; set; }

        /// <summary>
        /// Copies all four fields from the request as they are; a null request throws
        /// NullReferenceException.
        /// </summary>
        public static ImportDetailLibraryDrawingCommand FromRequest(ImportDetailLibraryDrawingRequest request)
        {
            return new ImportDetailLibraryDrawingCommand
            {
                RequestId = request.RequestId,
                DetailDrawing = request.DetailDrawing,
                AuthorizationToken = request.AuthorizationToken,
                MembershipToken = request.MembershipToken,
            };
        }
    }

    internal sealed class ImportDetailLibraryDrawingCommandHandler : DtoRequestHandler<ImportDetailLibraryDrawingCommand, ImportDetailLibraryDrawingResponse>
    {
        private readonly ILibraryDrawingRevitFileImporter libraryDrawingRevitFileImporter;
        
        /// <summary>
        /// The IRevitTask goes to the base class, which calls RevitHandle with a UIApplication.
        /// </summary>
        public ImportDetailLibraryDrawingCommandHandler(IRevitTask revitTask, ILibraryDrawingRevitFileImporter libraryDrawingRevitFileImporter) : base(revitTask)
        {
            this.libraryDrawingRevitFileImporter = libraryDrawingRevitFileImporter;
        }

        protected override async Task<ImportDetailLibraryDrawingResponse> RevitHandle(Autodesk.Revit.UI.UIApplication uiApp, ImportDetailLibraryDrawingCommand request,
            CancellationToken cancellationToken)
        {
            // Reads DetailDrawing's properties without a null check, so it depends on the
            // validator's rule. Any exception from Import propagates, and then no response is
            // built.
            await libraryDrawingRevitFileImporter.Import(new LibraryDrawingRevitFileImportContext
            {
                UiApp = uiApp,
                RevitFileRevitVersion = request.DetailDrawing.FileRevitVersion,
                RevitFileUrl = request.DetailDrawing.RevitFileUrl,
                RevitFileName = request.DetailDrawing.RevitFileName,
                AuthorizationToken = request.AuthorizationToken,
                MembershipToken = request.MembershipToken,
            });

            // Only RequestId is returned, so a caller learns that the import finished by receiving
            // a response at all.
            return new ImportDetailLibraryDrawingResponse
            {
                RequestId = request.RequestId,
            };
        }
    }

    public sealed class ImportDetailLibraryDrawingRequest
    {
        public string RequestId { get; set; }
        
        public LibraryDrawingImportParameters DetailDrawing { get; set; }

        public string AuthorizationToken { get; set; }

        public string MembershipToken { get; set; }
    }
    
    public sealed class ImportDetailLibraryDrawingResponse
    {
        public string RequestId { get; set; }
    }

    internal sealed class ImportDetailLibraryDrawingValidator : AbstractValidator<ImportDetailLibraryDrawingCommand>
    {
        public ImportDetailLibraryDrawingValidator()
        {
            // Checks DetailDrawing for null only; an empty RevitFileName, RevitFileUrl or
            // FileRevitVersion still passes.
            RuleFor(p => p.DetailDrawing)
                .Must(c => c != null);
        }
    }
    
    public sealed class LibraryDrawingImportParameters
    {
        /// <summary>
        /// The properties default to empty strings, so an instance built without setting them holds
        /// "" and not null.
        /// </summary>
        public string RevitFileName { get; set; } = "";
        
        public string RevitFileUrl { get; set; } = "";
        
        public string FileRevitVersion { get; set; } = "";
    }
}
