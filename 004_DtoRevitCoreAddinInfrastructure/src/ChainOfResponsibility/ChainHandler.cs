using Dto.Revit.Core.Addin.Application.Features.ChainOfResponsibility.Interfaces;

namespace Dto.Revit.Core.Addin.Infrastructure.ChainOfResponsibility;

internal abstract class ChainHandler<TResult> : IChainHandler<TResult>
    where TResult : class
{
    private IChainHandler<TResult>? next;

    public IChainHandler<TResult> SetNext(IChainHandler<TResult> handler)
    {
        next = handler;
        // Returns the handler it was given, so calls chain as a.SetNext(b).SetNext(c).
        return handler;
    }

    /// <summary>
    /// The last handler in a chain returns null. The null-forgiving operator hides that from
    /// callers.
    /// </summary>
    public virtual TResult Handle(IChainContext chainContext)
    {
        return next?.Handle(chainContext)!;
    }
}
