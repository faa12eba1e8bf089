/*
 * Extends IChainContext, so the UI application, file version and both tokens can be passed along
 * an IChainHandler chain during an import.
 */
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;

namespace Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;

public interface IRevitFileImportContext : IChainContext
{
    UIApplication UiApp { get; set; }
    string RevitFileRevitVersion { get; set; }
    string AuthorizationToken { get; set; }
    string MembershipToken { get; set; }
}
