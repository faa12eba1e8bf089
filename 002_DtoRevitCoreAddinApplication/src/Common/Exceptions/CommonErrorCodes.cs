/*
 * Shared error codes and messages for invalid filter, select and sort parameters and for a failed
 * Revit file download. Each snake_case code is paired with a field of the same name ending in
 * Message.
 */
namespace Dto.Revit.Core.Addin.Application.Common.Exceptions;

public sealed class CommonErrorCodes
{
    public static readonly string InvalidFilter = "invalid_filter";

    public static readonly string InvalidFilterMessage = "Invalid filter parameter!";

    public static readonly string InvalidSelect = "invalid_select";

    public static readonly string InvalidSelectMessage = "Invalid select parameter!";

    public static readonly string InvalidSort = "invalid_sort";

    public static readonly string InvalidSortMessage = "Invalid sort parameter!";

    public static readonly string CouldNotDownloadRevitFile = "could_not_download_revit_file";

    public static readonly string CouldNotDownloadRevitFileMessage = "Revit file download failed!";
}
