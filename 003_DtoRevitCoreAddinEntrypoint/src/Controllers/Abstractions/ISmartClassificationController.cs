/*
 * Public, unlike the internal controller interfaces beside it, and covers smart classification
 * reads: the design session, its modules, and the company library.
 */
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetModulesForAssembly;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartCompanyLibrary;
using Dto.Revit.Core.Addin.Application.Features.SmartClassification.Queries.GetSmartDesignSession;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

public interface ISmartClassificationController : IRevitController
{
    Task<SmartDesignSessionResponse> GetSmartDesignSession(SmartDesignSessionRequest request);

    /// <summary>
    /// Shares its request and response types with
    /// IRevitDetailDrawingController.GetModulesForAssembly.
    /// </summary>
    Task<GetModulesForAssemblyResponse> GetSmartDesignSessionModules(GetModulesForAssemblyRequest request);
    
    Task<SmartCompanyLibraryResponse> GetSmartCompanyLibrary(SmartCompanyLibraryRequest request);

}
