/*
 * Base for request handlers that must work with the Revit API: Handle hands the work to
 * IRevitTask.RunAsync, which supplies the UIApplication, and subclasses put the actual logic in
 * RevitHandle.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Dto.Revit.Addin.Framework.Mediator.Abstractions;
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;

namespace Dto.Revit.Core.Addin.Application.Common;

[Transaction(TransactionMode.Manual)]
internal abstract class DtoRequestHandler<TRequest, TResponse> : IRequestHandler<TRequest, TResponse>
    where TRequest : IDtoRequest<TResponse>
{
    private readonly IRevitTask revitTask;

    protected DtoRequestHandler(IRevitTask revitTask)
    {
        this.revitTask = revitTask;
    }

    /// <summary>
    /// The same cancellation token goes both to RunAsync and into RevitHandle, so a subclass
    /// receives the caller's token unchanged.
    /// </summary>
    public Task<TResponse> Handle(TRequest request, CancellationToken cancellationToken) => revitTask.RunAsync(async (uiApp) => await RevitHandle(uiApp, request, cancellationToken), cancellationToken);

    protected abstract Task<TResponse> RevitHandle(UIApplication uiApp, TRequest query, CancellationToken cancellationToken);
}
