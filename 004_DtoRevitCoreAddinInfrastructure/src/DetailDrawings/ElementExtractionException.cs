/*
 * Signals that a required element, value or earlier computed result is missing.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.DetailDrawings;

internal sealed class ElementExtractionException : Exception
{
    public ElementExtractionException(string message) : base(message)
    {
    }
}
