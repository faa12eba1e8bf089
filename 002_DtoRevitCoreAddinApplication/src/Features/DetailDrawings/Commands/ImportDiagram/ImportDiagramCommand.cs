/*
 * Mediator request to import a diagram from a Revit file. It carries the target view name, the
 * file location, name and version, the diagram's Revit version and two tokens. FromRequest copies
 * every field one-to-one from ImportDiagramRequest.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportDiagram;

public sealed class ImportDiagramCommand : IDtoRequest<ImportDiagramResponse>
{
    public string RequestId { get; set; }

    public string DiagramKey { get; set; }

    public string ImportingViewName { get; set; }

    public string RevitFileUrl { get; set; }

    public string RevitFileName { get; set; }

    public string RevitFileVersion { get; set; }

    /// <summary>
    /// The handler passes this value on as RevitFileRevitVersion in the import context.
    /// </summary>
    public string DiagramRevitVersion { get; set; }

    public string AuthorizationToken { get; set; }

    public string MembershipToken { get; set; }

    /// <summary>
    /// Copies with no checks, so empty strings from the request's defaults reach the command
    /// unchanged.
    /// </summary>
    public static ImportDiagramCommand FromRequest(ImportDiagramRequest request)
    {
        return new ImportDiagramCommand
        {
            RequestId = request.RequestId,
            DiagramKey = request.DiagramKey,
            ImportingViewName = request.ImportingViewName,
            RevitFileUrl = request.RevitFileUrl,
            RevitFileName = request.RevitFileName,
            RevitFileVersion = request.RevitFileVersion,
            DiagramRevitVersion = request.DiagramRevitVersion,
            AuthorizationToken = request.AuthorizationToken,
            MembershipToken = request.MembershipToken
        };
    }
}
