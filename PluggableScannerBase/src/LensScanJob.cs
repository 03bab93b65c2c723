/*
 * Captures one set of lens calibration images on a connected scanner and finds calibration points
 * in them. process pauses video and triggering, gets a new id with matching image and point file
 * names from the scanner, captures, then runs point finding. It then raises a points-changed
 * calibration event, re-enables triggering, and restarts video only if it was running before.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using PluggableScannerBase.Properties;

namespace PluggableScannerBase
{
    //!A generic "Capture" job for doing the 3d lens calibration.
    public class LensScanJob : JobBase
    {
        private Scanner         scanner;
        /// <summary>
        /// Stays -1 until a capture succeeds, and is set even if point finding then fails.
        /// </summary>
        public int              imageID = -1;
        
        #region Constructors
        public LensScanJob( Scanner _scanner )
        {
            scanner = _scanner;
        }
        #endregion

        #region JobBase Implementation
        //!If aborting makes sense for a job.
        public override bool abortSupport()
        {
            return true;
        }

        //!Performs the actual work of the job in the thread.
        public override bool process()
        {
            if( scanner == null ) return false;
            if( !scanner.IsConnected() )
                return Report.Error( string.Format( Common.Resources.Errors.UI_ScannerNotConnected, scanner.ScannerName ) );

            // Read before StopVideo so the original video state can be restored at the end.
            bool isRunning = scanner.IsVideoRunning();
            // Video is stopped and triggering disabled during the capture
            scanner.StopVideo();
            scanner.SetTriggerEnabled( false );
            ui.setText( Common.Resources.Messages.UI_CapturingImages );
            List<string> images, points;
            // This local shadows the field, which is assigned only after a successful capture.
            int imageID = scanner.GenerateNewLensNames( out images, out points );
            bool ret = scanner.LensCapture( images );
            if( ret == true )
            {
                ui.setText( Common.Resources.Messages.UI_FindingCorners );
                ret = FindPoints( images, points );
                this.imageID = imageID;
            }
            // Raised whether or not the capture succeeded.
            EngineHandler.CallCalibrationUpdate( EngineHandler.CalibrationEventState.PointsStateChanged, scanner.scannerID );
            scanner.SetTriggerEnabled( true );
            if (isRunning)
                scanner.StartVideo();
            return ret;
        }
        #endregion

        private bool FindPoints( List<string> images, List<string> points )
        {
            // Expects one path per camera slot, three in all, matching the three directories
            // GenerateNewLensNames creates.
            if( images.Count != points.Count || images.Count != 3 )
                return false;
            // The non-short-circuit &= runs each search even after one fails; the third image
            // counts only when the scanner has a texture camera.
            bool found = Calibration.FindPoints( scanner, images[0], points[0], Settings.Default.Calibrating_CalibrationBoard_SaveRainbowLinesResult );
            found &= Calibration.FindPoints( scanner, images[1], points[1], Settings.Default.Calibrating_CalibrationBoard_SaveRainbowLinesResult );
            if( scanner.IsTexture() )
                found &= Calibration.FindPoints( scanner, images[2], points[2], Settings.Default.Calibrating_CalibrationBoard_SaveRainbowLinesResult );
            return found;
        }
    };
}
