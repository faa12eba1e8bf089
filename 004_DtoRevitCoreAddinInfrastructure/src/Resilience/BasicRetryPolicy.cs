/*
 * Runs an action up to a fixed number of attempts. It retries when the action throws or when the
 * caller's predicate rejects the result, and pauses for a fixed time between attempts. Each
 * attempt and each pause is waited on synchronously, so the returned task is already complete when
 * the caller gets it.
 */
namespace Dto.Revit.Core.Addin.Infrastructure.Resilience;

internal sealed class BasicRetryPolicy
{
    private readonly int maxRetries;
    private readonly int delayMilliseconds;

    public BasicRetryPolicy(int maxRetries, int delayMilliseconds)
    {
        this.maxRetries = maxRetries;
        this.delayMilliseconds = delayMilliseconds;
    }

    /// <summary>
    /// With maxRetries 3, attempts run at i = 0, 1 and 2. A rejected result on i = 2 throws
    /// InvalidOperationException, and an exception on i = 2 is rethrown unchanged.
    /// </summary>
    public Task<T> ExecuteAsync<T>(Func<Task<T>> action, Func<T, bool> shouldRetry)
    {
        for (int i = 0; i < maxRetries; i++)
        {
            try
            {
                T result = action().GetAwaiter().GetResult();

                if (!shouldRetry(result))
                {
                    return Task.FromResult(result);
                }

                if (AllRetriesFailed(i))
                {
                    throw new InvalidOperationException("All graceful Retries failed");
                }
            }
            catch (Exception)
            {
                if (AllRetriesFailed(i))
                {
                    throw;
                }
            }

            if (delayMilliseconds > 0)
            {
                Task.Delay(delayMilliseconds).GetAwaiter().GetResult();
            }
        }

        // This is reached only when maxRetries is zero or negative, because then the loop body
        // never runs.
        throw new InvalidOperationException("This should never be reached");
    }

    private bool AllRetriesFailed(int retry)
    {
        return retry == maxRetries - 1;
    }
}
