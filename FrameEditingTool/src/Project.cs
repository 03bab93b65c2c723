/*
 * Wraps the native 3D viewer library through P/Invoke and keeps a process-wide map of scan frames
 * keyed by directory name. Frames are added from a DirectoryInfo, and each one carries selected,
 * loaded and deleted flags that this class sets and reads. getFrames filters the map by a
 * combination of SelectionFlags, and the nLoaded, nSelected and nDeleted counters are built on top
 * of it. The frame flags live only in managed code, while wrappers such as isAnyEdited and
 * recenter pass straight through to the native entry points. RemoveFrame is the one operation that
 * touches disk: it deletes a frame's directory before dropping its map entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;

namespace FrameEditingTool
{
  /// <summary>
  /// Being static, the frames map below is one collection shared by every caller in the process,
  /// and its contents persist until clearFrames or RemoveFrame change them.
  /// </summary>
  static class Project
  /**
   ** The Project class facilitates access to the DLL
   ** and keeps track of the frame list.
   **/
  {
    // Access to DLL
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_LoadGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string trName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string markerName, bool unifiedMarkers, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] scanIDs, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] ifsNames, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] trNames, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] txtNames, int n, float[] cutPlaneNormal, float cutPlaneOffset, float sphereRad0, float[] sphereCenter0, float sphereRad1, float[] sphereCenter1, float[] tuningPoint1, float[] tuningPoint2, bool heMesh);
    /// <summary>
    /// Every import uses the Cdecl convention and names its custom marshaler by type string, so
    /// renaming or moving UTF8Marshaler or UTF8ArrayMarshaler fails when a call is made, not at
    /// compile time. SaveGroup, like LoadGroup above it, takes several parallel string arrays plus
    /// a single count n. Callers must keep n in step with the array lengths, because each array
    /// reaches the native side as a pointer with no length of its own.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_SaveGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string trName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string markerName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] scanIDs, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] ifsNames, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] trNames, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] markerNames, int n, bool heMesh);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_UnloadGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_IsLoaded([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_ClearProject();
    /// <summary>
    /// ExportGroup and ExportMarkers return int rather than bool, and share the same set of embed,
    /// flip, origin, world-space and scale options.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_ExportGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string outputFile, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string textureFile, bool embedTransform, bool flipVertical, bool moveToOrigin, bool worldSpace, double scaleFactor, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string ext3d3);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_ExportMarkers([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string outputFile, bool embedTransform, bool flipVertical, bool moveToOrigin, bool worldSpace, double scaleFactor);
    /// <summary>
    /// Each of the three arrays here comes with its own count argument, so the scan, transform and
    /// texture lists may differ in length.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_ExportMultiIFSToSinglePLY([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] scanPaths, int scanCount, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] transformPaths, int transformCount, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] textureNames, int textureNamesCount, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string fileName);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_SetGroupIFSFromPLYResult([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string plyPath);
    /// <summary>
    /// The caller allocates the markers buffer. A double[] is blittable, so the marshaler pins it
    /// rather than copying it, and values the native side writes are visible in the managed array
    /// after the call. The buffer must be large enough for the numMarkers entries the native side
    /// fills.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_GetMarkers([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, int numMarkers, double[] markers);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_LoadTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string trName);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_CopyGroupTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string sourceID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string targetID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_SaveTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string trName);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_SaveMeshTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string clientID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string trName);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_SaveTransforms([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string trName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] clientIDs, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] trNames, int n);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_SavePresetTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] trNamesIn, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8ArrayMarshaler")] string[] trNamesOut, int n);
    /// <summary>
    /// The sixteen ref arguments are filled in place, in the order given by their names, m00
    /// through m33. SetTransform below takes the same sixteen values in the same order, so a matrix
    /// read here can be passed back unchanged.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_GetTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, ref double m00, ref double m01, ref double m02, ref double m03, ref double m10, ref double m11, ref double m12, ref double m13, ref double m20, ref double m21, ref double m22, ref double m23, ref double m30, ref double m31, ref double m32, ref double m33);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetTransform([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, double m00, double m01, double m02, double m03, double m10, double m11, double m12, double m13, double m20, double m21, double m22, double m23, double m30, double m31, double m32, double m33);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_AddGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_RemoveGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_NumVertices();
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_NumFaces();
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_NumVerticesGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_NumFacesGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private int PROJ_NumMarkersGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_Lock([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_Unlock([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_IsLocked([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_Select([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SelectAll();
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_Deselect([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_IsSelected([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_DeselectAll();
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetStartAlign([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetFinishAlign([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetAlignTarget([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_ResetAligns([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_PrepareAlign([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_IsEdited([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_IsAnyEdited();
    /// <summary>
    /// The colour comes back through three ref floats that the caller must declare and pass by
    /// reference.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_GetGroupColour([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, ref float r, ref float g, ref float b);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_RenderModeHide([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, bool hide);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_Recenter();
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetRenderBoxes(bool render);
    /// <summary>
    /// Unlike the other imports this one is public, so callers outside the class can toggle this
    /// render setting directly without a wrapper.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static public extern void PROJ_SetRenderAxisCenter(bool render);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetRenderCutPlanes(bool render);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetRenderMarkers(bool render);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetRenderFitSpheres(bool render);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetRenderTuningPoints(bool render);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_SetTuningPoints([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, float[] tuningPoint1, float[] tuningPoint2);
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private void PROJ_ResetTuningSpheres([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, int sphereID);
    /// <summary>
    /// The clip region is given as a minimum and a maximum on each of the x, y and z axes, as
    /// doubles.
    /// </summary>
    [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern private bool PROJ_ClipGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "FrameEditingTool.UTF8Marshaler")] string groupID, double xMin, double xMax, double yMin, double yMax, double zMin, double zMax);

    // internals
    static SortedDictionary<string, ScanFrame> frames = new SortedDictionary<string, ScanFrame>(new ComparerNumericPath());
    /// <summary>
    /// Key ordering and key equality for the frames map both come from
    /// Utility.CompareNumericStrings. getFrames and selectAllFrames therefore visit frames in that
    /// order. Any two names it reports as equal (result 0) are treated as the same key by the
    /// SortedDictionary, so the second AddFrame with such a name replaces the first.
    /// </summary>
    public class ComparerNumericPath : IComparer<string>
    {
      public int Compare(string x, string y)
      {
        return Utility.CompareNumericStrings(x, y);
      }
    }

    /// <summary>
    /// getFrames combines set flags with AND, each one narrowing the result. None returns every
    /// non-null frame. Loaded together with NoLoaded, or Deleted together with NoDeleted, can never
    /// match, so such a combination yields an empty list.
    /// </summary>
    [Flags]
    internal enum SelectionFlags
    {
      None = 0,
      Selected = 1,
      Loaded = 2,
      NoLoaded = 4,
      Deleted = 8,
      NoDeleted = 16
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an unknown gid and
    /// ArgumentNullException for a null one, so callers must pass a key that AddFrame stored.
    /// </summary>
    internal static ScanFrame getFrame(string gid) {
      return frames[gid];
    }

    /// <summary>
    /// Returns a new list, so callers may modify it without affecting the map. For example,
    /// Selected | NoDeleted keeps a frame only if isSelected is true and isDeleted is false, and
    /// frames come out in comparer order.
    /// </summary>
    internal static List<ScanFrame> getFrames(SelectionFlags flags = SelectionFlags.None) {
      List<ScanFrame> toReturn = new List<ScanFrame>();

      bool sel = (flags & SelectionFlags.Selected) != 0;
      bool lod = (flags & SelectionFlags.Loaded   ) != 0;
      bool nld = (flags & SelectionFlags.NoLoaded ) != 0;
      bool del = (flags & SelectionFlags.Deleted  ) != 0;
      bool ndl = (flags & SelectionFlags.NoDeleted) != 0;

      foreach (KeyValuePair<string, ScanFrame> pair in frames) {
        ScanFrame frame = pair.Value;
        // Null values are skipped here, so they never appear in results or counts, although
        // nFrames still includes them.
        if(frame == null)
          continue;

        if (sel && !frame.isSelected)
          continue;

        if (ndl && frame.isDeleted)
          continue;

        if (del && ! frame.isDeleted)
          continue;

        if (lod && !frame.isLoaded)
          continue;

        if (nld && frame.isLoaded)
          continue;

        toReturn.Add(frame);
      }
      return toReturn;
    }

    /// <summary>
    /// A stored null value yields false, but a gid that is not in the map throws from the indexer
    /// before the null check is reached. The same applies to isLoaded and isDeleted below.
    /// </summary>
    internal static bool isSelected(string gid) {
      ScanFrame frame = frames[gid];
      if(frame == null)
        return false;

      return frame.isSelected;
    }

    internal static bool isLoaded(string gid) {
      ScanFrame frame = frames[gid];
      if(frame == null)
        return false;
      return frame.isLoaded;
    }

    internal static bool isDeleted(string gid) {
      ScanFrame frame = frames[gid];
      if(frame == null)
        return false;
      return frame.isDeleted;
    }

    /// <summary>
    /// Deletion here is only a flag. Entries stay in the map and their directories stay on disk,
    /// and getFrames can still return them unless NoDeleted is passed. Passing false clears the
    /// mark again.
    /// </summary>
    internal static void deleteFrames(List<string> gids, bool deleted) {
      foreach (string gid in gids) {
        deleteFrame(gid, deleted);
      }
    }

    /// <summary>
    /// An unknown gid throws from the indexer, and the exception stops deleteFrames part-way
    /// through its list, leaving earlier frames already changed.
    /// </summary>
    internal static void deleteFrame(string gid, bool deleted) {
      ScanFrame frame = frames[gid];
      if (frame == null)
        return;
      frame.isDeleted= deleted;
    }

    /// <summary>
    /// Only the managed isLoaded flag changes here; no native load or unload call is made. Returns
    /// false only for a stored null value, and a missing gid throws.
    /// </summary>
    internal static bool loadFrame(string gid, bool loaded) {
      ScanFrame frame = frames[gid];
      if (frame == null)
        return false;

      frame.isLoaded = loaded;
      return true;
    }

    internal static void selectFrame(string gid, bool select) {
      // Null or empty ids are dropped before the lookup, so selectFrame never throws
      // ArgumentNullException. A non-empty id that is not in the map still throws
      // KeyNotFoundException.
      if (string.IsNullOrEmpty(gid))
        return;

      ScanFrame frame = frames[gid];
      if (frame == null)
        return;

      frame.isSelected = select;
    }

    internal static void selectFrames(List<string> groups, bool select) {
      foreach (string gid in groups) {
        selectFrame(gid, select);
      }
    }

    /// <summary>
    /// Applies the value to every entry, including deleted and unloaded frames, without filtering
    /// by any flag.
    /// </summary>
    internal static void selectAllFrames(bool select) {
      foreach (KeyValuePair<string, ScanFrame> pair in frames) {
        ScanFrame frame = pair.Value;
        frame.isSelected = select;
      }
    }

    /// <summary>
    /// Empties only the managed map. Directories on disk and any state held by the native library
    /// are left as they are.
    /// </summary>
    internal static void clearFrames() {
      frames.Clear();
    }

    /// <summary>
    /// The key is the last segment of the directory path. An existing frame with the same key, by
    /// the comparer, is replaced, so its selected, loaded and deleted flags are lost.
    /// </summary>
    internal static void AddFrame(DirectoryInfo newInfo) {
      frames[newInfo.Name] = new ScanFrame(newInfo);
    }

    /// <summary>
    /// Frames with no name are ignored. The map entry is removed by frameName, so it only
    /// disappears if frameName matches the directory name AddFrame used as the key.
    /// </summary>
    internal static void RemoveFrame(ScanFrame frame) {
      if(frame == null || frame.frameName == null || frame.frameName == "")
        return;

      // remove actual directory structure
      DirectoryInfo dirInfo = frame.dirInfo;
      // Subdirectories are deleted recursively first, then the top-level files, and finally the
      // now-empty directory itself. If any Delete throws, for example an IOException on a locked
      // file, the exception propagates before frames.Remove runs. In that case the entry stays in
      // the map even though part of the directory may already be gone.
      foreach (DirectoryInfo info in dirInfo.GetDirectories()) {
        info.Delete(true);
      }
      foreach (FileInfo info in dirInfo.GetFiles()) {
        info.Delete();
      }
      dirInfo.Delete(true);
      // This step runs only after every delete succeeded, so the map never loses an entry whose
      // directory removal failed with an exception.
      frames.Remove(frame.frameName);
    }

    /// <summary>
    /// Counts raw map entries, including frames marked deleted and any null values, so it can be
    /// larger than nLoaded, nSelected or nDeleted with no flags passed.
    /// </summary>
    internal static int nFrames() {
      return frames.Count;
    }

    /// <summary>
    /// Loaded is always ORed into the caller's flags, so nLoaded(SelectionFlags.NoDeleted) counts
    /// loaded frames not marked deleted. Passing NoLoaded always gives 0.
    /// </summary>
    internal static int nLoaded(SelectionFlags flags) {
      List<ScanFrame> loaded = getFrames(SelectionFlags.Loaded | flags);
      return loaded.Count;
    }

    /// <summary>
    /// Same pattern with Selected forced on. For example, nSelected(SelectionFlags.Loaded) counts
    /// frames that are both selected and loaded.
    /// </summary>
    internal static int nSelected(SelectionFlags flags) {
      List<ScanFrame> selected = getFrames(SelectionFlags.Selected | flags);
      return selected.Count;
    }

    /// <summary>
    /// Deleted is forced on, so passing NoDeleted always gives 0, while SelectionFlags.None counts
    /// every frame marked deleted.
    /// </summary>
    internal static int nDeleted(SelectionFlags flags) {
      List<ScanFrame> deleted = getFrames(SelectionFlags.Deleted | flags);
      return deleted.Count;
    }
    
    /// <summary>
    /// Whether any group of the native viewer's project was edited.
    /// </summary>
    internal static bool isAnyEdited()
    {
      // The result comes from the native library alone. None of the managed ScanFrame flags kept
      // in frames take part in it.
      return PROJ_IsAnyEdited();
    }

    internal static void recenter()
    {
      // Forwards to the native viewer with no arguments. The frames map and its flags are not read
      // or changed.
      PROJ_Recenter();
    }
  }
}
