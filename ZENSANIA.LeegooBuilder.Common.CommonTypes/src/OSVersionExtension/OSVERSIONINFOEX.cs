/*
 * Sequential layout with Unicode strings makes the marshaller copy fields in declaration order, as
 * in the native structure; CSDVersion travels as an inline buffer of 128 characters, not a
 * pointer.
 */
using System.Runtime.InteropServices;

namespace OSVersionExtension
{
    /// <summary>
    /// The Win32 OSVERSIONINFOEXW structure that IWin32API.RtlGetVersion fills in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct OSVERSIONINFOEX
    {
        /// <summary>
        /// Must hold the structure's size before the call that fills it.
        /// </summary>
        public int OSVersionInfoSize;
        public int MajorVersion;
        public int MinorVersion;
        public int BuildNumber;
        public int PlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string CSDVersion;
        public ushort ServicePackMajor;
        public ushort ServicePackMinor;
        public short SuiteMask;
        public byte ProductType;
        public byte Reserved;
    }
}
