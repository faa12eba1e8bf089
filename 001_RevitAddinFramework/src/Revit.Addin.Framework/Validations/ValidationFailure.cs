/*
 * One validation error: a code and a message, printed as the message.
 */
namespace Dto.Revit.Addin.Framework.Validations;

public sealed class ValidationFailure(string errorCode, string errorMessage)
{
    public string ErrorCode { get; } = errorCode;

    public string ErrorMessage { get; } = errorMessage;

    public override string ToString() => ErrorMessage;
}
