/*
 * Declares P/Invoke entry points into a native viewer and processing library, together with an
 * empty constructor; callers pass file names, scale factors and opaque native handles straight
 * through. Handles come from the HH_Create functions as void pointers and are handed to the
 * alignment, marker, save and preview routines. The caller must release each handle with the
 * matching HH_Dispose function, because nothing here tracks it. Routines that report back do so
 * through bool or int returns, ref parameters and caller-allocated arrays that the native code
 * fills in place.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using Common;
using SBSDKNet;

namespace ScanboxEngine
{
    /// <summary>
    /// Binds native routines in LORBELIX3DViewer.dll. Every import uses the Cdecl convention, and its
    /// stack cleanup has to match the native export. Path and name strings go through UTF8Marshaler
    /// so that non-ASCII file paths arrive as UTF-8.
    /// </summary>
    [Localizable(false)]
    internal class SBCore
    {

		/// <summary>
		/// Takes four input names, a depth range, per-axis scale factors and an output name, and
		/// reports an int status rather than a bool; no managed buffer is involved, so every
		/// argument travels inward only.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int CC_CalcMarkerCoords([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_CameraCalibSettings, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_markersIn1, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_markersIn2, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string meshFileName,
			float minScanDepth, float maxScanDepth, float scaleFX, float scaleFY, float scaleFZ,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_outMarkerFile);


		/// <summary>
		/// Shares the argument layout of CC_CalcMarkerCoords, with the depth pair named zNear and
		/// zFar instead; the types are identical, so swapping one call for the other compiles
		/// without any change.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int CC_CalcMarkerCoords2([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_CameraCalibSettings,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_markersIn1,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_markersIn2,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string meshFileName,
			float zNear, float zFar, float scaleFX, float scaleFY, float scaleFZ,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_outMarkerFile);
		
		
		/// <summary>
		/// calFiles1 and calFiles2 cross as arrays of UTF-8 pointers with no length attached, so
		/// nFiles tells the native side how many entries to read and should not exceed either
		/// array's length. For example, two lists of 12 file names need nFiles set to 12.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool CC_RotaryAxis([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_CameraCalibSettings, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string calibRotaryFile, int axis, int boardWidth, int boardHeight,
			float scaleFX, float scaleFY, float scaleFZ,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] calFiles1,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] calFiles2, int nFiles);


		/// <summary>
		/// Same count rule as CC_RotaryAxis: nFiles has to describe transformFiles, which crosses
		/// as a bare pointer array.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool CC_RotaryAxisAlignTransformation([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string calibRotaryFile, int axis,
			float scaleFX, float scaleFY, float scaleFZ,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] transformFiles, int nFiles);


		/// <summary>
		/// Every input is a name string or a scale factor, and the bool result is marshaled by
		/// default as a four-byte Win32 BOOL, so the native export has to return an int-sized
		/// value.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CC_CamCamUVTrace([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_IFSName, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_refTransGroup,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_refTransClient,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_tarTransGroup,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_tarTransClient,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_Texture,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_CamCamCalib12,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_CamCamCalib13, 
			float scaleFX, float scaleFY, float scaleFZ);


		/// <summary>
		/// nRef is passed next to a_refIFSNames as its only length, and the other string arrays
		/// cross as bare pointers with no lengths of their own. txtHight and txtWidth come height
		/// first, the reverse of the width, height order used by the HH texture routines, so
		/// argument order matters when calling.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CC_UVTrace([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] a_refIFSNames, int nRef,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] a_refTransGroups, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] a_refTransClients,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_tarIFSName,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_tarTransGroup,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_tarTransClient,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] a_Textures,
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] a_CamCamCalibs12, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] string[] a_CamCamCalibs13,
			float scaleFX, float scaleFY, float scaleFZ, int txtHight, int txtWidth, 
			[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_txtName);



		/// <summary>
		/// Takes only two names and reports success or failure through the same four-byte bool
		/// convention.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern bool CC_Texture2Color([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_IFSName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_Texture);

		/// <summary>
		/// Returns an unmanaged handle as a raw pointer that the caller owns until it is passed to
		/// HH_DisposeAlignmentController; any method holding it needs an unsafe context.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* HH_CreateAlignmentController();

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_DisposeAlignmentController(void* alignCtrl);

		/// <summary>
		/// Takes the existing handle rather than returning a new one, so the caller keeps the same
		/// pointer and still disposes it afterwards.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_ReinitAlignmentController(void* alignCtrl);

		/// <summary>
		/// Marker handles come from this separate factory and are released with
		/// HH_DisposeMarkerAlignmentController, not with the alignment disposer.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* HH_CreateMarkerAlignmentController();

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_DisposeMarkerAlignmentController(void* markerCtrl);
        
		/// <summary>
		/// Creates a mesh handle that the save, load, generate and preview routines below accept as
		/// ifs or pIFS; HH_DisposeMPAIFS releases it.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* HH_CreateMPAIFS();

		/// <summary>
		/// Takes no handle at all, so it acts on state not tied to any controller or mesh passed
		/// from here.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void HH_ZEnable(bool enable);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_SaveMPAIFS([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_IFSName, void* ifs, int formatType);

		/// <summary>
		/// The transform array is blittable and is pinned rather than copied for the call;
		/// doTransform travels as a separate flag next to it.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_SaveMPAIFSWithTrans([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_IFSName, void* ifs, int formatType, double[] transform, bool doTransform);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_DisposeMPAIFS(void* ifs);
        
		/// <summary>
		/// Pairs with HH_DisposeMPATexture; the handle can be filled by HH_LoadMPATextureFromBinary
		/// and written out with HH_SaveMPATextureClassBinary.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* HH_CreateMPATexture();

        /// <summary>
        /// Takes raw texture bytes from managed arrays with explicit width and height, unlike
        /// HH_SaveMPATextureClassBinary, which takes texture handles and no dimensions.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HH_SaveMPATextureBinary([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_IFSName, byte[] leftTexture, byte[] rightTexture, int width, int height, int bpp);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]        
        public static extern unsafe void HH_SaveMPATextureClassBinary([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_IFSName, void* leftTexture, void *rightTexture, int bpp);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void* HH_DisposeMPATexture(void* mpaImage);
        
		/// <summary>
		/// Applies all alignment settings in one call on a handle from
		/// HH_CreateAlignmentController. The list is positional and mixes doubles and ints, so two
		/// same-typed values given in swapped order still compile.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_SetAlignParameter(void* alignCtrl, double p2p, int numOfICPIterations, int samplingSize, int numOfGlobalEvaluation, int timeout, double overlappingTolerance, double icpTolerance, double globalICPTolerance, int failedScanLimit, int presetType, bool initialize);

		/// <summary>
		/// Depth bounds here are ints, while the CC_ routines take floats for their depth ranges.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_SetMarkerParameter(void* markerController, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string tempPath, int zNear, int zFar);

		/// <summary>
		/// newIds is a caller-allocated buffer and newIdCount is passed by ref, so the native side
		/// can report how many entries it wrote; elapsedTime and clearQueue are likewise in-out
		/// values. Primitive arrays such as transform are pinned, so values the native code writes
		/// into them are visible to the caller after return.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_MarkerAlignPreview(void* markerCtrl, void* meshCtrl, void* pIFS, void* pMarker, int[] newIds, ref int newIdCount, ref int elapsedTime, ref bool clearQueue, double[] transform, byte[] leftTexture, byte[] rightTexture, int width, int height, int bpp, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string tempPath);

		/// <summary>
		/// Unlike the preview call, the textures arrive here as native handles, and pretransformed
		/// is a flag passed alongside the transform array.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_MarkerPostAlign(void* markerCtrl, void* pIFS, void* pMarker, double[] transform, void* leftTexture, void* rightTexture, int bpp, bool pretransformed);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_MarkerCloudAlign(void* markerCtrl, void* pMarker, double[] transform, bool needTransform);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_MarkerFineAlign(void* markerCtrl, void* meshCtrl, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string tempPath, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string savePath);

		/// <summary>
		/// Follows the same in-out pattern as HH_MarkerAlignPreview for newIds, newIdCount,
		/// elapsedTime, clearQueue and transform, but works on an alignment handle.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_Align(void* alignCtrl, void* pIFS, int[] newIds, ref int newIdCount, ref int elapsedTime, ref bool clearQueue, 
			double[] transform,[MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string tempPath);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_AddBinaryToController(void* controller, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string binName, bool enhancedTextureFiltering);

		/// <summary>
		/// nVertices is passed by ref and transform is a pinned double array, so both can carry
		/// results back from the load.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_LoadIFSFromBinary(void* pifs, ref int nVertices, double[] transform, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string binName, bool reverseTransform);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_LoadMPATextureFromBinary(void* mpaImage, int width, int height, bool isColor, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string binName);

		/// <summary>
		/// controller and pIFS are both plain void pointers, so a handle of the wrong kind in
		/// either position is not caught at compile time.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_GenerateIFSFromController(void* controller, void* pIFS, int smoothingOption);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_GenerateMarkerASCFromController(void* controller, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string ascName);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe bool HH_SetIFSFromPLYResult(void* pIFS, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string plyName, bool isSLPIFS);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern void HH_HideLastHHPreviewMesh(bool hide);

		/// <summary>
		/// Takes the same newIds buffer and ref count shape that HH_Align fills, so those outputs
		/// fit this input directly.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_AddHHPreviewMesh(void* pIFS, int[] newIds, ref int newIdCount, double[] transform, bool resetCamera, bool updateLatestMesh);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_UpdateOnlyLatestMesh(void* pIFS, double[] trMat, bool resetCamera, bool alignFailed);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_ReinitHHPreviewMesh(void* pIFS, bool resetCamera);

		/// <summary>
		/// Declared internal, like the first four CC_ imports, so only this assembly can call it,
		/// while most HH_ imports are public.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_ShowHandheldDistanceBar(bool show);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_SetHandheldDistanceBarCurrentDepth(float currentDepthMin, float currentDepthMax);

		/// <summary>
		/// normal is a caller-allocated float array that the native code writes into, and distance
		/// comes back by ref; HH_SetCutplane takes the same pair by value.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_GetCutplane(void* alignCtrl, float[] normal, ref float distance);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_SetCutplane(void* alignCtrl, float[] normal, float distance);

        /// <summary>
        /// Takes only the alignment handle, so no plane data crosses the boundary.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe void HH_ResetCutplane(void* alignCtrl);

        /// <summary>
        /// Takes a marker handle and a transform passed as a pinned double array.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern unsafe void HH_AddHHMarker(void* pMarker, double[] transform);

		/// <summary>
		/// Every other member is static, so this empty public constructor yields an object that
		/// holds no state.
		/// </summary>
		public SBCore()
        {
        }
    }
}
