using System.Drawing;

using Common;

namespace AdvanceEngine {
    /// <summary>
    /// Capture using trigger sequences.
    /// </summary>
    class CaptureWorkerTrigger : CaptureWorkerBase {

        /// <summary>
        /// Scanner.
        /// </summary>
        private AdvanceScanner scanner = null;

        /// <summary>
        /// Pattern overlay image.
        /// </summary>
        private Image[] patterns = null;

        /// <summary>
        /// Trigger projector.
        /// </summary>
        private ProjectorTrigger projector = null;


        /// <summary>
        /// Constructor for capture worker using trigger hardware.
        /// </summary>
        /// <param name="_scanner">Scanner to use.</param>
        /// <param name="_patterns">Pattern images to use.</param>
        /// <param name="_cameras">Cameras per scanner.</param>
        internal CaptureWorkerTrigger(AdvanceScanner _scanner, Image[] _patterns, Camera[] _cameras) {
            scanner = _scanner;
            patterns = _patterns;

            if (scanner == null || patterns == null) {
                return;
            }

            // Unlike the TB2 worker there is no null check on proj, so a scanner without a
            // projector throws here.
            if (_scanner.proj.GetType() == typeof(ProjectorTrigger)) {
                projector = (ProjectorTrigger)_scanner.proj;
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

            return EnterScanMode(patterns.Length);
        }

        /// <summary>
        /// Scan.
        /// </summary>
        /// <returns>True if no problems.</returns>
        internal override bool Scan() {
            if (scanner == null || projector == null || patterns == null) {
                Report.Info(Common.Resources.Errors.Capture_InvalidProjectorOrPatterns);
                return false;
            }
            // determine settings
            double gain, digamma;
            double exposure;
            // Only exposure is used below; gain and digamma are read but not applied.
            scanner.GetExposureInfo(out digamma, out exposure, out gain);

            // iterate over all projector patterns
            for (int i = 0; i < patterns.Length; i++) {
                // Patterns without a PImageTag are skipped, so the number of captured frames can
                // be lower than patterns.Length.
                if (patterns[i].Tag != null && patterns[i].Tag.GetType() == typeof(PImageTag)) {
                    PImageTag tag = (PImageTag)patterns[i].Tag;

                    // prepare (normally clear camera stream)
                    foreach (Camera cam in cameras) {
                        cam.PreCaptureScanImage();
                    }

                    // send pattern
                    projector.setSequencePattern(tag.SequenceString());
                    // The pattern must be on screen before capture starts; postPatternDelay covers
                    // the projector switch time.
                    wait(scanner.postPatternDelay);

                    // capture images
                    foreach (Camera cam in cameras) {
                        // Waiting the exposure time (cast to whole milliseconds, e.g. 33.7 becomes
                        // 33) keeps the next pattern from being sent while cameras still expose.
                        cam.CaptureImages();
                    }

                    // wait until camera is done
                    wait((int)exposure);

                    // do post-processing
                    foreach (Camera cam in cameras) {
                        // A failure aborts the whole sequence; remaining patterns are not
                        // projected.
                        if (!cam.PostCaptureScanImage()) {
                            Report.Info(string.Format(Common.Resources.Errors.Capture_PostCaptureFail, cam.alias));
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }
}
