namespace Dto.Revit.Core.Addin.Application.Features.RevitViews.Commands.Connecto
{
    public sealed class ConnectToDtoRequest
    {
        public string BearerToken { get; set; }
    }
}
