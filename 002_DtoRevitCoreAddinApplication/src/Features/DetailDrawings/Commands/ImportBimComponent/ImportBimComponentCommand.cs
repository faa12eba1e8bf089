/*
 * Mediator request to import a BIM component Revit file. It carries the file location, the family
 * name, the file version, the component's Revit version and two tokens. FromRequest copies each
 * field unchanged from ImportBimComponentRequest.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportBimComponent;

public sealed class ImportBimComponentCommand : IDtoRequest<ImportBimComponentResponse>
{
    public string RequestId { get; set; }

    public string RevitFileUrl { get; set; }

    public string RevitFamilyName { get; set; }

    public string RevitFileVersion { get; set; }

    /// <summary>
    /// The handler passes this value into the import context as RevitFileRevitVersion.
    /// </summary>
    public string BimComponentRevitVersion { get; set; }

    public string AuthorizationToken { get; set; }

    public string MembershipToken { get; set; }

    /// <summary>
    /// Copies field by field with no checks, so the request's empty-string defaults pass through as
    /// they are.
    /// </summary>
    public static ImportBimComponentCommand FromRequest(ImportBimComponentRequest request)
    {
        return new ImportBimComponentCommand
        {
            RequestId = request.RequestId,
            RevitFileUrl = request.RevitFileUrl,
            RevitFamilyName = request.RevitFamilyName,
            RevitFileVersion = request.RevitFileVersion,
            BimComponentRevitVersion = request.BimComponentRevitVersion,
            AuthorizationToken = request.AuthorizationToken,
            MembershipToken = request.MembershipToken
        };
    }
}
