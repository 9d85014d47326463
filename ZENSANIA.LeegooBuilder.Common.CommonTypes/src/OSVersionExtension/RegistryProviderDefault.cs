/*
 * Implements IRegistry by reading a registry value through Microsoft.Win32.Registry, but only when
 * running on Windows.
 */
using System;

namespace OSVersionExtension
{
    public class RegistryProviderDefault : IRegistry
    {
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            #pragma warning disable CA1416
            if (System.OperatingSystem.IsWindows())
            {
                return  Microsoft.Win32.Registry.GetValue(keyName, valueName, defaultValue);
            }
            // On non-Windows platforms the result is null, not defaultValue.
            return null;
            #pragma warning restore CA1416
        }
    }
}
