/*
 * Incoming data for a diagram import. AuthorizationToken and MembershipToken default to null and
 * the other strings default to empty. ImportDiagramCommand.FromRequest copies every field.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportDiagram;

public sealed class ImportDiagramRequest
{
    public string AuthorizationToken { get; set; }

    public string MembershipToken { get; set; }

    public string RequestId { get; set; } = "";

    public string ImportingViewName { get; set; } = "";

    public string DiagramKey { get; set; } = "";

    public string RevitFileName { get; set; } = "";

    public string RevitFileUrl { get; set; } = "";

    public string RevitFileVersion { get; set; } = "";

    public string DiagramRevitVersion { get; set; } = "";
}
