/*
 * Wraps a Unity AsyncOperation in a Task. The task completes, carrying no meaningful value, once
 * the operation raises its completed event.
 */
using System.Threading.Tasks;
using UnityEngine;

public static class AsyncOperationExtensions
{
    public static Task AsTask(this AsyncOperation operation)
    {
        var completionSource = new TaskCompletionSource<bool>();
        operation.completed += _ => completionSource.TrySetResult(true);
        return completionSource.Task;
    }
}
