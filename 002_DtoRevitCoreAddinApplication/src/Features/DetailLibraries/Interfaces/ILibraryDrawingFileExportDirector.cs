/*
 * Saves one drafting view from a source document as a library drawing and returns the exported
 * result.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.DTOs;

namespace Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Interfaces;

public interface ILibraryDrawingFileExportDirector
{
    ExportedLibraryDrawing SaveLibraryDrawing(Document sourceDocument, ViewDrafting draftingView);
}
