/*
 * Declares static extern bindings so managed code can call functions exported by the native viewer
 * library; no managed logic runs here, and each call goes straight through the interop marshaler.
 * The calls cover deviation statistics and colouring, call-outs, alignment and marker snapping,
 * surface and texture filtering, cut planes, sphere fitting and a rotary transform. String IDs
 * cross as UTF-8 through custom marshalers, scalar results come back through ref parameters, and
 * arrays travel as pointers to their first element. The class holds no fields, so any state that
 * carries from one call to the next is kept on the native side.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DevExpress.XtraEditors;
using Common;
using CommonUI;

namespace LORBELIX
{
	/// <summary>
	/// Thin P/Invoke surface over LORBELIX3DViewer.dll. Every entry point is declared Cdecl, so the
	/// caller pops the arguments, and a convention that differs from the native export would
	/// unbalance the stack. Group and client IDs are sent as UTF-8 through Common.UTF8Marshaler.
	/// </summary>
	internal class Registrator
	{
		// Deviation stuff 
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int REG_SaveDeviation
				  ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))] string groupID, 
				   bool ids,
				   bool targetPoints,
				   [MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))] string name);

		/// <summary>
		/// Each bool has no MarshalAs, so it crosses as a 4-byte Win32 BOOL. The native signature
		/// must use the same width, or every argument after it lands at the wrong offset.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_Deviation
				  ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))] string refID, 
				   [MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))] string tarID,
				   int selDevAlg,
				   bool invSign);
		
		/// <summary>
		/// Takes no group ID, so the caller does not choose which deviation is cleared; the native
		/// side decides from its own state.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DeviationClear();
		
		/// <summary>
		/// The ref floats are passed as pointers, and the native call writes the results into the
		/// caller's variables. C# requires those variables to be assigned before the call even
		/// though their incoming values go unused here. The clamp is passed by value.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DeviationMinMax
					(ref float devMin,
					 ref float devMax,
					 float     clamp);
		
		/// <summary>
		/// Uses the same write-back-through-ref pattern as REG_DeviationMinMax, with a single
		/// result slot.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DeviationAbsoluteAverage
					(ref float avgAbs,
					 float     clamp);
		
		/// <summary>
		/// Both averages are written back through pointers to the caller's variables, in the
		/// declared order: min first, then max.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DeviationMinMaxAverage 
					(ref float avgMin,
					 ref float avgMax,
					 float     clamp);
		
		/// <summary>
		/// Has one ref result like REG_DeviationAbsoluteAverage, with the clamp passed by value
		/// alongside it.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DeviationStandard
					(ref float devStd,
					 float     clamp);

		/// <summary>
		/// All five values are passed by value in declared order. Swapping the two green bounds
		/// would still compile because both are floats, so the order must be checked against the
		/// native export by hand.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DeviationColorsSet (float devMaxGreen, 
															float devMinGreen, 
															float clamp,
															float stepSize,
															int   step);
		
		/// <summary>
		/// The flag crosses as a 4-byte BOOL, which is the default for an unannotated bool in
		/// P/Invoke.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DeviationColorMapShowIndividualText (bool individual);
		
		/// <summary>
		/// Like the previous call, this takes one flag marshaled as a 4-byte BOOL and returns
		/// nothing.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_ShowDeviationColorMapBar (bool show);

		// Call Outs
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_MakeCallOutFromPointSelect (int x, int y);
		
		/// <summary>
		/// Takes no arguments, so it acts on whatever call-out the native side currently holds.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_ClearCallOut();
		
		// for handheld scans
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_AlignHandheld
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  int numIterations,
					  int samples,
					  int numEval,
					  double tolerance);
		
		// for during scanning
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_Snap
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  IntPtr calib,
					  int numIterations,
					  int sampleSize,
					  double tolerance,
					  bool  selected,
					  bool  useCache);
		
		// for libs
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_AlignGlobal
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  IntPtr calib,
					  int numICPIter,
					  int numEvals,
					  int sampleSize,
					  double tolerance);
		
		// for libs
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_AlignOpen3DGlobal
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  ref double rmse, ref double fitness,
					  int numICPIter,
					  int sampleSize, double voxelSize,
					  double icpTolerance, bool fastMode,
					  bool livePreview, bool firstRun, bool lastRun, long globalTimeout);
		
		/// <summary>
		/// The array marshaler hands the native side a pointer with no length attached, so nClients
		/// is the only count it sees. Keep nClients equal to groupIDs.Length. The result comes back
		/// as a double return value rather than through a ref parameter.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern double REG_AlignFine (
					 [MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8ArrayMarshaler))]string[] groupIDs,
					 int nClients,
					 int numIterations,
					 int sampleSize,
					 double tolerance,
					 bool eval);
		
		// after REG_AlignFine(), get back to where it was
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_UndoAlign
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID);

		/// <summary>
		/// The bool return is read as a 4-byte BOOL, so any non-zero native value becomes true.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_SnapMarkersGlobal
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  bool rescale,
					  double termTol);

		/// <summary>
		/// validCount and averageDistance are written back through pointers. The three distTol
		/// values and the other scalars are inputs passed by value in the order shown.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_SnapMarkersPLG
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  ref int     validCount,
					  ref float   averageDistance,
					  int         minPoints,
					  int         matchPoint,
					  float       distTolMin,
					  float       distTolMax,
					  float       distTolStep,
					  bool        onlyTarget);
		
		// smooth the surface      
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_Smooth
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  int smoothPasses);
		
		/// <summary>
		/// Takes the same shape as REG_Smooth: a UTF-8 group ID followed by a pass count.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_Erode
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  int erodePasses);
		
		/// <summary>
		/// The source IDs go through the array marshaler with nClients as their count, while the
		/// destination ID uses the single-string marshaler. The two parameters are easy to swap,
		/// because both are strings.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_ApplyTextureToVertexColours
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8ArrayMarshaler))]string[] srcGroupIDs,
					  int nClients,
				 	  [MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string destGroupID,
				 	  bool useConfidence,
				 	  bool prioritizeTextures);		 

		/// <summary>
		/// Takes only a source ID. The bool result is the one signal of the call's outcome
		/// available to managed code.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_ApplyTextureToHoles
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string srcGroupID);
		
		/// <summary>
		/// filterSize and smoothPasses are both ints, so the compiler will not catch them being
		/// passed in the wrong order.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_RemoveTextureNoise
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  int filterSize, int smoothPasses);
		
		/// <summary>
		/// Has the same argument layout as REG_RemoveTextureNoise: an ID, then a filter size and a
		/// pass count.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_SharpenTexture
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID,
					  int filterSize, int passes);
		
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_DebTest ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID);
				
		/// <summary>
		/// Passes the offset and the flag by value, and reports its outcome as a BOOL.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_CutPlane (float offset, bool presetAlignment);

		/// <summary>
		/// Takes no group ID, unlike REG_CutPlaneSetDistance and REG_CutPlaneGet.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_CutPlaneReset ();

		/// <summary>
		/// D is passed by value as a single float, after the UTF-8 group ID.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_CutPlaneSetDistance ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID, float D);

		/// <summary>
		/// float is blittable, so N is pinned and passed as a pointer, and native writes land
		/// directly in the caller's array. The caller must allocate N at the length the native side
		/// fills. D comes back through a ref.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_CutPlaneGet ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID, float[] N, ref float D);

		/// <summary>
		/// Unlike REG_CutPlane, this takes only the offset and no alignment flag.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_PresetCutPlaneHH (float offset);

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_ResetCutPlaneHH ();

		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern bool REG_ApplyCutPlaneHH ();
		
		/// <summary>
		/// k is passed by value after the UTF-8 group ID.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_TranslucencyCompensation ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string groupID, float k);

		/// <summary>
		/// The int id is passed alongside the client ID. REG_SphereRadius and REG_SphereCenter take
		/// the same pair.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_FitSphere ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string clientID, int id);

		/// <summary>
		/// The radius comes back directly as a double return value.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern double REG_SphereRadius ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string clientID, int id);

		/// <summary>
		/// xyz is a pinned double array, so the native call fills it in place. The caller must
		/// allocate it before the call.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_SphereCenter ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string clientID, int id, double[] xyz);

		/// <summary>
		/// The three arrays reach the native side as bare pointers with only numCenters to size
		/// them. The caller must allocate centers0, centers1 and factor to match what the native
		/// code reads and writes for that count.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern void REG_SphereFactor (
				 double[] centers0,
				 double[] centers1,
				 int      numCenters,
				 double   givenDist,
			 	 double[] factor);

		/// <summary>
		/// Two UTF-8 strings surround a pinned double array, and the outcome comes back as an int
		/// return rather than a bool.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern int REG_RotarySetTransform
					 ([MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string scanDir,
					  double[] angles,
					  [MarshalAs (UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof (Common.UTF8Marshaler))]string trFile);
	}
}
