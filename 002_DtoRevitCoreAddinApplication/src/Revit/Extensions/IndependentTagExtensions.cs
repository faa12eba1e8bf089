/*
 * For a tag, finds the element referenced by its first tagged id in the view's document, returning
 * it only if that element is a FamilyInstance, and null otherwise.
 */
using Autodesk.Revit.DB;
using System.Linq;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    static class IndependentTagExtensions
    {
        public static FamilyInstance GetHostFamilyInstance(this IndependentTag independentTag, View currentView)
        {
            var taggedElementId = independentTag.GetTaggedElementIds()?.FirstOrDefault();

            if (taggedElementId != null)
            {
                return currentView.Document.GetElement(taggedElementId.HostElementId) as FamilyInstance;
            }

            return null;
        }
    }
}
