/*
 * Declares the managed entry points into the native 3D viewer library for project-level work on
 * named groups. These cover loading and saving groups with their scans and transforms, exporting
 * meshes and markers, reading and writing 4×4 transforms, counting geometry, and switching lock,
 * selection, visibility and overlay rendering. The class keeps no managed state: groups are
 * addressed only by a groupID string, so whatever a group holds lives on the native side between
 * calls. Every declaration uses the cdecl convention and sends each string as UTF-8 through custom
 * marshalers from the Common assembly. Nothing here checks IDs or call order; each method only
 * forwards its arguments.
 */
using System.Runtime.InteropServices;
namespace LORBELIX
{
    /// <summary>
    /// Has no instance members and only groups static extern declarations. With no access modifier
    /// this top-level class is internal, so these calls are reachable only inside this assembly.
    /// </summary>
    class ProjectManager
    {
        /// <summary>
        /// Loads one group in a single call. n is the only element count passed for scanIDs,
        /// ifsNames, trNames and txtNames, because the native side receives bare pointers, so each
        /// of those arrays needs at least n entries. The float arrays are blittable and are also
        /// passed as pointers with no length. Every bool parameter and the result use default
        /// P/Invoke marshaling, a 4-byte Win32 BOOL, because none carries a MarshalAs attribute.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_LoadGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string trName,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string markerName,
                                                   bool unifiedMarkers,
                                                   bool referenceMarker,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")]string[] scanIDs,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] ifsNames,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] trNames,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] txtNames,
                                                   int n, float[] cutPlaneNormal, float cutPlaneOffset,
                                                   float sphereRad0, float[] sphereCenter0, float sphereRad1,float[] sphereCenter1,float[] tuningPoint1, float[] tuningPoint2, bool heMesh);

        /// <summary>
        /// Takes a different array set from PROJ_LoadGroup: markerNames replaces txtNames, and
        /// there are no cut plane, sphere or tuning point values. n is again the only count for all
        /// four string arrays. The runtime resolves each marshaler from the assembly-qualified name
        /// in MarshalType, so the Common assembly must be loadable when the call is first
        /// marshaled.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_SaveGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string trName,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string markerName,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] scanIDs,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] ifsNames,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")]string[] trNames,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")]string[] markerNames,
                                                   int n, bool heMesh);

        /// <summary>
        /// Returns nothing, so an unknown groupID gives the caller no signal here; PROJ_IsLoaded
        /// can be used to check the outcome.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_UnloadGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Result is a 4-byte BOOL by default marshaling.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_IsLoaded([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Takes no ID, so it acts on the whole project rather than on one group.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_ClearProject();

        /// <summary>
        /// Returns an int code rather than a flag, and this declaration gives its values no
        /// meaning. Because the strings go out as UTF-8, non-ASCII characters in outputFile or
        /// textureFile are not narrowed to an ANSI code page. The four bool flags have the same
        /// type, so swapping two of them still compiles; argument order must match the native
        /// signature exactly.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_ExportGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string outputFile,
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string textureFile,
                                                    bool embedTransform, bool flipVertical, bool moveToOrigin, bool worldSpace, 
                                                    double scaleFactor,
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string ext3d3);

        /// <summary>
        /// Takes the same flags and scaleFactor as PROJ_ExportGroup but has no texture file or
        /// ext3d3 string, and it also returns an int code.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_ExportMarkers([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                      [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string outputFile,
                                                      bool embedTransform, bool flipVertical, bool moveToOrigin, bool worldSpace,
                                                      double scaleFactor
                                                    );


        /// <summary>
        /// Unlike the group calls, each string array here has its own count, so scanPaths,
        /// transformPaths and textureNames may differ in length. Each count must not exceed its
        /// array's length, because the native side sees only a pointer. It works from paths and
        /// takes no group ID.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_ExportMultiIFSToSinglePLY([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] scanPaths, int scanCount,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] transformPaths, int transformCount,
                                                        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] textureNames, int textureNamesCount,
                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string fileName);

        /// <summary>
        /// Both strings go out as UTF-8, and the result is a 4-byte BOOL.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_SetGroupIFSFromPLYResult([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string plyPath);


        /// <summary>
        /// markers is a blittable double[], so the marshaler pins it and passes a raw pointer, and
        /// values the native side writes land directly in the caller's array. numMarkers is the
        /// only size the native side receives, so the caller's array must be large enough for
        /// everything the native code writes.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_GetMarkers([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                    int numMarkers, double[] markers);

        /// <summary>
        /// Takes the group and a transform name, both as UTF-8, and returns a BOOL.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_LoadTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string trName);

        /// <summary>
        /// Source and target are both group IDs, and the int result is returned unchanged.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_CopyGroupTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string sourceID,
                                                           [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string targetID);

        /// <summary>
        /// Has the same shape as PROJ_LoadTransform: a groupID, a trName and a BOOL result.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_SaveTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string trName);

        /// <summary>
        /// Adds clientID as a second identifier between the group and the transform name.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_SaveMeshTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                           [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string clientID,
                                                           [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string trName);

        /// <summary>
        /// Takes one group-level trName together with two string arrays, clientIDs and trNames,
        /// which share the single count n.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_SaveTransforms([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string trName,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")]string[] clientIDs,
                                                                   [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] trNames, int n);

        /// <summary>
        /// Takes no group ID and works only on two name arrays, trNamesIn and trNamesOut, with one
        /// count n for both.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_SavePresetTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] trNamesIn,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8ArrayMarshaler, Common")] string[] trNamesOut,
                                                                   int n);

        /// <summary>
        /// Each ref double passes the address of the caller's variable, so the native side fills
        /// the sixteen entries directly. C# requires ref arguments to be definitely assigned, so
        /// callers must initialise all sixteen variables first. There is no result flag, so an
        /// unknown groupID cannot be told apart from real values.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_GetTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                      ref double m00, ref double m01, ref double m02, ref double m03,
                                                      ref double m10, ref double m11, ref double m12, ref double m13,
                                                      ref double m20, ref double m21, ref double m22, ref double m23,
                                                      ref double m30, ref double m31, ref double m32, ref double m33);

        /// <summary>
        /// Takes the sixteen values by value in the same m00 to m33 order as PROJ_GetTransform. A
        /// matrix read there can be written back by passing the same variables in the same
        /// sequence.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                       double m00, double m01, double m02, double m03,
                                                        double m10, double m11, double m12, double m13,
                                                        double m20, double m21, double m22, double m23,
                                                        double m30, double m31, double m32, double m33);

        /// <summary>
        /// Unlike PROJ_RemoveGroup, this returns a BOOL, so a failed add can be detected.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_AddGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Void, so removing an unknown ID goes unreported.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_RemoveGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Counts across the whole project; PROJ_NumVerticesGroup gives the count for one group.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_NumVertices();

        /// <summary>
        /// Counts across the whole project; PROJ_NumFacesGroup is the per-group form.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_NumFaces();

        /// <summary>
        /// Per-group vertex count, returned as a plain int.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_NumVerticesGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Per-group face count, returned as a plain int.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_NumFacesGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Per-group marker count, one of the values a caller has when choosing numMarkers for
        /// PROJ_GetMarkers.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int PROJ_NumMarkersGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// PROJ_Lock and PROJ_Unlock both return nothing, so PROJ_IsLocked is the only way here to
        /// read the lock state back.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_Lock([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Takes the same groupID form as PROJ_Lock and also gives no result.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_Unlock([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Result is a 4-byte BOOL.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_IsLocked([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Selects by ID and returns nothing; PROJ_IsSelected reads the state back.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_Select([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Takes no ID and applies to every group the native side holds.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SelectAll();

        /// <summary>
        /// Deselects one group by ID and reports nothing.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_Deselect([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Result is a 4-byte BOOL.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_IsSelected([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Takes no ID and is the project-wide form of PROJ_Deselect.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_DeselectAll();

        /// <summary>
        /// Per-group edited flag; PROJ_IsAnyEdited is the project-wide form.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_IsEdited([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID);

        /// <summary>
        /// Takes no ID and returns one BOOL for the whole project.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_IsAnyEdited();

        /// <summary>
        /// The three ref floats pass the caller's variables by address, so r, g and b are written
        /// in place and must be assigned before the call.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_GetGroupColour([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID, ref float r, ref float g, ref float b);
        /// <summary>
        /// A single bool carries both directions, so the same call hides or shows a group depending
        /// on hide.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_RenderModeHide([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID, bool hide);

        /// <summary>
        /// Takes no arguments and returns nothing, so it acts on the project as a whole.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_Recenter();

        /// <summary>
        /// Each PROJ_SetRender call takes one project-wide bool and no group ID.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetRenderBoxes(bool render);

        /// <summary>
        /// Project-wide switch with no group ID, like the other render toggles.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetRenderAxisCenter(bool render);

        /// <summary>
        /// Project-wide switch with no group ID.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetRenderCutPlanes(bool render);
        /// <summary>
        /// Project-wide switch with no group ID.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetRenderMarkers(bool render);
        /// <summary>
        /// Project-wide switch with no group ID.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetRenderFitSpheres(bool render);
        /// <summary>
        /// Project-wide switch with no group ID; PROJ_SetTuningPoints below sets the point values
        /// per group.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetRenderTuningPoints(bool render);
        /// <summary>
        /// Both float arrays are passed as pointers with no length, so their sizes depend only on
        /// what the native side reads.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_SetTuningPoints([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,
                                                         float[] tuningPoint1, float[] tuningPoint2);

        /// <summary>
        /// sphereID is passed as a plain int, and no range check happens on this side.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void PROJ_ResetTuningSpheres([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID,int sphereID);


        /// <summary>
        /// The six bounds go by value in min/max pairs for x, y and z, so their order matters. The
        /// result is a 4-byte BOOL.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_ClipGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Common.UTF8Marshaler, Common")] string groupID, double xMin, double xMax,double yMin, double yMax, double zMin, double zMax);
    }
}
