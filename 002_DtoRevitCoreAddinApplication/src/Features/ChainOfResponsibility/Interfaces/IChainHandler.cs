/*
 * SetNext returns a handler, so links can be chained. Handle takes a shared context and produces a
 * class result.
 */
namespace Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;

public interface IChainHandler<TResult>
  where TResult : class
{
  IChainHandler<TResult> SetNext(IChainHandler<TResult> handler);
  TResult Handle(IChainContext request);
}
