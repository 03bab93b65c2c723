#pragma warning disable 1591
#pragma warning disable IDE1006 // Naming Styles

using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// A measuring plane as the viewer hands it over; only the members the plane editor reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PlaneMarshal
    {
        public int id;
    };
}
#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore 1591
