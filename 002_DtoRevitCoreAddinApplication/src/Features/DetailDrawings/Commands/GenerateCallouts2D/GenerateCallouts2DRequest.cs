/*
 * Incoming data for callout generation, which GenerateCallouts2DCommand.FromRequest turns into a
 * command.
 */
namespace Dto.Revit.Core.Addin.Application.Features.DetailDrawings.Commands.GenerateCallouts2D;

public sealed class GenerateCallouts2DRequest
{
    public string RequestId { get; set; }

    public string DocumentId { get; set; }

    public string ViewUniqueId { get; set; }
}
