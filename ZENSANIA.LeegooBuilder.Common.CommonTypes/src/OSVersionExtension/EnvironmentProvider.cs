/*
 * Reports whether the operating system is 64-bit by reading Environment.Is64BitOperatingSystem.
 */
using System;

namespace OSVersionExtension
{
    public class EnvironmentProvider : IEnvironment
    {
        public bool Is64BitOperatingSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
