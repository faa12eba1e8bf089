/*
 * Error codes and messages used by detail drawing operations. Each code is a snake_case string,
 * and each user-facing message sits in a field ending in Message. The codes cover view type
 * checks, element copying, Revit version checks, opening files, import and family load failures,
 * unsaved or family documents, and callout and curve problems.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.ErrorCodes;

public sealed class DetailDrawingErrorCodes
{
    public static readonly string OnlyInViewDrafting = "only_drafting_view";

    public static readonly string OnlyInViewDraftingMessage = "This operation works only in Drafting View!";

    public static readonly string ViewElementsCopyFault = "view_elements_copy_fault";

    public static readonly string ViewElementsCopyFaultMessage = "View elements copy process failed!";

    /// <summary>
    /// The message says the imported file was saved in a later Revit version than the one that is
    /// running.
    /// </summary>
    public static readonly string RevitVersionTooLow = "revit_version_too_low";

    public static readonly string RevitVersionTooLowMessage = "The file you are attempting to import is saved in a later version of Revit.";

    public static readonly string CouldNotOpenRevitFile = "cannot_open_revit_file";

    public static readonly string CouldNotOpenRevitFileMessage = "The Revit File could not be opened!";

    public static readonly string CouldNotCheckRevitFileVersion = "could_not_check_revit_file_version";

    public static readonly string CouldNotCheckRevitFileVersionMessage = "The Revit file's version could not be checked.";

    /// <summary>
    /// According to its message, this is used when the current document already contains a view
    /// named after the Revit file.
    /// </summary>
    public static readonly string ViewNameAsRevitFileName = "view_already_exists";

    public static readonly string ViewNameAsRevitFileNameMessage = "Current document contains view with revit file name as name. Try different document or rename matching view.";

    public static readonly string CouldNotImportDiagram = "diagram_import_failed";

    public static readonly string CouldNotImportDiagramMessage = "Importing diagram has failed.";

    /// <summary>
    /// The message reports a name clash: the project already contains a view with the given name.
    /// </summary>
    public static readonly string ViewIsNotOwnedByDto = "view_is_not_dto";

    public static readonly string ViewIsNotOwnedByDtoMessage = "Revit project already contains view with provided view name.";

    public static readonly string CouldNotImportBimComponent = "bim_component_import_failed";

    public static readonly string CouldNotImportBimComponentMessage = "Importing bim component has failed.";

    public static readonly string CouldNotLoadRevitFamily = "loading_family_failed";

    public static readonly string CouldNotLoadRevitFamilyMessage = "Loading Revit family file failed.";

    public static readonly string FileNotSaved = "file_not_saved";

    /// <summary>
    /// ExportDetailLibraryDrawingCommandHandler throws this when the active document is not saved
    /// locally.
    /// </summary>
    public static readonly string FileNotSavedMessage = "In order to export drawing, it is required to save revit project first.";

    public static readonly string IsFamilyDocument = "is_family_document";

    public static readonly string IsFamilyDocumentMessage = "Family documents are not allowed for exporting library drawing!";

    /// <summary>
    /// ElementDataFetchFailed, ViewSetupError and CalloutGenerationFailed have no paired message
    /// field, so callers supply their own text.
    /// </summary>
    public static readonly string ElementDataFetchFailed = "element_fetch_failed";

    public static readonly string ViewSetupError = "view_setup_error";

    public static readonly string CalloutGenerationFailed = "failed_to_generate_callouts";

    public static readonly string CurveTooSmall = "curve_too_small";

    public static readonly string CurveTooSmallMessage = "One of the curves is too small!";
}
