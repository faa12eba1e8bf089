/*
 * Runs work that receives the UIApplication and returns a Task. There are three overloads: a
 * synchronous function with a result, an action with no result, and an asynchronous function whose
 * Task result is passed on. Each overload takes a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.UI;

namespace Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;

public interface IRevitTask
{
    Task<TResult> Run<TResult>(
        Func<UIApplication, TResult> func,
        CancellationToken cancellationToken);

    Task Run(
        Action<UIApplication> act,
        CancellationToken cancellationToken);

    Task<TResult> RunAsync<TResult>(
        Func<UIApplication, Task<TResult>> asyncFunc,
        CancellationToken cancellationToken);
}
