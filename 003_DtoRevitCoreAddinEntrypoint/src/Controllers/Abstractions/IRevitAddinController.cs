/*
 * Declares what can be asked of the add-in itself: whether it is compatible, and which file types
 * it supports.
 */
using System.Threading.Tasks;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.CheckIfAddinIsCompatible;
using Dto.Revit.Core.Addin.Application.Features.RevitAddin.Queries.SupportedFileTypes;

namespace Dto.Revit.Core.Addin.Entrypoint.Controllers.Abstractions;

internal interface IRevitAddinController : IRevitController
{
    Task<CheckIfAddinIsCompatibleResponse> CheckIfAddinIsCompatible(CheckIfAddinIsCompatibleRequest request);
    /// <summary>
    /// Named CanImportFileType, but it takes and returns the SupportedFileTypes request and
    /// response types.
    /// </summary>
    Task<SupportedFileTypesResponse> CanImportFileType(SupportedFileTypesRequest request);
}
