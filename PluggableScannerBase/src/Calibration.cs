/*
 * Wraps native calibration exports as static P/Invoke declarations with the Cdecl convention, and
 * converts every string and string array to UTF-8 through custom marshalers. FindPoints is the
 * only managed method: it checks its arguments, removes the previous output, prepares the input
 * image and chooses the order of the board dimensions for the native call. Calibrator calls the
 * other externs in a fixed sequence: pre-calibration per camera, stereo post-calibration, board
 * tracing and scoring, coverage, and then the final evaluation. Each step takes file paths rather
 * than in-memory data, so results pass from one step to the next through files on disk.
 */
namespace PluggableScannerBase
{
    using System;
    using System.Runtime.InteropServices;
    using Common.Resources;
    using Common;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Managed front end to the native calibration routines exported by LORBELIX3DViewer.dll, with all
    /// path strings marshalled as UTF-8.
    /// </summary>
    public class Calibration
    {
        /// <summary>
        /// The values are distinct powers of two, and FindPoints passes them to the native side as
        /// a plain int in the calibratorPattern argument.
        /// </summary>
        public enum CalibratorPattern
        {
            CALIB_CHESSBOARD = 1,
            CALIB_CIRCLES_GRID = 2,
            CALIB_ASYMMETRIC_CIRCLES_GRID = 4,
            // The two boards the Advance calibration offers (006 FullCalibrationCtrl)
            CRCIC_1394_6 = 8,
            CRCIC_USB_4 = 16
        }

        /// <summary>
        /// The bool result goes straight back to FindPoints' caller, and nHPoints and nWPoints
        /// receive the board dimensions in whatever order FindPoints picks for the pattern.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CC_FindPoints([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String imgIn, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String imgOut, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String calOut, int nHPoints, int nWPoints, int calibratorPattern, bool useMaskOptimization, bool saveCheckerLines);

        /// <summary>
        /// Returns false without calling native code when the output name is empty, the scanner is
        /// null or the input file does not exist; otherwise it returns the native result unchanged.
        /// </summary>
        public static bool FindPoints(Scanner scanner, String inputFileName, String outputFileName, bool saveCheckerLines)
        {
            if (string.IsNullOrEmpty(outputFileName))
            {
                return false;
            }

            // The old output is deleted before the scanner and input checks, so a call that fails
            // on those checks still leaves no stale point file behind.
            Files.DeleteFile(outputFileName);
            if ((scanner == null) || !File.Exists(inputFileName))
            {
                return false;
            }

            // Runs before the native call, and the same input path then fills both the imgIn and
            // imgOut slots of CC_FindPoints.
            Utility.ConvertTo24BitBMP(inputFileName);
            bool ret = false;

            // For a circles grid, boardWidth goes into the nHPoints slot and boardHeight into
            // nWPoints, and every other pattern swaps them. For example, a board with width 9 and
            // height 6 is passed as 9,6 for circles and as 6,9 otherwise.
            if (scanner.CalibratorPattern == CalibratorPattern.CALIB_CIRCLES_GRID)
            {
                // The mask optimisation flag comes from application settings, not from the
                // scanner, so it is the same for every scanner.
                ret = CC_FindPoints(inputFileName, inputFileName, outputFileName, scanner.boardWidth, scanner.boardHeight, (int)(scanner.CalibratorPattern), PluggableScannerBase.Properties.Settings.Default.Calibrating_CalibrationBoard_MaskOptimization, saveCheckerLines);
            }
            else
            {
                ret = CC_FindPoints(inputFileName, inputFileName, outputFileName, scanner.boardHeight, scanner.boardWidth, (int)(scanner.CalibratorPattern), PluggableScannerBase.Properties.Settings.Default.Calibrating_CalibrationBoard_MaskOptimization, saveCheckerLines);
            }

            return ret;
        }

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int CC_CalibratePosition([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String cameraCalibFileName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String calIn, int axis, int nHPoints, int nWPoints, float gridDistance, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String calOut);

        /// <summary>
        /// Calibrator.preCalibrate calls this once per camera, with camID 0 or 1 matching
        /// Calibrator.CAM1 and CAM2. It passes that camera's non-empty point files and gives image
        /// height before width and board height before width.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_PreCalibrate(int camID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn1, int nImgs1, int imgH, int imgW, int nHPoints, int nWPoints, float gridDistance, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String outFile);

        /// <summary>
        /// Calibrator.postCalibrate passes index-aligned pairs of point files, so calIn1[i] and
        /// calIn2[i] come from the same shot, and nImgs is the length of both arrays.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_PostCalibrate([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn2, int nImgs, int nHPoints, int nWPoints, float gridDistance, bool fixIntrinsic, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String outFile);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CC_PrepTextureCalib([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String calFileIn, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String calFileOut);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CC_CopyCalibIntrinsics([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String calFileIn, int camInID, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String calFileOut, int camOutID);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_GenerateProjectorImage([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] imageNames, int numBinary, int numPhase, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String a_OutputFileName);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CC_RotaryAxisPreset(float rotAxisSX, float rotAxisSY, float rotAxisSZ, float rotAxisDX, float rotAxisDY, float rotAxisDZ, int motor, float scaleFX, float scaleFY, float scaleFZ, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String rotaryCalibFile);

        /// <summary>
        /// Calibrator passes the full per-camera lists here, null entries included, with nImgs
        /// equal to the shot count and one board file name per shot in pointsOut. A nonzero return
        /// is treated as failure.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CC_StereoTraceBoards([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String cameraCalibFileName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn2, int nImgs, int nHPoints, int nWPoints, float gridDistance, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] pointsOut);

        /// <summary>
        /// Calibrator uses the return value as the average board error and treats a negative value
        /// as failure. The eval array must hold nImgs floats, one per board, and Calibrator skips
        /// negative entries.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float CC_EvalBoards([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] boardNames, int nImgs, int nHPoints, int nWPoints, float gridDistance, float[] eval);

        /// <summary>
        /// Calibrator multiplies the returned value by 100 to get a percentage, so it reads the
        /// value as a fraction of full coverage.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float CC_EvalXYCalibrationCoverage([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn, int nImgs, int nHBoxes, int nWBoxes, int imgH, int imgW, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String imgOut);

        /// <summary>
        /// zFilters must hold at least two floats: Calibrator reads index 0 as the near Z bound and
        /// index 1 as the far bound.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float CC_EvalZCalibrationCoverage([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String cameraCalibFileName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] boardNames, int nImgs, int imgH, int imgW, int nHBoxes, int nWBoxes, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String imgOut, float[] zFilters);

        /// <summary>
        /// The results come back through the two ref floats. Calibrator passes the zNear and zFar
        /// derived from CC_EvalZCalibrationCoverage, so that call has to come first.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CC_EvalCalibration([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String cameraCalibFileName, float zNear, float zFar, ref float dispError, ref float ppDist);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool CC_CreateCalib3D([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String cameraCalibFileName, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] boardNames, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn1, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8ArrayMarshaler))] String[] calIn2, int nImgs, int nHBoxes, int nWBoxes, float gridBoxSize, float zNear, float zFar, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] String fName);
    }
}
