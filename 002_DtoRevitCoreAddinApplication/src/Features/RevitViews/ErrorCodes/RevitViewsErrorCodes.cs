/*
 * Error code and matching message for a view that cannot be found.
 */
namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.ErrorCodes
{
    internal sealed class RevitViewsErrorCodes
    {
        public static readonly string ViewNotFound = "view_not_found";
        
        public static readonly string ViewNotFoundMessage = "View was not found!";
    }
}
