/*
 * Lists the detail and drafting views of the active Revit document. FromRequest turns each
 * selected string into a RevitViewType. Inside revitTask.Run, the handler returns an empty list
 * for family documents. Otherwise it walks GetViews and converts each domain RevitView into a
 * RevitViewContractModel. GetViews is a lazy iterator, so the ToArray call inside the callback is
 * what makes the document reads happen there.
 */
#region Usings
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitViews.ViewModels;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;
using Dto.Revit.Core.Addin.Domain.RevitViews;
#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.GetRevitViews
{
    public sealed class RevitViewsQuery : IDtoRequest<RevitViewsResponse>
    {
        public string? RequestId { get; set; }

        /// <summary>
        /// Defaults to an empty list, which makes GetViews yield nothing and the response carry no
        /// views.
        /// </summary>
        public IReadOnlyList<RevitViewType> Select { get; set; } = new List<RevitViewType>();

        public static RevitViewsQuery FromRequest(RevitViewsRequest request)
        {
            return new RevitViewsQuery
            {
                RequestId = request.RequestId,
                Select = request.Select.Select(s => new RevitViewType(s)).ToArray()
            };
        }
    }

    [Transaction(TransactionMode.Manual)]
    internal sealed class RevitViewsQueryHandler : IRequestHandler<RevitViewsQuery, RevitViewsResponse>
    {
        private readonly IRevitTask revitTask;
        private readonly IProjectLinker projectLinker;

        public RevitViewsQueryHandler(IRevitTask revitTask, IProjectLinker projectLinker)
        {
            this.revitTask = revitTask;
            this.projectLinker = projectLinker;
        }

        public async Task<RevitViewsResponse> Handle(RevitViewsQuery request, CancellationToken cancellationToken)
        {
            return await revitTask.Run(uiApp =>
            {
                var activeDocument = uiApp.GetActiveDocument();

                if (activeDocument.IsFamilyDocument)
                {
                    return new RevitViewsResponse
                    {
                        RequestId = request.RequestId,
                        Views = new List<RevitViewContractModel>()
                    };
                }

                // Family documents return before this point, so GetViews only runs on non-family
                // documents.
                var revitViews = GetViews(activeDocument, request.Select);

                return new RevitViewsResponse
                {
                    RequestId = request.RequestId,
                    Views = revitViews.Select(v => new RevitViewContractModel
                    {
                        ViewId = v.ViewId,
                        ViewUniqueId = v.ViewUniqueId,
                        ViewName = v.ViewName,
                        DocumentId = v.DocumentId,
                        ViewType = v.ViewType.Value
                    }).ToArray()
                };
            }, cancellationToken);
        }

        /// <summary>
        /// Yields all detail views first, then all drafting views, for the types listed. Contains
        /// relies on RevitViewType equality, so repeating a type in the list does not repeat its
        /// views. Any other type in the list adds nothing.
        /// </summary>
        private IEnumerable<RevitView> GetViews(Document activeDocument, IReadOnlyList<RevitViewType> revitViewTypes)
        {
            if (revitViewTypes.Contains(RevitViewType.DetailView))
            {
                var detailViews = activeDocument.GetDetailViews();
                foreach (var detailView in detailViews)
                {
                    yield return detailView.ToRevitView(projectLinker);
                }
            }

          

            if (revitViewTypes.Contains(RevitViewType.DraftingView))
            {
                var draftingViews = activeDocument.GetDraftingViews();
                foreach (var draftingView in draftingViews)
                {
                    yield return draftingView.ToRevitView(projectLinker);
                }
            }
        }
    }
}
