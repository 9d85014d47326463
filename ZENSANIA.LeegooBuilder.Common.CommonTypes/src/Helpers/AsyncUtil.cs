/*
 * Blocks the caller until an async delegate completes. The delegate starts on the default
 * thread-pool scheduler, so its awaits do not resume on the caller's synchronization context.
 * GetResult rethrows the original exception rather than an AggregateException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers
{
    public static class AsyncUtil
    {
        private static readonly TaskFactory TaskFactory = new
            TaskFactory(CancellationToken.None,
                        TaskCreationOptions.None,
                        TaskContinuationOptions.None,
                        TaskScheduler.Default);

        public static void RunSync(Func<Task> task)
            => TaskFactory.StartNew(task).Unwrap().GetAwaiter().GetResult();

        public static TResult RunSync<TResult>(Func<Task<TResult>> task)
            => TaskFactory.StartNew(task).Unwrap().GetAwaiter().GetResult();
    }
}
