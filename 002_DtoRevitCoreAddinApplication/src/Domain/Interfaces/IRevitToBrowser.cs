namespace Dto.Revit.Core.Addin.Domain.Interfaces;

/// <summary>
/// An event whose text an event bus emits to the browser.
/// </summary>
public interface IRevitToBrowser
{
}
