/*
 * Appends log lines to a text file named after the add-in assembly in the assembly's folder,
 * without making callers wait for disk writes. Each Log call enqueues an action that formats one
 * line into a StringBuilder. It then schedules SaveToFile on a background task, chained after any
 * save still running so that one instance's saves never overlap. SaveToFile drains the queue,
 * writing and clearing the buffer after each entry.
 */
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace Dto.Revit.Core.Addin.Infrastructure.Services
{
    public sealed class Logger : ILogger
    {
        /// <summary>
        /// Static, so every Logger instance shares this buffer; within one instance the chained
        /// saves keep access sequential.
        /// </summary>
        private static readonly StringBuilder logs = new();
        private static readonly object jobLock = new();

        private readonly IDateTimeService dateTimeService;
        private readonly string logFilePath;
        private readonly ConcurrentQueue<Action> actionsToExecute = new();
        private Task task = Task.CompletedTask;

        public Logger(IDateTimeService dateTimeService)
        {
            this.dateTimeService = dateTimeService;

            var assemblyLocation = Assembly.GetExecutingAssembly().Location;
            var addinName = Assembly.GetExecutingAssembly().GetName().Name;
            var directory = Path.GetDirectoryName(assemblyLocation);

            // Example: an assembly named X loaded from folder F logs to F\X.logs.txt.
            logFilePath = Path.Combine(directory ?? string.Empty, addinName + ".logs.txt");
        }

        public void LogInformation(string message)
        {
            actionsToExecute.Enqueue(() =>
            {
                logs.AppendLine($"[INFO] {message}");
            });

            DequeueLogAndSaveJob();
        }

        public void LogWarning(string message)
        {
            actionsToExecute.Enqueue(() =>
            {
                logs.AppendLine($"[WARN] {message}");
            });

            DequeueLogAndSaveJob();
        }

        public void LogError(Exception exception)
        {
            actionsToExecute.Enqueue(() =>
            {
                // Only error lines carry a timestamp, and it is taken when the queued action runs,
                // not when LogError was called.
                logs.AppendLine($"[ERROR] Time={dateTimeService.GetUtcNow()} - Source={exception.Source} - Message={exception.Message} - StackTrace={exception.StackTrace} - TargetSiteName={exception.TargetSite?.Name}");
            });

            DequeueLogAndSaveJob();
        }

        private void DequeueLogAndSaveJob()
        {
            lock (jobLock)
            {
                // Example: if a save is still writing when a second message arrives, the second
                // save is chained to run after the first instead of alongside it.
                if (task.IsCompleted)
                {
                    task = Task.Run(SaveToFile);
                }
                else
                {
                    // The running saver may have found the queue empty already: the next one follows it.
                    task = task.ContinueWith(_ => SaveToFile());
                }
            }
        }

        private void SaveToFile()
        {
            // Loops until the queue looks empty; a failed TryDequeue only sends it back to the
            // count check.
            while (actionsToExecute.Count > 0)
            {
                if (!actionsToExecute.TryDequeue(out var action))
                {
                    continue;
                }

                action();

                // Writing after every entry keeps the file current even if the process stops
                // partway through the queue.
                File.AppendAllText(logFilePath, logs.ToString());
                logs.Clear();
            }
        }
    }
}
