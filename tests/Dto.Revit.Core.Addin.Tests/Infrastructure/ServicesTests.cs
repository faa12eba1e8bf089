/*
 * Unit tests of infrastructure services that run without the job fixture. They cover how far a
 * retry policy goes and what it returns, a Revit task runner finishing an async handler while the
 * calling thread's context runs no posted work, file storage round trips in the temp folder, and
 * the scripts built for browser event buses. Browser records each script in the order it is handed
 * over, so the last test compares exact strings.
 */
using Dto.Revit.Core.Addin.Application.Common.Exceptions;
using Dto.Revit.Core.Addin.Application.Common.Interfaces;
using Dto.Revit.Core.Addin.Domain.Enums;
using Dto.Revit.Core.Addin.Infrastructure.Resilience;
using Dto.Revit.Core.Addin.Infrastructure.RevitTasks;
using Dto.Revit.Core.Addin.Infrastructure.Services;
using Dto.Revit.Core.Addin.Infrastructure.Storage;

namespace Dto.Revit.Core.Addin.Tests.Infrastructure;

public sealed class ServicesTests
{
    /// <summary>
    /// Being a List&lt;string&gt;, each ExecuteRevitBusAsync call appends its script and the whole
    /// list can be compared with the expected scripts.
    /// </summary>
    internal sealed class Browser : List<string>, IChromiumWebBrowserProxy
    {
        public void ExecuteRevitBusAsync(string script) => Add(script);
    }

    // Each character is one attempt: 'x' throws, '-' gives a result to retry, a digit gives an accepted result.
    [Theory]
    [InlineData("x-7", "7")]
    [InlineData("---", "All graceful Retries failed")]
    [InlineData("xxx", "boom")]
    public void BasicRetryPolicy_retries_failed_attempts_up_to_its_limit(string attempts, string expected)
    {
        // calls indexes into attempts. With "x-7", attempt 1 throws, attempt 2 returns "" which
        // the predicate rejects, and attempt 3 returns "7", which is accepted.
        var calls = 0;
        string result;
        try
        {
            // string.IsNullOrEmpty marks the results to retry. The limit of 3 is what makes calls
            // end at 3 for "---" and "xxx".
            result = new BasicRetryPolicy(3, 0).ExecuteAsync(() => attempts[calls++] switch
            {
                'x' => throw new IOException("boom"),
                '-' => Task.FromResult(""),
                var digit => Task.FromResult(digit.ToString())
            }, string.IsNullOrEmpty).Result;
        }
        catch (Exception e)
        {
            // A failed run is checked by its exception message, so the policy's final failure must
            // carry the expected text: "boom" from the last throw, or its own message after empty
            // results.
            result = e.Message;
        }

        Assert.Equal(expected, result);
        // Three calls in every case shows both that the policy stops at its limit and that it
        // makes no attempt after an accepted result.
        Assert.Equal(3, calls);
    }

    // Revit runs the handler on its main thread, which cannot run what is posted to its context while it waits for the handler.
    private sealed class WaitingMainThreadContext : SynchronizationContext
    {
        /// <summary>
        /// Post drops every callback, so a continuation captured onto this context would never run.
        /// The test passes only if RevitTask resumes the handler somewhere else.
        /// </summary>
        public override void Post(SendOrPostCallback d, object? state) { }
    }

    [Fact]
    public void RevitTask_finishes_an_async_handler_on_a_main_thread_that_waits_for_it()
    {
        Task<int>? result = null;
        // The context is set on a separate thread so it does not leak into the test thread.
        // IsBackground keeps a stuck thread from holding the process open.
        var main = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WaitingMainThreadContext());
            result = new RevitTask(new RevitContext()).RunAsync(async app =>
            {
                await Task.Delay(10);
                return 1;
            });
        }) { IsBackground = true };

        main.Start();
        // The 10-second Join turns a deadlock into a failed assertion instead of a hang.
        Assert.True(main.Join(TimeSpan.FromSeconds(10)));
        Assert.Equal(1, result!.Result);
    }

    [Fact]
    public void FileStorage_saves_encodes_and_deletes_temp_files()
    {
        var storage = new FileStorage();
        var path = storage.GetTempFilePathWithExtension(Guid.NewGuid().ToString(), ".rvt");

        Assert.True(storage.TrySave(path, [1, 2, 3]));
        // The temp path is the system temp folder joined with the stored file name.
        Assert.Equal(Path.Combine(Path.GetTempPath(), storage.GetFileName(path)), path);
        Assert.EndsWith(".png", storage.ChangeExtension(path, ".png"));
        // Bytes 1, 2, 3 are the 24 bits 000000 010000 001000 000011, which Base64 encodes as A, Q,
        // I, D.
        Assert.Equal("AQID", storage.ToBase64(path));
        Assert.True(storage.TryDelete(path));
        Assert.False(File.Exists(path));
        // A save that cannot reach its target throws a DtoDomainException with this code instead
        // of returning false.
        var error = Assert.Throws<DtoDomainException>(() => storage.TrySave(Path.Combine(path, "missing", "a.rvt"), [1]));
        Assert.Equal("target_document_inaccessible", error.ErrorCode);
    }

    [Fact]
    public void RevitToBrowserMessageBuilder_declares_its_bus_once_and_emits_messages_as_json()
    {
        var browser = new Browser();
        var builder = new RevitToBrowserMessageBuilder(browser);

        // Only two scripts come out: the bus declaration and one emit, with camel-cased names and
        // properties. The Emit with a null message and the second registration add nothing.
        builder.RegisterEventBus(EventBus.NotificationEventBus)
            .Emit(NotificationEvent.ErrorOccurred, new { RequestId = "r1" })
            .Emit<object>(NotificationEvent.ErrorOccurred, null!);
        builder.RegisterEventBus(EventBus.RevitDocEventBus);

        Assert.Equal(
        [
            "const notificationEventBus = window.notificationEventBus;",
            "notificationEventBus.emit('errorOccurred', {\"requestId\":\"r1\"});"
        ], browser);
    }
}
