/*
 * Holds the file paths and the Revit file name of a library drawing, each defaulting to an empty
 * string.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.DTOs
{
    public sealed class ExportedLibraryDrawing
    {
        public string ThumbnailFilePath { get; set; } = "";
        
        public string RevitFilePath { get; set; } = "";

        public string RevitFileName { get; set; } = "";
    }
}
