using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// Sequential layout must match the native 3-float vector.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VECTOR3_Marshal
    {
        public float x;
        public float y;
        public float z;
    }
}
