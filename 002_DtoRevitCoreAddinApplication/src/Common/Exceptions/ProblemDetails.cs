/*
 * Builds the error reply sent back as a mediator message, with one factory for each kind of
 * failure. Domain errors give 406 with the exception's code and message, and validation errors
 * give 400 with the failures grouped by error code. Any other failure gives a fixed 500 reply.
 * Every factory copies RequestId from the incoming DtoMessage, so each reply can be matched to its
 * request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Shared.Extensions;

namespace Dto.Revit.Core.Addin.Application.Common.Exceptions;

public class ProblemDetails : IDtoMessage
{
    public string RequestId { get; set; }
    /// <summary>
    /// Defaults to 406, so an instance built without a factory reports NotAcceptable.
    /// </summary>
    public int Status { get; set; } = (int)HttpStatusCode.NotAcceptable;
    public string Title { get; set; }
    public string Detail { get; set; }
    public IDictionary<string, string[]> Errors { get; set; }
    public string Type { get; set; }
    public string Instance { get; set; }
    public static ProblemDetails DomainException(
        DtoDomainException exception,
        DtoMessage dtoMessage
    ) =>
        new()
        {
            Status = (int)HttpStatusCode.NotAcceptable,
            Title = exception.ErrorCode,
            Detail = exception.ErrorMessage,
            RequestId = dtoMessage.RequestId
        };

    public static ProblemDetails ValidationException(
        DtoValidationException exception,
        DtoMessage dtoMessage
    )
    {
        // Failures that share an error code land under one snake-cased key. For example, two
        // failures with the same code become one entry that holds both messages.
        var errors = exception
            .Errors.GroupBy(x => x.ErrorCode)
            .ToDictionary(
                g => g.Key.ToSnakeCase(),
                g => g.Select(failure => failure.ToString()).ToArray()
            );

        return new ProblemDetails
        {
            Status = (int)HttpStatusCode.BadRequest,
            Title = "One or more validation errors occurred.",
            Errors = errors,
            RequestId = dtoMessage.RequestId
        };
    }

    public static ProblemDetails UnhandledException(DtoMessage dtoMessage) =>
        new()
        {
            Status = (int)HttpStatusCode.InternalServerError,
            Title = "Internal Server Error",
            Detail = "Please contact with development team!",
            RequestId = dtoMessage.RequestId
        };
}
