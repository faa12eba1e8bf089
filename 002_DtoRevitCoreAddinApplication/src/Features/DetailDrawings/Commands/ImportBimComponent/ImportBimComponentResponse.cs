/*
 * Result of a BIM component import, holding only the echoed request id.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportBimComponent;

public sealed class ImportBimComponentResponse
{
    public string RequestId { get; set; }
}
