/*
 * Exception that holds a sequence of ValidationFailure entries in Errors; no message is passed to
 * the base class.
 */
using Dto.Revit.Addin.Framework.Validations;

namespace Dto.Revit.Core.Addin.Application.Common.Exceptions;

[Serializable]
public sealed class DtoValidationException : Exception
{
    public IEnumerable<ValidationFailure> Errors { get; private set; }

    public DtoValidationException(IEnumerable<ValidationFailure> errors) => Errors = errors;
}
