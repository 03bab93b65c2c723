using System.Drawing;

using Common;

namespace AdvanceEngine {
    /// <summary>
    /// Capture using TB2 software triggers.
    /// </summary>
    class CaptureWorkerTB2 : CaptureWorkerBase {

        /// <summary>
        /// Scanner.
        /// </summary>
        private AdvanceScanner scanner = null;

        /// <summary>
        /// Pattern overlay image.
        /// </summary>
        private Image[] patterns = null;

        /// <summary>
        /// Projector either TB or TB2.
        /// </summary>
        private ProjectorTB2 projector = null;


        /// <summary>
        /// Constructor for capture worker using TB or TB2 hardware.
        /// </summary>
        /// <param name="_scanner">Scanner to use.</param>
        /// <param name="_patterns">Pattern images to use.</param>
        /// <param name="_cameras">Cameras per scanner.</param>
        internal CaptureWorkerTB2(AdvanceScanner _scanner, Image[] _patterns, Camera[] _cameras) {
            // The fields are set before the checks, so a worker built with null input keeps them
            // and EnterScanMode and Scan report failure instead of throwing.
            scanner = _scanner;
            patterns = _patterns;

            if (scanner == null || patterns == null) {
                return;
            }

            if (_scanner.proj == null) {
                return;
            }

            // An exact type match; a subclass of ProjectorTB2 leaves projector null, which makes
            // EnterScanMode and Scan return false.
            if (_scanner.proj.GetType() == typeof(ProjectorTB2)) {
                projector = (ProjectorTB2)_scanner.proj;
            } else {
                projector = null;
            }
            AddCameras(_cameras);
        }

        /// <summary>
        /// Start scan.
        /// </summary>
        /// <returns>True if no problems.</returns>
        internal override bool EnterScanMode() {
            if (patterns == null || projector == null || patterns.Length == 0)
                return false;

            bool success = true;
            // Only the first pattern decides the start image; if its Tag is not a PImageTag this
            // cast throws, and any other id leaves the projector unchanged.
            if (((PImageTag)patterns[0].Tag).mId == PImageTag.eImage.T_BLACK) {
                projector.setPattern("Black", false);
            } else if (((PImageTag)patterns[0].Tag).mId == PImageTag.eImage.T_WHITE) {
                projector.setPattern("White", false);
            }
            // Gives the projector 150 ms to show the first pattern before the cameras are armed.
            wait(150);

            foreach (Camera cam in cameras) {
                if (cam.GetType() == typeof(CameraTB2)) {
                    // Each camera is told the pattern count up front; the &= keeps trying the rest
                    // after one fails so every camera gets the call.
                    success &= cam.EnterScanMode(patterns.Length);
                } else {
                    Report.Info(Common.Resources.Errors.Capture_InvalidCamera);
                    success = false;
                }
            }

            // On failure every camera is taken out of scan mode again, including those that
            // entered it.
            if (!success) {
                LeaveScanMode();
            }
            return success;
        }

        /// <summary>
        /// Start scan.
        /// </summary>
        /// <returns>True if no problems.</returns>
        internal override bool Scan() {
            if (scanner == null || projector == null || patterns == null) {
                Report.Info(Common.Resources.Errors.Capture_InvalidProjectorOrPatterns);
                return false;
            }

            // prepare (normally clear camera stream)
            foreach (var cam in cameras) {
                // All cameras are prepared before any is started, so no camera captures while
                // another still holds old frames.
                cam.PreCaptureScanImage();
            }

            // capture images
            foreach (var cam in cameras) {
                if (calibCapture) {
                    // In calibration capture the argument false is passed; all other captures use
                    // the default.
                    cam.CaptureImages(false);
                } else {
                    cam.CaptureImages();
                }
            }

            // do post-processing
            foreach (var cam in cameras) {
                // The first camera that fails post-processing ends the scan; later cameras are not
                // post-processed.
                if (!cam.PostCaptureScanImage()) {
                    Report.Info(string.Format(Common.Resources.Errors.Capture_PostCaptureFail, cam.alias));
                    return false;
                }
            }
            return true;
        }
    }
}
