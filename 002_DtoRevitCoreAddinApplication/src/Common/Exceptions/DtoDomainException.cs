/*
 * Exception that carries an error code alongside its message. Both constructors store the code
 * after passing it through ToSnakeCase, and keep the message in ErrorMessage as well as in
 * Exception.Message.
 */
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Application.Common.Exceptions;

[Serializable]
public sealed class DtoDomainException : Exception
{
    public string ErrorCode { get; private set; } = "";

    public string ErrorMessage { get; private set; } = "";

    public DtoDomainException(string errorCode, string message) : base(message)
    {
        ErrorCode = errorCode.ToSnakeCase();
        ErrorMessage = message;
    }

    public DtoDomainException(string errorCode, string errorMessage, Exception innerException) : base(errorMessage, innerException)
    {
        ErrorCode = errorCode.ToSnakeCase();
        ErrorMessage = errorMessage;
    }
}
