/*
 * Slows down rapid callers through a single process-wide instance. Each Wait sleeps when calls
 * arrive less than 50 ms apart and lengthens the next sleep by a factor of 1.1, and AddTerpentine
 * resets the sleep to 10 ms.
 */
using System;
using System.Security.Claims;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims
{
    public sealed class TarPit
    {
        private static readonly TarPit instance =new TarPit();
        private DateTime lastRun;
        private int sleepTime = 10;
        private double minimumMilliSecondsBetweenTwoCalls = 50;
        private double IncreaseFactor = 1.1;

        public static TarPit Instance { get => instance; }

        private TarPit()
        {
            lastRun = DateTime.UtcNow;
        }

        public void Wait()
        {
            var elapsed = DateTime.UtcNow - lastRun;
            if (elapsed.TotalMilliseconds < minimumMilliSecondsBetweenTwoCalls)
            {
                Thread.Sleep(sleepTime);
                // Starting from 10 ms the sleep grows to 11, then 12, because Convert.ToInt32
                // rounds 12.1 to 12.
                sleepTime = Convert.ToInt32(sleepTime*IncreaseFactor);
            }

            // Seconds is only the seconds component (0–59) of elapsed, not its total. When that
            // component times 1000 exceeds sleepTime, the next sleep becomes 2000 ms; for example,
            // a 1.3 s gap gives 1000 > 10.
            if (elapsed.Seconds*1000 > sleepTime)
            {
                sleepTime = 2000;
            }
            lastRun = DateTime.UtcNow;
        }

        public void AddTerpentine(object sender = null, Claim validatiuonClaim = null)
        {
            sleepTime = 10;
        }

    }
}
