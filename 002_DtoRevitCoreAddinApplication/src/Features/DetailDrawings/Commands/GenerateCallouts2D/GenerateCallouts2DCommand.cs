/*
 * Mediator request that asks for 2D callouts in a section view. FromRequest copies the request,
 * document and view identifiers one-to-one from GenerateCallouts2DRequest.
 */
using Dto.Revit.Addin.Framework.Mediator.Abstractions;

namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.GenerateCallouts2D;

public sealed class GenerateCallouts2DCommand : IDtoRequest<GenerateCallouts2DResponse>
{
    public string RequestId { get; set; } = "";

    public string DocumentId { get; set; } = "";

    public string ViewUniqueId { get; set; } = "";

    public static GenerateCallouts2DCommand FromRequest(GenerateCallouts2DRequest request)
    {
        return new GenerateCallouts2DCommand
        {
            RequestId = request.RequestId,
            DocumentId = request.DocumentId,
            ViewUniqueId = request.ViewUniqueId
        };
    }
}
