/*
 * Extensions that read Revit views: dependent family instances and tags, conversion to the domain
 * RevitView, view type mapping, cut-plane elevation and the view plane.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Dto.Revit.Core.Addin.Application.Features.DtoProjectLinking.Interfaces;
using Dto.Revit.Core.Addin.Domain.RevitViews;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    public static class ViewExtensions
    {
        public static IEnumerable<FamilyInstance> GetFamilyInstancesInView(this View view)
        {
            var filter = new ElementClassFilter(typeof(FamilyInstance));
            // GetDependentElements returns only elements that depend on the view, not everything
            // visible in it. The element lookup and cast are deferred until the result is
            // enumerated.
            return view.GetDependentElements(filter)
                    .Select(eId => view.Document.GetElement(eId))
                    .Cast<FamilyInstance>();
        }

        public static IEnumerable<IndependentTag> GetAnnotationTagsInView(this View view)
        {
            // Every element in the multi-category tags category is cast to IndependentTag, so
            // enumeration assumes each one is of that class.
            var filter = new ElementCategoryFilter(BuiltInCategory.OST_MultiCategoryTags);
            return view.GetDependentElements(filter)
                    .Select(eId => view.Document.GetElement(eId))
                    .Cast<IndependentTag>();
        }

        /// <summary>
        /// DocumentId is built the same way DocumentActiveViewValidator builds it, so the string
        /// sent out can later be matched back to this open document.
        /// </summary>
        public static RevitView ToRevitView(this View view, IProjectLinker projectLinker)
        {
            return new RevitView
            {
                DocumentId = projectLinker.GetDocumentId(view.Document).ToString(),
                ViewId = view.Id.GetValue(),
                ViewUniqueId = view.UniqueId,
                ViewName = view.Name,
                ViewType = view.GetRevitViewType()
            };
        }

        public static RevitViewType GetRevitViewType(this View view)
        {
            // Drafting views are recognised by class and tested first. Any other view maps to
            // DetailView only when its ViewType is Detail, and to None otherwise.
            if (view is ViewDrafting) return RevitViewType.DraftingView;
            if (view.ViewType == ViewType.Detail) return RevitViewType.DetailView;

            return RevitViewType.None;
        }

        public static double CutPlaneElevation(this ViewPlan view)
        {
            var viewRange = view.GetViewRange();

            var level = view.Document.GetElement(viewRange.GetLevelId(PlanViewPlane.CutPlane)) as Level;
            var offset = viewRange.GetOffset(PlanViewPlane.CutPlane);

            // For example, a cut plane level at project elevation 10 with offset 4 gives 14, in
            // the document's internal length units.
            return level.ProjectElevation + offset;
        }

        public static Plane GetViewPlane(this View view)
        {
            return Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);
        }
    }
}
