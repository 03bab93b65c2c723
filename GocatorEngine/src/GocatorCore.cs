  /*
   * Declares the managed entry points into the native scanner library, plus three
   * rotary-calibration calls from a second native library, all as static P/Invoke stubs with no
   * managed logic of their own. Every string crosses the boundary through the UTF-8 custom
   * marshalers from the Common assembly, and scanner, sensor and processor objects travel as
   * opaque IntPtr handles. Handles returned by calls such as GC_GetProcessor are meant to be
   * passed back into later calls such as GC_Process, so the caller owns the sequencing. Success is
   * reported mostly as a bool, with uint or int results where a count, id or code comes back.
   */
  using System;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using Common;
  using static GocatorEngine.GocatorAPI;
  using static Common.UIHook;

  namespace GocatorEngine
  {

    /// <summary>
    /// Localizable(false) tells localization tooling to leave the many marshaler type-name strings
    /// alone, since they must match the Common assembly exactly. The class has no access modifier,
    /// so it is internal, and so is every stub that says internal.
    /// </summary>
    [Localizable(false)]
    class GocatorCore
    {
        /// <summary>
        /// Gets the minimum supported firmware version
        /// </summary>
        /// <param name="version"> Firmware Version </param>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GC_MinimumFirmwareVersion(ref HdiVersion version);

        /// <summary>
        /// The DLL is only loaded on the first call to any of these stubs, so a missing
        /// GocatorCore.dll shows up as a DllNotFoundException at that call rather than at startup.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GC_BuildScannerList();

        /// <summary>
        /// The index goes in as uint, so a negative int cast at the call site wraps to a very large
        /// value instead of being rejected here.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GC_GetScannerID( uint index );

        /// <summary>
        /// The result comes back as a bare uint with no separate success flag in the signature, so
        /// any error value must be recognized by the caller.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint GC_GetScannerAddress( uint index );

        /// <summary>
        /// A bool return from a P/Invoke stub is marshaled as a 4-byte Win32 BOOL by default, so
        /// the native function must return an int-sized value.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_ShutDown(IntPtr hdiScanner);

        /// <summary>
        /// The marshaler is resolved from its assembly-qualified name string when the call is first
        /// made, so renaming UTF8Marshaler or changing the Common assembly identity fails at run
        /// time, not at compile time.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_Backup(IntPtr hdiScanner, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String scannerDir);

        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_DeleteCalibration([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String scannerDir);

        /// <summary>
        /// Both directory arguments are plain strings in the same order as the parameter names,
        /// scannerDir first and scanDir second; swapping them still compiles.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_CopyCalibration([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String scannerDir, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String scanDir);

        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_IsCalibrated([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String scannerDir);

        /// <summary>
        /// The returned IntPtr is an unmanaged handle; nothing here releases it, so its lifetime is
        /// governed by the native side.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GC_GetCalibration([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String dir);

        /// <summary>
        /// nImgs is the only count passed with imgNames, so it is what tells the native side how
        /// many names to take.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_LensCapture(IntPtr hdiScanner, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String[] imgNames, int nImgs);

        /// <summary>
        /// Same parameter list as GC_Process with an extra sensor handle in front; frameCount is
        /// the only count given for images0 and images1. The long run of int, float and bool
        /// arguments is positional, so any reordering on either side silently shifts values rather
        /// than failing.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_ScanInline(IntPtr sensor, IntPtr processor,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String[] images0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String[] images1, uint frameCount, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String meshFileName,
         int nSmooth, int nErode, float smallCompTol, float degTriTol, float scaleFX, float scaleFY, float scaleFZ, float decimation, bool pointsOnly, bool pointsFiltered);

        /// <summary>
        /// processor is the same kind of IntPtr that GC_GetProcessor returns.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_Process(IntPtr processor,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String[] images0, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String[] images1, uint frameCount, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String meshFileName,
        int nSmooth, int nErode, float smallCompTol, float degTriTol, float scaleFX, float scaleFY, float scaleFZ, float decimation, bool pointsOnly, bool pointsFiltered);

        /// <summary>
        /// Returns an IntPtr handle of the type GC_Process and GC_ScanInline take as their
        /// processor argument.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GC_GetProcessor([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String scanDir);

        /// <summary>
        /// Takes no handle and returns nothing, so there is no way to tell from the call whether
        /// anything was cleared.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void GC_ClearCached();

        /// <summary>
        /// The four Show*Pattern stubs share one shape: a scanner handle in and a bool out.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_ShowFocusPattern(IntPtr hdiScanner);

        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_ShowPhasePattern(IntPtr hdiScanner);

        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_ShowBlackPattern(IntPtr hdiScanner);

        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_ShowSolidPattern(IntPtr hdiScanner);

        /// <summary>
        /// width and height are passed by reference in that order; their incoming values reach the
        /// native side and may be overwritten, so read them only after checking the bool result.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_ImageSize(IntPtr hdiScanner, ref int width, ref int height);

        /// <summary>
        /// This entry point is in LORBELIX3DViewer.dll, not GocatorCore.dll, so both libraries must be
        /// deployable for rotary calibration. calFiles1 and calFiles2 are read in pairs, nFiles
        /// entries each, so both arrays need at least nFiles elements.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CC_RotaryAxis(
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]
        String a_CameraCalibSettings, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String calibRotaryFile, int axis, int boardWidth, int boardHeight, 
        float scaleFX, float scaleFY, float scaleFZ,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] calFiles1,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] calFiles2, int nFiles);

        /// <summary>
        /// Same parameter list as CC_RotaryAxis except that the first string is a scanner
        /// directory, and it resolves from GocatorCore.dll rather than the viewer library.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_RotaryAxis(
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]
        String scannerDir, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]String calibRotaryFile, int axis, int boardWidth, int boardHeight,
        float scaleFX, float scaleFY, float scaleFZ,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] calFiles1,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] calFiles2, int nFiles);

        /// <summary>
        /// This also lives in LORBELIX3DViewer.dll. nFiles must not exceed transformFiles.Length.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CC_RotaryAxisAlignTransformation(
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String calibRotaryFile, int axis, 
        float scaleFX, float scaleFY, float scaleFZ,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] transformFiles, int nFiles);

        /// <summary>
        /// Unlike most calls here it returns int rather than bool. The two depth bounds and
        /// lineThreshold are distinct types (float and double), which the marshaler passes exactly
        /// as declared.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GC_CalcMarkerCoords(
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String scanDir,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String a_markersIn1,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String a_markersIn2,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String meshFileName,
        float minScanDepth, float maxScanDepth,
        float scaleFX, float scaleFY, float scaleFZ,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String a_outMarkerFile,
        double lineThreshold);

        /// <summary>
        /// nRef is the only count supplied for the reference-side arrays. Texture size is passed
        /// height before width, the opposite order from GC_ImageSize.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool GC_UVTrace(
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] a_refIFSNames, int nRef,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] a_refTransGroups,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] a_refTransClients,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String a_tarIFSName,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String a_tarTransGroup,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String a_tarTransClient,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] a_Textures,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String[] a_scanDir,
        float scaleFX, float scaleFY, float scaleFZ,
        int txtHeight, int txtWidth,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")] String a_txtName);

        /// <summary>
        /// The only public member, though the internal class still confines it to this assembly.
        /// The native side keeps calling the delegate after this returns, so the caller must keep
        /// the HOOK_MessageHandler instance referenced for as long as it is registered; a delegate
        /// that gets garbage-collected leaves the native side calling freed memory.
        /// </summary>
        [DllImport("GocatorCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GC_SetMessageHandler(HOOK_MessageHandler messageHandler);
    }
}
