/*
 * Incoming export request, holding only a request id that is copied into the command.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;

public sealed class ExportDetailLibraryDrawingRequest
{
    public string RequestId { get; set; } = "";
}
