/*
 * Export result: whether the active view was a drafting view, a 3D flag, and the exported drawing,
 * which is null when the view was not supported.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;

public sealed class ExportDetailLibraryDrawingResponse
{
    public string RequestId { get; set; } = "";

    public bool IsSupportedViewType { get; set; }

    public bool Contains3DElements { get; set; }

    public DetailLibraryDrawingViewModel DetailDrawing { get; set; }
}
