/*
 * Exports a linked detail view through the smart design session service. The handler finds the
 * active open project whose linker id equals DocumentId and the view matching ViewUniqueId, then
 * activates that view. It accepts the view only as a detail callout whose parent is a section. The
 * service's export string is returned with the request id.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Services;
using Dto.Revit.Core.Addin.Application.Revit;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession
{
    internal sealed class SmartDesignSessionHandler : DtoRequestHandler<SmartDesignSessionQuery, SmartDesignSessionResponse>
    {
        private readonly IProjectLinker projectLinker;
        private readonly ISmartDesignSessionService smartDesignSessionService;

        public SmartDesignSessionHandler(IRevitTask revitTask, IProjectLinker projectLinker, ISmartDesignSessionService smartDesignSessionService)
            : base(revitTask)
        {
            this.projectLinker = projectLinker;
            this.smartDesignSessionService = smartDesignSessionService;
        }

        protected override async Task<SmartDesignSessionResponse> RevitHandle(UIApplication uiApp, SmartDesignSessionQuery query, CancellationToken cancellationToken)
        {
            // Nothing is really awaited; the async signature is kept while the body runs
            // synchronously.
            await Task.CompletedTask;

            // GET LINKED VIEW INFORMATION 
            var document = DocumentActiveViewValidator.GetActiveAndLinkedDocument(uiApp, query.DocumentId, projectLinker);
            // Throws linked_view_not_found when no view in the document has this unique id.
            var linkedView = DocumentActiveViewValidator.GetLinkedView(document, query.ViewUniqueId);

            // OPEN AND VALIDATE ACTIVE VIEW
            uiApp.ActiveUIDocument.ActiveView = linkedView;

            var calloutView = CalloutView.From(view: linkedView);
            CalloutViewValidator.AssertIsDetail(calloutView);
            CalloutViewValidator.AssertIsParentViewSection(calloutView);

            // The service receives the same view that was just validated as a detail callout.
            var metadata = smartDesignSessionService.ExportView(linkedView);

            // ------ GET RESPONSE ------ // 
            return new SmartDesignSessionResponse
            {
                RequestId = query.RequestId,
                Result = metadata
            };
        }
    }
}
