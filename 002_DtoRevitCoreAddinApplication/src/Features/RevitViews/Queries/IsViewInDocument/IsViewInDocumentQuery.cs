/*
 * Checks whether a view with a given unique id exists in the active Revit document. FromRequest
 * copies the view id and the request id into the query. The handler runs the check inside
 * revitTask.Run and returns the boolean together with the request id.
 */
#region Usings

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

#endregion

namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Queries.IsViewInDocument
{
    public class IsViewInDocumentQuery : IDtoRequest<IsViewInDocumentResponse>
    {
        public string? RequestId { get; set; }
        /// <summary>
        /// Initialised with null!, so it holds null until set; FromRequest copies whatever the
        /// request carried.
        /// </summary>
        public string ViewUniqueId { get; set; } = null!;

        public static IsViewInDocumentQuery FromRequest(IsViewInDocumentRequest request)
        {
            return new IsViewInDocumentQuery()
            {
                RequestId = request.RequestId,
                ViewUniqueId = request.ViewUniqueId
            };
        }
    }

    [Transaction(TransactionMode.Manual)]
    internal sealed class IsViewInDocumentQueryHandler : IRequestHandler<IsViewInDocumentQuery, IsViewInDocumentResponse>
    {
        private readonly IRevitTask revitTask;

        public IsViewInDocumentQueryHandler(IRevitTask revitTask)
        {
            this.revitTask = revitTask;
        }

        public async Task<IsViewInDocumentResponse> Handle(IsViewInDocumentQuery request, CancellationToken cancellationToken)
        {
            return await revitTask.Run(uiApp =>
            {
                // Unlike the other view queries, this one makes no family-document check; the
                // lookup runs on whatever document is active.
                var activeDocument = uiApp.GetActiveDocument();
                var isViewInDocument = activeDocument.IsViewUniqueIdInDocument(request.ViewUniqueId);

                return new IsViewInDocumentResponse
                {
                    RequestId = request.RequestId,
                    IsViewInDocument = isViewInDocument
                };
            }, cancellationToken);
        }
    }
}
