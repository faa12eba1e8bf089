/*
 * Declares asynchronous export and import of detail library drawings, each taking one request
 * object and returning one response; as an IRevitController it can be handed to the web browser
 * builder.
 */
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ExportDetailLibraryDrawing;
using Dto.Revit.Core.Addin.Application.Features.DetailLibraries.Commands.ImportDetailLibraryDrawing;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

internal interface IDetailLibraryController : IRevitController
{
    Task<ExportDetailLibraryDrawingResponse> ExportDetailLibraryDrawing(ExportDetailLibraryDrawingRequest request);

    Task<ImportDetailLibraryDrawingResponse> ImportDetailLibraryDrawing(ImportDetailLibraryDrawingRequest request);
}
