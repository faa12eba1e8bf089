/*
 * Declares the detail drawing operations offered as an IRevitController: reading smart
 * classification geometry and assembly modules, importing a diagram view or a BIM component, and
 * generating 2D callouts.
 */
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.GenerateCallouts2D;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportBimComponent;
using Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.ImportDiagram;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

internal interface IRevitDetailDrawingController : IRevitController
{
    /// <summary>
    /// Uses the same request and response types as
    /// ISmartClassificationController.GetSmartDesignSession, and GetModulesForAssembly below
    /// matches that interface's GetSmartDesignSessionModules in signature.
    /// </summary>
    Task<SmartDesignSessionResponse> GetSmartClassificationGeometry(SmartDesignSessionRequest request);

    Task<GetModulesForAssemblyResponse> GetModulesForAssembly(GetModulesForAssemblyRequest request);

    Task<ImportDiagramResponse> ImportDiagramView(ImportDiagramRequest request);

    Task<ImportBimComponentResponse> ImportBimComponent(ImportBimComponentRequest request);

    Task<GenerateCallouts2DResponse> GenerateCallouts2D(GenerateCallouts2DRequest request);
}
