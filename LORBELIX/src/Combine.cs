/*
 * Wraps native mesh-combination entry points in LORBELIX3DViewer.dll and adds managed callers that
 * turn project group IDs into the file lists those entry points take. Each caller first resolves
 * its group IDs through Project.getGroup and returns false on the first one that does not resolve.
 * It then asks Project.prepGroupData for parallel arrays of transform, PLY and IFS paths and
 * names, and hands chosen arrays plus pathsIFS.Length to the native function. Tuning values are
 * read from application settings at call time, and the native boolean result is returned
 * unchanged.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LORBELIX
{
    /// <summary>
    /// Holds only static P/Invoke declarations and thin wrappers, so it keeps no state between
    /// calls.
    /// </summary>
    class Combine
    {
        /// <summary>
        /// Cdecl import with one UTF-8 marshalled name and a UTF-8 string array; the entry count
        /// travels separately in trNum.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool COMB_BakeGroupTransformIn ([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string trName,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] trNames, int trNum);

        /// <summary>
        /// The three string arrays are marshalled element by element as UTF-8, and N gives their
        /// shared entry count.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool COMB_Combine([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))]      string[] ifsNames,
                                                 [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] trNames,
                                                 [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))]string[] txtNames,
                                                 bool blendColors, int N);


        /// <summary>
        /// Like COMB_Combine but with two arrays, and it also takes the output file name as a UTF-8
        /// string after the count.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool COMB_CombineMarkers([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] ifsNames,
                                                        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] trNames,
                                                        int N, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string combName);

        /// <summary>
        /// Takes the arrays with count N, then smoothing, edge, small-component and hole-filling
        /// tuning values, the target IFS name and a vertex-colour flag.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool COMB_Finalize(  [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] ifsNames,
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] trNames,
                                                    int N, int smooth, float avEdgeMult, float smallCompTol, float autoHoleFilling, 
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string ifsName,
                                                    bool vertexColor);

//bool COMB_Decimate(const std::string& ifsName, int percentage);
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool COMB_Decimate([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string ifsName, int percentage);

        /// <summary>
        /// Takes two UTF-8 arrays with count N and a voxel cell size passed as a double.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool COMB_VoxelGridCombine([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] ifsNames,
                                                 [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8ArrayMarshaler))] string[] trNames,
                                                 int N, double voxelGridSize);


        /// <summary>
        /// Sends the group's transform file path and its IFS paths to COMB_BakeGroupTransformIn,
        /// with the IFS count as trNum.
        /// </summary>
        internal static bool bakeGroupTransformIn(string groupID)
        {
            var grp = Project.getGroup(groupID);
            // An unknown group ID stops here, before any file lists are built or native code runs.
            if (grp == null) return false;
            string[] pathsTrsf;
            string[] pathsPLY;
            string[] pathsIFS;
            string[] namesTrsf;
            string[] namesPLY;
            string[] namesIFS;
            // Only pathsIFS is used below, but this overload fills all six arrays in one call.
            Project.prepGroupData(groupID,
                out pathsTrsf,
                out pathsPLY,
                out pathsIFS,
                out namesTrsf,
                out namesPLY,
                out namesIFS);
            // trNum comes from pathsIFS.Length, so an empty group sends a count of zero.
            return COMB_BakeGroupTransformIn(grp.TransformFileFullName, pathsIFS, pathsIFS.Length);
        }


        /// <summary>
        /// Combines all listed groups in one native call, blending colours only when
        /// Processing_Combine_BlendTextures is set.
        /// </summary>
        internal static bool CombinePerform(List<string> groupIDs)
        {
            // Checks all IDs before building any lists, so one bad ID keeps the native call from
            // running.
            foreach(string groupID in groupIDs)
            {
                var grp = Project.getGroup(groupID);
                if (grp == null) return false;
            }
            string[] pathsTrsf;
            string[] pathsPLY;
            string[] pathsIFS;
            string[] namesTrsf;
            string[] namesPLY;
            string[] namesIFS;
            // This overload takes the whole ID list and fills the arrays across all the groups.
            Project.prepGroupData(
                groupIDs,
                out pathsTrsf,
                out pathsPLY,
                out pathsIFS,
                out namesTrsf,
                out namesPLY,
                out namesIFS);

            // N is the total number of IFS paths over all groups, and the three arrays are passed
            // in the order pathsPLY, pathsIFS, namesTrsf.
            return  COMB_Combine(pathsPLY, pathsIFS, namesTrsf, Properties.Settings.Default.Processing_Combine_BlendTextures, pathsIFS.Length);
        }

        /// <summary>
        /// Passes one group's IFS names and paths to native marker combination, with the group's
        /// marker file as the output name.
        /// </summary>
        internal static bool CombineMarkersPerform(string groupID)
        {
            var grp = Project.getGroup(groupID);
            if (grp == null) return false;
            string[] pathsTrsf;
            string[] pathsPLY;
            string[] pathsIFS;
            string[] namesTrsf;
            string[] namesPLY;
            string[] namesIFS;
            Project.prepGroupData(
                groupID,
                out pathsTrsf,
                out pathsPLY,
                out pathsIFS,
                out namesTrsf,
                out namesPLY,
                out namesIFS);
            // grp.MarkerFileFullName is Dir joined with markerFileName, which defaults to
            // markers.asc.
            return COMB_CombineMarkers(namesIFS, pathsIFS, pathsIFS.Length, grp.MarkerFileFullName);
        }

        /// <summary>
        /// Builds the final mesh named targetName from all listed groups, taking its tuning values
        /// from three settings sources.
        /// </summary>
        internal static bool FinalizePerform(List<string> groupIDs, string targetName)
        {
            foreach(string groupID in groupIDs)
            {
                var grp = Project.getGroup(groupID);
                if (grp == null) return false;
            }
            string[] pathsTrsf;
            string[] pathsPLY;
            string[] pathsIFS;
            string[] namesTrsf;
            string[] namesPLY;
            string[] namesIFS;
            Project.prepGroupData(
                groupIDs,
                out pathsTrsf,
                out pathsPLY,
                out pathsIFS,
                out namesTrsf,
                out namesPLY,
                out namesIFS);

            // Any non-zero colour-processing setting turns vertex colour on; zero turns it off.
            var vcolor = Properties.Settings.Default.Processing_Merging_ColourProcessing != 0;
            // Hole filling is scaled down by 100000, so a stored 50000 arrives as 0.5f; the
            // small-component tolerance comes from the PluggableScannerBase settings and not the
            // local ones.
            return COMB_Finalize(pathsPLY, pathsIFS, pathsIFS.Length, 
                Properties.Settings.Default.Processing_Finalize_Smooth, 
                Properties.Settings.Default.Processing_Finalize_AvEdgeMult, 
                PluggableScannerBase.Properties.Settings.Default.Processing_Generation_SmallComponentTolerance, 
                (Properties.Settings.Default.Processing_Merging_AutoHoleFilling / 100000.0f),
                targetName,
                vcolor);
        }

        /// <summary>
        /// Voxel-grid combination over all listed groups, with the same group check as the other
        /// list-based callers.
        /// </summary>
        internal static bool VoxelGridCombinePerform(List<string> groupIDs)
        {
            foreach (string groupID in groupIDs)
            {
                var grp = Project.getGroup(groupID);
                if (grp == null) return false;
            }
            string[] pathsTrsf;
            string[] pathsPLY;
            string[] pathsIFS;
            string[] namesTrsf;
            string[] namesPLY;
            string[] namesIFS;
            Project.prepGroupData(
                groupIDs,
                out pathsTrsf,
                out pathsPLY,
                out pathsIFS,
                out namesTrsf,
                out namesPLY,
                out namesIFS);

            // The cell size comes from Processing_Combine_PointCloudVoxelGridSize and is passed as
            // a double.
            return COMB_VoxelGridCombine(pathsPLY, pathsIFS, pathsIFS.Length, Properties.Settings.Default.Processing_Combine_PointCloudVoxelGridSize);
        }
    }
}
