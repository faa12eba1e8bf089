namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

/// <summary>
/// Messages that add the Revit exception text to a fixed prefix.
/// </summary>
internal static class ErrorMessages
{
    public static string ViewSetupErrorMessage(Exception e) => $"Could not set up the view for extraction. Revit error: {e.Message}";

    public static string CalloutGenerationFailedMessage(Exception e) => $"Could not generate callouts. Revit error: {e.Message}";
}
