/*
 * StartAsync runs Start on a new lowest-priority thread, so it yields to other work, and uses a
 * single-threaded apartment on Windows only.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Loader;
using System.Runtime.Versioning;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;

public class PreJitter
{
    public int ProcessedAssemblies;
    public int ProcessedMethods;

    public void Start()
    {
    }

    public void StartAsync()
    {
        var thread = new Thread(Start);
        // SetApartmentState is supported only on Windows, so this guard avoids a platform
        // exception elsewhere.
        if (OperatingSystem.IsWindows())
        {
            thread.SetApartmentState(ApartmentState.STA);
        }

        thread.Priority = ThreadPriority.Lowest;
        thread.Start();
    }
}
