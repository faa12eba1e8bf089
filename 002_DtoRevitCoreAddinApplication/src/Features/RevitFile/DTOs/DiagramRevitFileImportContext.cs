/*
 * Carries what one diagram import needs: the UI application, target view name, file URL, name and
 * versions, both tokens, and an existing drafting view.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;
using Dto.Revit.Core.Addin.Application.Features.RevitFile.Interfaces;

namespace Dto.Revit.Core.Addin.Application.Features.RevitFile.DTOs
{
    public sealed class DiagramRevitFileImportContext : IRevitFileImportContext
    {
        public UIApplication UiApp { get; set; }

        public string ImportingViewName { get; set; }

        public string RevitFileUrl { get; set; }

        public string RevitFileName { get; set; }

        public string RevitFileVersion { get; set; }

        public string RevitFileRevitVersion { get; set; }

        public string AuthorizationToken { get; set; }

        public string MembershipToken { get; set; }

        /// <summary>
        /// Typed as ViewDrafting, so only a drafting view can be given; it stays null unless set.
        /// </summary>
        public ViewDrafting ExistingView { get; set; }
    }
}
