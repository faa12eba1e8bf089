/*
 * Exports the active drafting view through the smart company library service and returns the
 * exported string together with the request id. Unlike the other smart classification handlers, it
 * takes no document or view id and works on whichever view is active.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Services;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary
{
    internal sealed class SmartCompanyLibraryHandler : DtoRequestHandler<SmartCompanyLibraryQuery, SmartCompanyLibraryResponse>
    {
        private readonly ISmartCompanyLibraryService smartCompanyLibraryService;

        public SmartCompanyLibraryHandler(IRevitTask revitTask, ISmartCompanyLibraryService smartCompanyLibraryService)
            : base(revitTask)
        {
            this.smartCompanyLibraryService = smartCompanyLibraryService;
        }

        protected override async Task<SmartCompanyLibraryResponse> RevitHandle(UIApplication uiApp, SmartCompanyLibraryQuery query, CancellationToken cancellationToken)
        {
            await Task.CompletedTask;

            // VALIDATE CURRENT DOCUMENT
            var doc = uiApp.GetActiveDocument();
            // Family documents are rejected first, using the shared detail drawing error code.
            DocumentActiveViewValidator.AssertDocumentIsProject(doc);

            // The as-cast yields null for any view that is not a ViewDrafting. That null becomes
            // the OnlyInViewDrafting domain error rather than a cast exception.
            var currentView = uiApp.GetActiveView() as Autodesk.Revit.DB.ViewDrafting;
            if (currentView == null)
            {
                throw new DtoDomainException(errorCode: DetailDrawings.ErrorCodes.DetailDrawingErrorCodes.OnlyInViewDrafting, message: DetailDrawings.ErrorCodes.DetailDrawingErrorCodes.OnlyInViewDraftingMessage);
            }

            // Whatever string the service returns is passed through unchanged as Result.
            var metadata = smartCompanyLibraryService.ExportView(currentView);

            // ------ GET RESPONSE ------ // 
            return new SmartCompanyLibraryResponse
            {
                RequestId = query.RequestId,
                Result = metadata
            };
        }
    }
}
