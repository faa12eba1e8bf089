/*
 * Lists the project documents open in Revit with their project information, linked id, title,
 * Revit version and hash code. Inside IRevitTask.Run, the handler takes GetOpenedProjectDocuments
 * and maps each one to a DtoRevitProject. The HashCode and FileName it reports are the pair
 * AddLinkedRevitProjectIdentifierCommand later needs to find the same document again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;


namespace Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.OpenedRevitDocuments
{
    /// <summary>
    /// ClientName and ProjectNumber start as null while the other properties default to empty, but
    /// the handler sets all four project fields with "" fallbacks.
    /// </summary>
    public sealed class DtoRevitProject
    {
        public string ClientName { get; set; }

        public string ProjectAddress { get; set; } = "";

        public string ProjectName { get; set; } = "";

        public string ProjectNumber { get; set; }
        
        public string DocumentId { get; set; } = "";

        public string FileName { get; set; } = "";

        public string RevitVersion { get; set; } = "";
        
        public string HashCode { get; set; } = "";
    }
    
    public class OpenedRevitDocumentQuery : IDtoRequest<OpenedRevitDocumentResponse>
    {
        public string RequestId { get; set; } = "";
    }


    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal sealed class OpenedRevitDocumentQueryHandler : IRequestHandler<OpenedRevitDocumentQuery, OpenedRevitDocumentResponse>
    {
        private readonly IRevitTask revitTask;

        private readonly IProjectLinker projectLinker;

        public OpenedRevitDocumentQueryHandler(IRevitTask revitTask, IProjectLinker projectLinker)
        {
            this.revitTask = revitTask;
            this.projectLinker = projectLinker;
        }

        public async Task<OpenedRevitDocumentResponse> Handle(OpenedRevitDocumentQuery request, CancellationToken cancellationToken)
        {
            return await revitTask.Run(uiApp =>
            {
                IReadOnlyList<Document> projectDocuments = uiApp.GetOpenedProjectDocuments();
                // A document without ProjectInformation gets empty strings for the four project
                // fields instead of throwing. projectLinker supplies each DocumentId. RevitVersion
                // comes from the shared Application, so every entry has the same value. ToArray
                // builds the array inside revitTask.Run rather than when Projects is later
                // enumerated.
                return new OpenedRevitDocumentResponse
                {
                    RequestId = request.RequestId,
                    Projects = projectDocuments.Select(d =>
                        new DtoRevitProject
                        {
                            ClientName = d.ProjectInformation?.ClientName ?? "",
                            ProjectAddress = d.ProjectInformation?.Address ?? "",
                            ProjectName = d.ProjectInformation?.Name ?? "",
                            ProjectNumber = d.ProjectInformation?.Number ?? "",
                            
                            DocumentId = projectLinker.GetDocumentId(d).ToString(),
                            FileName = d.Title,
                            RevitVersion = d.Application.VersionName,
                            HashCode = d.GetHashCode().ToString(),
                        }).ToArray(),
                };
            }, cancellationToken);
        }
    }

    public sealed class OpenedRevitDocumentResponse
    {
        public IReadOnlyList<DtoRevitProject> Projects { get; set; }

        public string RequestId { get; set; } = "";
    }
}
