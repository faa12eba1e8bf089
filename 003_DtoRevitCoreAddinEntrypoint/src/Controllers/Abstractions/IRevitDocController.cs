/*
 * Declares queries and a command on Revit documents: the current document, all opened documents,
 * and adding a linked project identifier.
 */
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Application.Common;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Commands.AddDtoProjectId;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.CurrentRevitDocument;
using Dto.Revit.Core.Addin.Application.Features.RevitDoc.Queries.OpenedRevitDocuments;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

internal interface IRevitDocController : IRevitController
{
    Task<CurrentRevitDocumentResponse> GetCurrentRevitDocument(CurrentRevitDocumentRequest request);
    /// <summary>
    /// Unlike GetCurrentRevitDocument, it takes no request, yet it returns the same response type.
    /// </summary>
    Task<CurrentRevitDocumentResponse> EmitCurrentRevitDocument();
    /// <summary>
    /// Takes a raw DtoMessage instead of a typed request.
    /// </summary>
    Task<OpenedRevitDocumentResponse> GetOpenedRevitDocuments(DtoMessage message);
    Task<AddLinkedRevitProjectIdentifierResponse> AddLinkedRevitProjectIdentifier(AddLinkedRevitProjectIdentifierRequest request);
}
