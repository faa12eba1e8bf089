/*
 * Result of a diagram import, holding the echoed request id and a Result string.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportDiagram;

public sealed class ImportDiagramResponse
{
    public string RequestId { get; set; }

    public string Result { get; set; }
}
