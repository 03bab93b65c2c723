/*
 * Lays out a circle's id, hide flag, radius, center and normal in declared order for native
 * interop.
 */
#pragma warning disable 1591
#pragma warning disable IDE1006 // Naming Styles

using System.Runtime.InteropServices;

namespace Common
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CircleMarshal
    {
        public int id;
        /// <summary>
        /// Sent as one byte, not the default four-byte BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]public bool hide;
        public float radius;
        public VECTOR3_Marshal center;
        public VECTOR3_Marshal normal;
    };
}
#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore 1591
