/*
 * Wraps a three-part Version built from major, minor and build numbers, with a private setter.
 */
using System;

namespace OSVersionExtension
{
    public class VersionInfo
    {
        public Version Version { get; private set; }

        public VersionInfo(int major, int minor, int build)
        {
            Version = new Version(major, minor, build);
        }
    }
}
