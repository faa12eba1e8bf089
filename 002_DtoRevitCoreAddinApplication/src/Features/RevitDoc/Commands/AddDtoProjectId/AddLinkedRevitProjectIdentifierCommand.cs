/*
 * Writes an identifier into an open Revit project through IProjectLinker and returns that Guid.
 * The caller names the target by the Title and the hash code string that OpenedRevitDocumentQuery
 * reports. Inside IRevitTask.Run, the handler finds exactly that open project document, has the id
 * set within a Revit transaction, and returns the id with RequestId.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.OpenedRevitDocuments;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;


namespace Dto.Revit.Core.Addin.Application.Features.RevitDoc.Commands.AddDtoProjectId
{
    public class AddLinkedRevitProjectIdentifierCommand : IDtoRequest<AddLinkedRevitProjectIdentifierResponse>
    {
        public string RequestId { get; set; }

        public string HashCode { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Flattens RevitProject into FileName and HashCode; a null RevitProject throws
        /// NullReferenceException.
        /// </summary>
        public static AddLinkedRevitProjectIdentifierCommand FromRequest(AddLinkedRevitProjectIdentifierRequest request)
        {
            return new AddLinkedRevitProjectIdentifierCommand
            {
                RequestId = request.RequestId,
                HashCode = request.RevitProject.HashCode,
                FileName = request.RevitProject.FileName,
            };
        }
    }

    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal sealed class AddLinkedRevitProjectIdentifierCommandHandler : IRequestHandler<AddLinkedRevitProjectIdentifierCommand, AddLinkedRevitProjectIdentifierResponse>
    {
        private readonly IRevitTask revitTask;
        
        private readonly IProjectLinker projectLinker;

        public AddLinkedRevitProjectIdentifierCommandHandler(IRevitTask revitTask, IProjectLinker projectLinker)
        {
            this.revitTask = revitTask;
            this.projectLinker = projectLinker;
        }

        public async Task<AddLinkedRevitProjectIdentifierResponse> Handle(AddLinkedRevitProjectIdentifierCommand request, CancellationToken cancellationToken)
        {
            return await revitTask.Run(uiApp =>
            {
                // Both Title and the GetHashCode string must match; the hash string is built with
                // the same call the opened-documents and current-document queries use. Two open
                // files with the same title are therefore told apart by it. More than one match
                // makes SingleOrDefault throw InvalidOperationException.
                var doc = uiApp.GetOpenedProjectDocuments()
                    .SingleOrDefault(d =>
                        d.Title == request.FileName &&
                        d.GetHashCode().ToString() == request.HashCode);
                // When no open project matches, for example because the file has since been
                // closed, the caller gets a domain error with the code linking_project_not_found.
                if (doc == null)
                {
                    throw new DtoDomainException("linking_project_not_found", "Make sure that you have opened the linking revit project!");
                }

                // SetDocumentId runs inside ActionInTransaction under the name "D.TO Revit Project
                // Linked", and the response built in the lambda is what the handler returns.
                return DtoRevitTransaction.ActionInTransaction(doc, "D.TO Revit Project Linked", () =>
                {
                    Guid id = projectLinker.SetDocumentId(doc);
                    return new AddLinkedRevitProjectIdentifierResponse
                    {
                        RequestId = request.RequestId,
                        DocumentId = id,
                    };
                });
            }, cancellationToken);
        }
    }
    
    public class AddLinkedRevitProjectIdentifierRequest
    {
        public string RequestId { get; set; }

        /// <summary>
        /// The command uses only this project's HashCode and FileName.
        /// </summary>
        public DtoRevitProject RevitProject { get; set; }
    }

    public sealed class AddLinkedRevitProjectIdentifierResponse
    {
        public string RequestId { get; set; }
        
        public Guid DocumentId { get; set; }
    }
}
