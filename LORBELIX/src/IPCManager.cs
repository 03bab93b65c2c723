/*
 * Binds the native inter-process messaging in LORBELIX3DViewer.dll. IPC_Start and IPC_Stop control
 * it, a managed handler delegate is called from native code with a command string and returns a
 * reply string, and the Callback imports report scanner events such as a finished capture, a dim
 * trigger and motion start or stop to the native side.
 */
using System.Runtime.InteropServices;

namespace LORBELIX
{
    class IPCManager
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate string IPC_AppHandler(string command);
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IPC_Start();
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IPC_Stop();
        /// <summary>
        /// Holding the handler in a static field keeps the delegate reachable; if only native code
        /// held its function pointer, the garbage collector could free it.
        /// </summary>
        internal static IPC_AppHandler AppHandler;
        [DllImport("LORBELIX3DViewer.dll", EntryPoint = "IPC_SetAppHandler", CallingConvention = CallingConvention.Cdecl)]
        private static extern void _IPC_SetAppHandler(IPC_AppHandler appHandler);
        /// <summary>
        /// Register handlers through this wrapper and not _IPC_SetAppHandler, so the field above is
        /// set before native code receives the pointer.
        /// </summary>
        internal static void IPC_SetAppHandler(IPC_AppHandler appHandler)
        {
            AppHandler = appHandler;
            _IPC_SetAppHandler(AppHandler);
        }

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IPC_CaptureCompletedCallback([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string scannerName);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IPC_DimTriggeredCallback();

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IPC_MotionDetectedCallback([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string scannerName);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IPC_MotionStoppedCallback([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string scannerName, bool motionDetected);

    }
}
