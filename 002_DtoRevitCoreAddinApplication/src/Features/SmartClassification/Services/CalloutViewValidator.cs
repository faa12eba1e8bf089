/*
 * Guards that a linked view is a usable callout: the callout itself must be of Detail view type
 * and its parent of Section view type. Each check throws a DtoDomainException with a fixed error
 * code and message instead of returning a result. Callers therefore just call the checks in
 * sequence.
 */
using Autodesk.Revit.DB;
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Revit;
using Dto.Revit.Core.Addin.Application.Revit.Extensions;

namespace Dto.Revit.Core.Addin.Application.Features.SmartClassification.Services
{
    internal sealed class CalloutViewValidator
    {
        public static void AssertIsDetail(CalloutView calloutView)
        {
            if (calloutView.GetCalloutViewType() != ViewType.Detail)
            {
                throw new DtoDomainException(
                    errorCode: "linked_view_type_not_detail",
                    message: "The linked view has to be a Detail View Type.");
            }
        }

        public static void AssertIsParentViewSection(CalloutView calloutView)
        {
            if (calloutView.GetParentViewType() != ViewType.Section)
            {
                throw new DtoDomainException(
                    errorCode: "parent_view_type_not_section_type",
                    message: "The parent of linked view has to be a Section View Type.");
            }
        }
    }
}
