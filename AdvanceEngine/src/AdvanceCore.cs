/*
 * Declares static P/Invoke entry points and nothing else: there are no fields, no managed wrappers
 * and no checks, so each call goes straight to native code with its arguments exactly as given.
 * Callers pass file names and settings as strings, plus per-axis scale factors. Each call returns
 * either a raw int or a bool. The class is internal, so even the members marked public can be
 * reached only from inside this assembly.
 */
namespace AdvanceEngine
{
    using Common;
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed bindings to native routines in LORBELIX3DViewer.dll for marker coordinates, rotary-axis
    /// calibration and texture mapping. Every string goes through Common.UTF8Marshaler, so paths
    /// and settings reach native code as UTF-8 rather than the platform ANSI code page.
    /// </summary>
    [Localizable(false)]
    internal class AdvanceCore
    {
        /// <summary>
        /// Every entry point here uses the Cdecl convention, so the caller pops the arguments; a
        /// native export built with another convention would unbalance the stack. The library is
        /// loaded on the first call to any of these methods, not when the class loads. A missing
        /// DLL or export therefore shows up only then, as DllNotFoundException or
        /// EntryPointNotFoundException. The int result is returned untouched, and nothing in this
        /// class interprets it.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        internal static extern int CC_CalcMarkerCoords([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_CameraCalibSettings, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_markersIn1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_markersIn2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string meshFileName, float minScanDepth, float maxScanDepth, float scaleFX, float scaleFY, float scaleFZ, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_outMarkerFile);
        /// <summary>
        /// Uses the same argument order and types as CC_CalcMarkerCoords; only the two depth floats
        /// are named zNear and zFar here. Interop matches arguments by position, not by name, so
        /// native code receives the same layout from both declarations.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        internal static extern int CC_CalcMarkerCoords2([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_CameraCalibSettings, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_markersIn1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_markersIn2, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string meshFileName, float zNear, float zFar, float scaleFX, float scaleFY, float scaleFZ, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_outMarkerFile);
        /// <summary>
        /// calFiles1 and calFiles2 go through UTF8ArrayMarshaler, which hands native code a pointer
        /// rather than a managed array, so the length reaches it only through nFiles. Both arrays
        /// share that one count, so each should hold at least nFiles entries. The bool result uses
        /// default marshaling, a 4-byte Win32 BOOL, so any nonzero value reads as true.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        internal static extern bool CC_RotaryAxis([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_CameraCalibSettings, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string calibRotaryFile, int axis, int boardWidth, int boardHeight, float scaleFX, float scaleFY, float scaleFZ, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] calFiles1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] calFiles2, int nFiles);
        /// <summary>
        /// Takes no camera settings string, only the rotary file, the axis index and the scale
        /// factors. transformFiles is sized by nFiles in the same way as the arrays of
        /// CC_RotaryAxis, so the count must not exceed the array length.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        internal static extern bool CC_RotaryAxisAlignTransformation([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string calibRotaryFile, int axis, float scaleFX, float scaleFY, float scaleFZ, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] transformFiles, int nFiles);
        /// <summary>
        /// Declared public, but the enclosing class is internal, so it is still reachable only
        /// inside this assembly. All eight strings pass one by one through UTF8Marshaler. That
        /// marshaler is named by a string in MarshalType and resolved at run time. Renaming or
        /// moving it in Common therefore breaks these calls when they are first made, not at
        /// compile time.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern bool CC_CamCamUVTrace([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_IFSName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_refTransGroup, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_refTransClient, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_tarTransGroup, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_tarTransClient, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_Texture, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_CamCamCalib12, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_CamCamCalib13, float scaleFX, float scaleFY, float scaleFZ);
        /// <summary>
        /// nRef is the only count passed, so a_refIFSNames, a_refTransGroups and a_refTransClients
        /// should each hold at least nRef entries. a_Textures, a_CamCamCalibs12 and
        /// a_CamCamCalibs13 have no count of their own in this signature. The texture size comes
        /// height first (txtHight, then txtWidth); swapping the two arguments would transpose the
        /// requested size.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern bool CC_UVTrace([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] a_refIFSNames, int nRef, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] a_refTransGroups, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] a_refTransClients, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_tarIFSName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_tarTransGroup, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_tarTransClient, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] a_Textures, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] a_CamCamCalibs12, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string[] a_CamCamCalibs13, float scaleFX, float scaleFY, float scaleFZ, int txtHight, int txtWidth, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_txtName);
        /// <summary>
        /// Also takes the texture height before the width, in the same order as CC_UVTrace.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern bool CC_Color2Texture([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_IFSName, int txtHight, int txtWidth, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_txtName);
        /// <summary>
        /// Takes just two names and no size or scale arguments, unlike the other texture calls.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
        public static extern bool CC_Texture2Color([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_IFSName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] string a_Texture);
    }
}
