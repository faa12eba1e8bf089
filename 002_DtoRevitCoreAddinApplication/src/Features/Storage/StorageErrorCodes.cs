/*
 * Error code and user message pairs for storage failures, each code paired with a field of the
 * same name plus Message. Being static readonly rather than const, the values are read at run time
 * instead of being copied into callers.
 */
namespace Dto.Revit.Core.Addin.Application.Features.Storage
{
    public sealed class StorageErrorCodes
    {
        public static readonly string InsufficientPermissions = "insufficient_permissions";
        public static readonly string InsufficientPermissionsMessage = "Insufficient permissions to read path or save the file!";

        public static readonly string InsufficientResources = "insufficient_resources";
        public static readonly string InsufficientResourcesMessage = "Insufficient resources to save the file!";

        public static readonly string TargetDocumentInaccessible = "target_document_inaccessible";
        public static readonly string TargetDocumentInaccessibleMessage = "The specified file could not be accessed.";
    }
}
