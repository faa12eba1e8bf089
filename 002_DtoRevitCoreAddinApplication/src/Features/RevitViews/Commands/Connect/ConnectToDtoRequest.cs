/*
 * Holds the bearer token sent when connecting.
 */
namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Commands.Connect
{
    public sealed class ConnectToDtoRequest
    {
        public string BearerToken { get; set; }
    }
}
