/*
 * Declares a message contract carrying a settable request identifier.
 */
namespace Dto.Revit.Addin.Framework.Mediator.Abstractions;

public interface IDtoMessage
{
    string RequestId { get; set; }

}
