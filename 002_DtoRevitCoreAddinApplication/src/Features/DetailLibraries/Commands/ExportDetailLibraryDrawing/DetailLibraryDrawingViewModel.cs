/*
 * Exported drawing payload: the Revit file and the thumbnail as base64 text, plus the file name
 * and the Revit version name.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;

public sealed class DetailLibraryDrawingViewModel
{
    public string RevitFile { get; set; } = "";

    public string ThumbnailFile { get; set; } = "";

    public string RevitFileName { get; set; } = "";

    public string RevitVersion { get; set; } = "";
}
