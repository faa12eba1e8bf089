/*
 * Incoming data for a BIM component import. The two tokens default to null, while every other
 * string defaults to empty. ImportBimComponentCommand.FromRequest copies all of these fields.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportBimComponent;

public sealed class ImportBimComponentRequest
{
    public string AuthorizationToken { get; set; }

    public string MembershipToken { get; set; }

    public string RequestId { get; set; } = "";

    public string RevitFileUrl { get; set; } = "";

    public string RevitFamilyName { get; set; } = "";

    public string RevitFileVersion { get; set; } = "";

    public string BimComponentRevitVersion { get; set; } = "";
}
