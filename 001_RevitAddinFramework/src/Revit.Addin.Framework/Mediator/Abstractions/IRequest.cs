/*
 * Marker interfaces that tie a request to its response type.
 */
namespace Dto.Revit.Addin.Framework.Mediator.Abstractions;

public interface IBaseRequest
{
}

public interface IRequest<TResponse> : IBaseRequest
{
}

public interface IDtoRequest<TResponse> : IRequest<TResponse>, IDtoMessage
{
}
