/*
 * Mediator request to export the active drafting view as a library drawing. It carries only the
 * request id, which FromRequest copies from ExportDetailLibraryDrawingRequest.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;

public sealed class ExportDetailLibraryDrawingCommand : IDtoRequest<ExportDetailLibraryDrawingResponse>
{
    public string RequestId { get; set; } = "";

    public static ExportDetailLibraryDrawingCommand FromRequest(ExportDetailLibraryDrawingRequest request)
    {
        return new ExportDetailLibraryDrawingCommand
        {
            RequestId = request.RequestId
        };
    }
}
