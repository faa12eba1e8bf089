/*
 * Holds the error code and message that CheckIfAddinIsCompatibleQueryHandler throws when the
 * version check fails.
 */
namespace Dto.Revit.Core.Addin.Application.Features.RevitAddin.ErrorCodes
{
    internal sealed class RevitAddinErrorCodes
    {
        public static readonly string VersionCouldNotBeChecked = "version_could_not_be_checked"; 
        public static readonly string VersionCouldNotBeCheckedMessage = "Revit Addin Version failed to check if it is outdated!";
     }
}
