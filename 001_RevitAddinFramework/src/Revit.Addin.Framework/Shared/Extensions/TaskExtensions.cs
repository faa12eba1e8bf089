/*
 * Reads Result by reflection, waiting for the task; gives null without one.
 */
namespace Dto.Shared.Extensions;

public static class TaskExtensions
{
    public static object GetResultFromTask(this Task task) => task.GetType().GetProperty("Result")?.GetValue(task);
}
