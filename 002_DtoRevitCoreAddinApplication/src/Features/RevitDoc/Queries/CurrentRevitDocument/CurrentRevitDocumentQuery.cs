/*
 * Identifies the document active in Revit, so a caller can match it against the project list.
 * Inside IRevitTask.Run, the handler reads the active document and returns its GetHashCode string,
 * the same value OpenedRevitDocumentQuery reports and AddLinkedRevitProjectIdentifierCommand
 * matches on. For project documents only, it also returns the id that IProjectLinker reads from
 * the document.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.CurrentRevitDocument
{
    public class CurrentRevitDocumentQuery : IDtoRequest<CurrentRevitDocumentResponse>
    {
        public string RequestId { get; set; }

        public static CurrentRevitDocumentQuery FromRequest(CurrentRevitDocumentRequest request)
        {
            return new CurrentRevitDocumentQuery
            {
                RequestId = request.RequestId,
            };
        }
    }
    
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal sealed class CurrentRevitDocumentQueryHandler : IRequestHandler<CurrentRevitDocumentQuery, CurrentRevitDocumentResponse>
    {
        private readonly IRevitTask revitTask;

        private readonly IProjectLinker projectLinker;

        public CurrentRevitDocumentQueryHandler(IRevitTask revitTask, IProjectLinker projectLinker)
        {
            this.revitTask = revitTask;
            this.projectLinker = projectLinker;
        }

        public async Task<CurrentRevitDocumentResponse> Handle(CurrentRevitDocumentQuery request, CancellationToken cancellationToken)
        {
            return await revitTask.Run(uiApp =>
            {
                var doc = uiApp.GetActiveDocument();
                // A family document gets an empty DocumentId and projectLinker is not called, but
                // the hash code is still filled in.
                if (doc.IsFamilyDocument)
                {
                    return new CurrentRevitDocumentResponse
                    {
                        RequestId = request.RequestId,
                        DocumentId = "",
                        HashCode = doc.GetHashCode().ToString(),
                    };
                }

                // For a project document, DocumentId is whatever GetDocumentId returns, converted
                // with ToString.
                return new CurrentRevitDocumentResponse
                {
                    RequestId = request.RequestId,
                    DocumentId = projectLinker.GetDocumentId(doc).ToString(),
                    HashCode = doc.GetHashCode().ToString(),
                };
            }, cancellationToken);
        }
    }

    public class CurrentRevitDocumentRequest
    {
        /// <summary>
        /// Defaults to empty, so a request built without an id still passes a non-null RequestId
        /// into the query.
        /// </summary>
        public string RequestId { get; set; } = string.Empty;
    }

    public sealed class CurrentRevitDocumentResponse
    {
        public  string RequestId { get; set; }
        
        /// <summary>
        /// Empty rather than null when there is no id, as for family documents.
        /// </summary>
        public  string DocumentId { get; set; } = "";
        
        public  string HashCode { get; set; } = "";
    }
}
