namespace ZENSANIA.BasicHelpers.Helpers;

/// <summary>
/// Runs an async operation to completion from synchronous code. The operation starts on the
/// thread pool so a caller's synchronization context cannot deadlock it.
/// </summary>
public static class SynchronousAsyncRunner
{
    public static void Run(Func<Task> operation)
    {
        Task.Run(operation).GetAwaiter().GetResult();
    }

    public static T Run<T>(Func<Task<T>> operation)
    {
        return Task.Run(operation).GetAwaiter().GetResult();
    }
}
