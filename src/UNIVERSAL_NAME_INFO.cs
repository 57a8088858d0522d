using System.Runtime.InteropServices;

namespace MelleZo
{
    // What WNetGetUniversalName writes at level 1: a pointer to the network name, stored after it in the
    // same buffer.
    [StructLayout(LayoutKind.Sequential)]
    public struct UNIVERSAL_NAME_INFO
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpUniversalName;
    }
}
