/*
 * Lets code on any thread run a delegate on Revit's API thread through one ExternalEvent. Each Run
 * stores the delegate in the handler, raises the event and returns a task. Revit later calls
 * Execute, which stores the UI application in the context provider, runs the delegate and records
 * its result or exception. Execute then clears both delegate slots and fires Completed, and
 * OnCompleted settles the current TaskCompletionSource. Because the source and the delegate slots
 * are single fields, only one request may be in flight at a time; QueuedRevitTask supplies that
 * ordering.
 */
using Dto.Revit.Core.Addin.Application.Features.RevitTasks.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dto.Revit.Core.Addin.Infrastructure.RevitTasks
{
    internal class RevitTask
    {
        private readonly IRevitContextProvider revitContextProvider;
        private readonly EventHandler eventHandler;
        private readonly Autodesk.Revit.UI.ExternalEvent externalEvent;
        /// <summary>
        /// Replaced on every call, so a new call must wait until the previous one has completed;
        /// OnCompleted settles whichever source is current.
        /// </summary>
        private TaskCompletionSource<object> taskCompletionSource;

        public RevitTask(IRevitContextProvider revitContextProvider)
        {
            this.revitContextProvider = revitContextProvider;
            eventHandler = new EventHandler();
            eventHandler.Completed += OnCompleted;
            externalEvent = Autodesk.Revit.UI.ExternalEvent.Create(eventHandler);
        }

        public Task<TResult> Run<TResult>(Func<Autodesk.Revit.UI.UIApplication, TResult> func)
        {
            taskCompletionSource = new TaskCompletionSource<object>();

            // The wrapper awaits the untyped source and casts its object result back to TResult,
            // giving the caller a typed task; an exception set on the source rethrows at that
            // await.
            var task = Task.Run(async () => (TResult)await taskCompletionSource.Task);

            eventHandler.Func = app =>
            {
                revitContextProvider.UiApp = app;
                return func(app);
            };

            // Raise only asks Revit to call Execute at a later point on its own thread, so the
            // returned task is still pending here.
            externalEvent.Raise();
            return task;
        }

        public Task Run(Action<Autodesk.Revit.UI.UIApplication> act)
        {
            taskCompletionSource = new TaskCompletionSource<object>();

            eventHandler.Func = app =>
            {
                revitContextProvider.UiApp = app;
                act(app);

                return new object();
            };

            externalEvent.Raise();
            // No cast is needed for the action form, so the source's task is returned directly,
            // and the new object only gives the source a non-null result.
            return taskCompletionSource.Task;
        }

        public Task<TResult> RunAsync<TResult>(Func<Autodesk.Revit.UI.UIApplication, Task<TResult>> asyncFunc)
        {
            taskCompletionSource = new TaskCompletionSource<object>();

            var task = Task.Run(async () => (TResult)await taskCompletionSource.Task);

            // Func was cleared by the previous Execute, so only FuncAsync is set and Execute takes
            // the async branch.
            eventHandler.FuncAsync = async app =>
            {
                revitContextProvider.UiApp = app;
                return await asyncFunc(app);
            };

            externalEvent.Raise();
            return task;
        }

        /// <summary>
        /// Called on Revit's thread at the end of Execute; TrySet leaves a source that is already
        /// settled unchanged.
        /// </summary>
        private void OnCompleted(object sender, object result)
        {
            if (eventHandler.Exception is null)
            {
                taskCompletionSource.TrySetResult(result);
            }
            else
            {
                // The exception reaches the caller through the awaited task rather than escaping
                // into Revit.
                taskCompletionSource.TrySetException(eventHandler.Exception);
            }
        }

        private class EventHandler : Autodesk.Revit.UI.IExternalEventHandler
        {
            private Func<Autodesk.Revit.UI.UIApplication, object> function;
            private Func<Autodesk.Revit.UI.UIApplication, Task<object>> asyncFunction;
            public Exception Exception { get; private set; }
            public Func<Autodesk.Revit.UI.UIApplication, object> Func
            {
                get => function;
                // Assigning null throws ArgumentNullException; Execute clears the slots through
                // the backing fields instead.
                set => function = value ?? throw new ArgumentNullException();
            }
            public Func<Autodesk.Revit.UI.UIApplication, Task<object>> FuncAsync
            {
                get => asyncFunction;
                set => asyncFunction = value ?? throw new ArgumentNullException();
            }

            public event EventHandler<object> Completed;

            /// <summary>
            /// Example: Run(app =&gt; 5) sets Func; Execute stores the boxed 5, clears both slots
            /// and raises Completed; OnCompleted completes the source, and the Task.Run wrapper
            /// casts the value back to int.
            /// </summary>
            public void Execute(Autodesk.Revit.UI.UIApplication app)
            {
                object result = null;
                Exception = null;

                try
                {
                    // Func is checked first, and each Execute clears both slots, so only the
                    // delegate of the current call is ever present.
                    if (Func is not null)
                    {
                        result = Func(app);
                    }
                    else if (FuncAsync is not null)
                    {
                        // Revit's main thread waits here: what the function awaits must not resume through that thread's context.
                        var context = SynchronizationContext.Current;
                        SynchronizationContext.SetSynchronizationContext(null);
                        try
                        {
                            result = FuncAsync(app).GetAwaiter().GetResult();
                        }
                        finally
                        {
                            // Restoring the context leaves Revit's thread as it was, even when the
                            // async function throws.
                            SynchronizationContext.SetSynchronizationContext(context);
                        }
                    }
                }
                catch (Exception e)
                {
                    Exception = e;
                }
                finally
                {
                    // Cleared even after an exception, so a later Execute never reruns this call's
                    // delegate.
                    function = null;
                    asyncFunction = null;
                }

                // Raised after the try, so a failure arrives with a null result; OnCompleted
                // decides by Exception, not by the result.
                Completed?.Invoke(this, result);
            }

            public string GetName()
            {
                // Revit uses this name to identify the handler.
                return GetType().Name;
            }
        }
    }
}
