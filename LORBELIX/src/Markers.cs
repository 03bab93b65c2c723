/*
 * Runs native marker detection on scan images. detect(Scan) first copies the default marker
 * images, then calls the single-image overload for each scan camera, and that overload passes the
 * image and points file to CC_DetectMarkers2. The first failure stops the work and returns false,
 * and trace hands off to the scan's own marker generation.
 */
using System.Runtime.InteropServices;

using PluggableScannerBase;
namespace LORBELIX
{
    class Markers
    {
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CC_DetectMarkers([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))]    string inImage,
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))]    string outImage, 
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))]    string outCal,
                                                    double t1, double t2, int aSize, bool applyToneMapping, double maxDiamTol);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CC_DetectMarkers2([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))]   string inImage,
                                                     [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))]   string outImage,
                                                     [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))]   string outCal,
                                                     bool detectCodedMarkers);
        //Usage if only using the last argument(less settings), i.e., to support autobestfit over UI settings
        internal static bool detect(string imgName, string pointsName)
        {
            // get settings
            var t1 = Properties.Settings.Default.Scanning_Markers_CannyThreshold1;
            var t2 = Properties.Settings.Default.Scanning_Markers_CannyThreshold2;
            var aSize = Properties.Settings.Default.Scanning_Markers_CannyApertureSize;
            var maxDiamTol = Properties.Settings.Default.Scanning_Markers_SizeThreshold;
            var applytmo = Properties.Settings.Default.Scanning_Markers_ApplyToneMapping;
            var mark_coded = Properties.Settings.Default.Global_Marker_DetectCodedMarkers;

            // The same path is passed as input and output image, so the processed image replaces
            // the source file, and the detected points are written to pointsName.
            var result = CC_DetectMarkers2(imgName, imgName, pointsName, mark_coded);
            return result;
        }

        internal static bool detect(Scan scan)
        {
            //Copy data before different markers are to be calculated
            if (!scan.CopyDefaultMarkerImages()) return false;

            // Both arrays are indexed per camera and must have at least NumScanCameras entries, or
            // the loop below goes out of range.
            var colorNames = scan.MarkerImageNamesFullPath;
            var colorPoints = scan.MarkerPointsNamesFullPath;
            var num = scan.NumScanCameras();

            // detect markers for camera1 and camera2
            for (var i = 0; i < num; i++)
                if (!detect(colorNames[i], colorPoints[i])) return false;

            return true;
        }
        /// <summary>
        /// Returns the scan's GenerateMarkers result as is.
        /// </summary>
        internal static int trace(Scan scan)
        {
            return scan.GenerateMarkers();
        }
    }
}
