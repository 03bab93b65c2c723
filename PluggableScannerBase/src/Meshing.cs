/*
 * Declares the cleanup levels that the plug-ins share and a static set of Cdecl P/Invoke entry
 * points into LORBELIX3DViewer.dll. The entry points pass file names, counts and tuning values
 * rather than image or mesh buffers, so one call hands data to the next only through the names the
 * caller supplies. For example, corrImgName is the last argument of each CC_CorrMap call and the
 * first argument of CC_MeshCorrMap. No state is kept on the managed side, and every string or
 * string array goes through the UTF-8 marshalers from the Common assembly.
 */
using Common;
using System.Runtime.InteropServices;

namespace PluggableScannerBase
{
    /// <summary>
    /// Int-backed levels in which the five members without initializers take 0 to 4, and each alias
    /// equals one of them, so HIGH, HighCleanup and Rugged are all 3. Aliases compare equal, and a
    /// switch cannot list two of them as separate cases. Converting a shared value to text may
    /// return any of its names. CameraLaser follows Flat, which is 4, so it is 5.
    /// </summary>
    public enum CleanUpType
    {
        /// <summary>
        /// 0, and therefore also the value of any CleanUpType field that is never assigned.
        /// </summary>
        NONE,
        RELAXED,
        STANDARD,
        HIGH,
        /// <summary>
        /// 4, the highest level shared by all three naming schemes. A cast from any other int still
        /// compiles but matches no member.
        /// </summary>
        EXTREME,
        // the names the G3 plug-in uses for the levels above
        None = NONE, LowCleanup = RELAXED, MediumCleanup = STANDARD, HighCleanup = HIGH, MaxCleanup = EXTREME,
        // and those the Gocator plug-in uses (CameraLaser, a level of its own, is not offered by the host)
        Moderate = RELAXED, Aggressive = STANDARD, Rugged = HIGH, Flat = EXTREME, CameraLaser
    }

    /// <summary>
    /// Holds only extern declarations. Each one is bound to the native export of the same name on
    /// its first call, so a missing DLL or export shows up then as DllNotFoundException or
    /// EntryPointNotFoundException. Every bool without MarshalAs, whether a parameter or a return
    /// value, is marshaled as a 4-byte Win32 BOOL.
    /// </summary>
    public static class Meshing
    {
        //for unmanaged, marshal the char[] and back unchanged, i.e. unmanaged is expected to be utf-8 encoded.
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_HDRCombine(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] imageNames,
            int nImages,
            int nScans,
            int nGrayImages,
            int nPhaseImages,
            int nWidePhaseImages,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] imageNamesOut,
            int nImagesOut);

        /// <summary>
        /// Takes two camera image lists but only one nImages, so both arrays travel under a single
        /// count. The calibration and output names are single strings marshaled by UTF8Marshaler
        /// rather than by the array marshaler.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_CorrMapDuo(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] cam1ImageNames,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] cam2ImageNames,
             int nImages,
             int nGrayImages,
             int nPhaseImages,
             int nWidePhaseGrayImages,
             float contrastTol,
             float gammaTol,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string cameraCalibFileName,
             float degenerateCorrStepTol,
             int snapDistOffset,
             bool hotPixelCorrection,
             int widePhaseBlurRadius,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string corrImgName);


        /// <summary>
        /// Unlike the other correspondence calls, this one takes the image size and the plain
        /// arrays int[] N and float[] T. These are blittable, so they are pinned and passed as
        /// pointers. nFrequencies is sent separately and is not checked here against either array's
        /// length.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_CorrMapEPS(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] cam1ImageNames,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] cam2ImageNames,
             int imgWidth,
             int imgHeight,
             double offset,
             double amp,
             int nFrequencies,
             int[] N,
             float[] T,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string cameraCalibFileName,
             float degenerateCorrStepTol,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string corrImgName);

        /// <summary>
        /// Single-camera form carrying the same tuning values as CC_CorrMapDuo, plus
        /// scanImagesWidth placed before widePhaseBlurRadius. Cdecl passes arguments by position,
        /// so they must follow this exact order.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_CorrMapSingle(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] cam1ImageNames,
             int nImages,
             int nGrayImages,
             int nPhaseImages,
             int nWidePhaseGrayImages,
             float contrastTol,
             float gammaTol,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string cameraCalibFileName,
             float degenerateCorrStepTol,
             int snapDistOffset,
             bool hotPixelCorrection,
             int scanImagesWidth,
             int widePhaseBlurRadius,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string corrImgName);

        /// <summary>
        /// The depth bounds, the three scale factors, decimation and the filter counts are
        /// forwarded as given, with no range check on this side. pointsOnly and pointsFiltered are
        /// two separate BOOL arguments.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_MeshCorrMap(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string corrImgName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string cameraCalibFileName,
            float minScanDepth,
            float maxScanDepth,
            int nSmooth,
            int kSize,
            int smoothFilterType,
            int nErode,
            float smallCompTol,
            float degTriTol,
            float scaleFX,
            float scaleFY,
            float scaleFZ,
            float decimation,
            bool pointsOnly,
            bool pointsFiltered,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string meshFileName);


        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_SaveDepthMapFromPointCloud(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string meshFileName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string depthFileName,
            float scale);


        /// <summary>
        /// Takes a single meshFileName and no separate output name, as CC_MeshFromPointCloud below
        /// also does.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_PointCloudMedianSmoothing(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string meshFileName,
            int knn);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_MeshFromPointCloud(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string meshFileName,
            int nSmooth,
            int nErode,
            float smallCompTol,
            float degTriTol,
            float decimation);

        /// <summary>
        /// Returns an int rather than the bool of the earlier calls, and this declaration gives
        /// that int no meaning. The plane is a float[] N plus a scalar D, and nothing in the
        /// signature fixes N's length.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_CutPlane(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string meshFileName, float[] N, float D);

        /// <summary>
        /// The application name, input and output are three separate UTF-8 strings. The two
        /// trailing flags go as 4-byte BOOLs after the two int Poisson settings.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_PoissonMerge(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_AppName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_InputName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_OutputName,
            int a_PoissonPower,
            int a_PoissonDepth,
            bool enableDensity, bool enableColor);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_SurfaceTrimmer(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_AppName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_InputName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_OutputName,
            int a_TrimLevel);

        /// <summary>
        /// a_nIFS is the only count given for both a_InputIFSNames and a_InputTrNames.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_MergeCleanup(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_MergeIFSName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] a_InputIFSNames,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] a_InputTrNames,
            int a_nIFS,
            float a_evMult,
            bool fastDevAlg);


        /// <summary>
        /// Both VAR_ calls take an input name, one or more output names and an ext3d3 string, each
        /// as its own UTF-8 string, and each returns an int that is handed back unchanged.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int VAR_Import(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string ifsIn,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string ifsOut,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string ext3d3);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int VAR_MarkerImport(
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string markerFileIn,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string markerFileOut,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string markerMeshOut,
             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string ext3d3,
            bool importCodedMarkers, int rayRejectionTarget);


        /// <summary>
        /// An ordinary outbound call: managed code passes the scanner name and the mesh and texture
        /// file names, and no delegate is marshaled.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IPC_ScanProcessedCallback(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string scannerName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string meshFileName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string textureFileName);


        /// <summary>
        /// Height comes before width here (txtHight, txtWidth), the reverse of imgWidth, imgHeight
        /// in CC_CorrMapEPS. Swapped arguments therefore compile without complaint.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_Color2Texture(
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_IFSName,
            int txtHight,
            int txtWidth,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string a_txtName);
    }
}
