using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// Includes element types as well as instances, since no WhereElementIsNotElementType is
        /// applied.
        /// </summary>
        public static IEnumerable<T> Select<T>(this Document document) where T : Element
            => new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>();

        /// <summary>
        /// Only instances of the category that the view collector returns for that view.
        /// </summary>
        public static IEnumerable<Element> SelectCategoryInView(this Document document, ElementId viewId, BuiltInCategory category)
            => new FilteredElementCollector(document, viewId).OfCategory(category).WhereElementIsNotElementType();

        /// <summary>
        /// Elements of the class in the view, or in the whole document when no view is given.
        /// </summary>
        public static IEnumerable<T> SelectInViewOrDocument<T>(this Document document, ElementId viewId) where T : Element
            => (viewId == null || !viewId.IsValid()
                    ? new FilteredElementCollector(document)
                    : new FilteredElementCollector(document, viewId))
                .OfClass(typeof(T)).Cast<T>();

        /// <summary>
        /// Reads every view in the document and keeps those whose ViewType is Detail.
        /// </summary>
        public static IEnumerable<View> GetDetailViews(this Document document)
            => document.Select<View>().Where(v => v.ViewType == ViewType.Detail);

        public static IEnumerable<ViewDrafting> GetDraftingViews(this Document document)
            => document.Select<ViewDrafting>();

        public static bool IsViewUniqueIdInDocument(this Document document, string viewUniqueId)
            => document.Select<View>().Any(v => v.UniqueId == viewUniqueId);

        /// <summary>
        /// False when there is no active UI document.
        /// </summary>
        public static bool IsActiveDocument(this Document document)
            => document.GetUiApp().ActiveUIDocument?.Document.Equals(document) == true;

        /// <summary>
        /// True for a local document that has never been saved and so has no path yet. Cloud models
        /// never count.
        /// </summary>
        public static bool IsNotSavedLocalDocument(this Document document)
            => !document.IsModelInCloud && string.IsNullOrEmpty(document.PathName);

        /// <summary>
        /// Builds a new UIApplication around the document's application on every call.
        /// </summary>
        public static UIApplication GetUiApp(this Document document) => new(document.Application);

        public static void SaveDocument(this Document document, string filePath) => document.SaveAs(filePath);

        public static UnitSystem DetermineUnitSystem(this Document document) => document.DisplayUnitSystem;
    }
}
