using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Common;

namespace G3Engine
{
    [Localizable(false)]
    internal class G3Core
    {
        /// <summary>
        /// Native entry points into LORBELIX3DViewer.dll using the Cdecl convention. String arguments
        /// are marshalled as UTF-8 through Common.UTF8Marshaler, so paths with non-ASCII characters
        /// reach native code as UTF-8 bytes and not in the ANSI code page.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_CreateRawIFS([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string rawIFS/*in*/, Int32 width/*in*/, Int32 height/*in*/, double xOffset, double xResolution, double yOffset, double yResolution, double zOffset, double zResolution, IntPtr zValues, bool generateUvs, bool rawPointCloud);
        /// <summary>
        /// nFiles is passed separately from the two string arrays, so it must not exceed the length
        /// of either calFiles1 or calFiles2.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CC_RotaryAxisG3([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")]string a_CameraCalibSettings/*in*/,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")]string calibRotaryFile/*in*/, Int32 axis/*in*/, Int32 boardWidth/*in*/, Int32 boardHeight/*in*/, float scaleFX/*in*/, float scaleFY/*in*/, float scaleFZ/*in*/,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")]string[] calFiles1/*in*/,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")]string[] calFiles2/*in*/, Int32 nFiles/*in*/);
        /// <summary>
        /// nFiles must not exceed the length of transformFiles. The array is marshalled as UTF-8
        /// strings.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CC_RotaryAxisAlignTransformation([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string calibRotaryFile/*in*/, Int32 axis/*in*/, float scaleFX, float scaleFY, float scaleFZ,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] transformFiles/*in*/, Int32 nFiles/*in*/);
    }
}
