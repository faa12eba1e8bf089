/*
 * Runs delegates on Revit's API thread one request at a time. Each call waits for the semaphore's
 * single slot, hands its delegate to the wrapped RevitTask, and releases the slot once that task
 * completes or faults. The semaphore is static, so the one-at-a-time rule spans every instance in
 * the process.
 */
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitTasks
{
    internal sealed class QueuedRevitTask : IRevitTask
    {
        private readonly RevitTask revitTask;
        /// <summary>
        /// One slot, because RevitTask holds only one pending completion source and one delegate
        /// slot at a time.
        /// </summary>
        private static readonly SemaphoreSlim semaphore = new(1, 1);

        public QueuedRevitTask(RevitTask revitTask)
        {
            this.revitTask = revitTask;
        }

        public async Task<TResult> Run<TResult>(Func<Autodesk.Revit.UI.UIApplication, TResult> func, CancellationToken cancellationToken)
        {
            // The token only cancels the wait for the slot; it is not passed on once the delegate
            // has been handed to Revit.
            await semaphore.WaitAsync(cancellationToken);
            try
            {
                return await revitTask.Run(func);
            }
            finally
            {
                semaphore.Release();
            }
        }

        public async Task Run(Action<Autodesk.Revit.UI.UIApplication> act, CancellationToken cancellationToken)
        {
            await semaphore.WaitAsync(cancellationToken);
            try
            {
                await revitTask.Run(act);
            }
            finally
            {
                semaphore.Release();
            }
        }

        public async Task<TResult> RunAsync<TResult>(Func<Autodesk.Revit.UI.UIApplication, Task<TResult>> asyncFunc, CancellationToken cancellationToken)
        {
            await semaphore.WaitAsync(cancellationToken);
            try
            {
                return await revitTask.RunAsync(asyncFunc);
            }
            finally
            {
                semaphore.Release();
            }
        }
    }
}
