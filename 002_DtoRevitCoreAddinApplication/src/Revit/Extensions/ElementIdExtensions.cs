/*
 * Checks an ElementId against InvalidElementId, and returns its IntegerValue widened to long.
 */
using Autodesk.Revit.DB;

namespace Dto.Revit.Core.Addin.Application.Revit.Extensions
{
    public static class ElementIdExtensions
    {
        public static bool IsValid(this ElementId elementId)
        {
            return !elementId.Equals(ElementId.InvalidElementId);
        }

        public static long GetValue(this ElementId elementId)
        {
            return elementId.IntegerValue;
        }
    }
}
