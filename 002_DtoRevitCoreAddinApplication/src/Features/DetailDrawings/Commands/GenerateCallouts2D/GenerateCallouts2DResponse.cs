/*
 * Result of callout generation, which only echoes back the request's RequestId.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.GenerateCallouts2D;

public sealed class GenerateCallouts2DResponse
{
    public string RequestId { get; set; } = "";
}
