using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ZENSANIA.BasicHelpers.Helpers
{
    /// <summary>Small helpers for awaiting work.</summary>
    public static class TaskHelpers
    {
        /// <summary>
        /// Polls the condition until it holds or the timeout has passed; true when it held.
        /// </summary>
        public static async Task<bool> WaitForCondition(Func<bool> condition, TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed >= timeout)
                {
                    return false;
                }

                await Task.Delay(50);
            }

            return true;
        }
    }
}
