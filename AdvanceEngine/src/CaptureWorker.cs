using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using Common;
using Common.Resources;

namespace AdvanceEngine
{
    class CaptureWorker : CaptureWorkerBase
    {
        // parent scanner class
        private AdvanceScanner scanner;

        // array of pattern images
        private Image[] patterns;

        // stopwatch for measuring exposure timings
        private Stopwatch timer = new Stopwatch();

        internal CaptureWorker(AdvanceScanner _scanner, Image[] _patterns, Camera[] _cameras)
        {
            scanner = _scanner;
            patterns = _patterns;

            // With no scanner or patterns no cameras are added; Scan then reports the error.
            if (scanner == null || patterns == null)
                return;

            AddCameras(_cameras);    
        }

        /// <summary>
        /// Util method that displays next image and waits for the projector to stabilize
        /// </summary>
        /// <param name="patternImage"></param>
        /// <param name="waitTime"></param>
        private void invokePatternAndWait(Image patternImage, int waitTime)
        {
            // Assumes that images should be presented in a form of a ProjectorForm.
            if (scanner.proj == null || !(this.scanner.proj is ProjectorForm) )
                return;

            Form parentForm = ((ProjectorForm) this.scanner.proj).form;
            if (parentForm == null)
                return;

            if (parentForm.InvokeRequired)
            {
                // Re-enters this method on the form's thread, so the wait also happens on the UI
                // thread.
                parentForm.Invoke(new Action<Image, int>(invokePatternAndWait), new object[] { patternImage, waitTime });
                return;
            }

	        //display next pattern - twice since there is some kind of bug in the projectorBox implementation. Second one is usually a wrong image.
            scanner.proj.setImage(patternImage);
	        scanner.proj.setImage(patternImage);

            wait(waitTime);

        }
        /// <summary>
        /// Used by clients to setup camera for measuring (capturing modus).
        /// </summary>
        /// <returns></returns>
        internal override bool EnterScanMode()
        {
            if (patterns == null || patterns.Length == 0)
                return false;

            return EnterScanMode(patterns.Length);
        }

        /// <summary>
        /// Used by clients to perform a measurement.
        /// </summary>
        /// <returns></returns>
        internal override bool Scan()
        {
            if (scanner == null || patterns == null)
            {
                Report.Info(Errors.Capture_InvalidProjectorOrPatterns);
                return false;
            }

	        // One projector frame in ms, rounded up, e.g. a 60 Hz refresh rate gives ceil(16.67) =
	        // 17.
	        double cameraDelay = (Math.Ceiling(1000f / (float)(Properties.Settings.Default.Projectors_RefreshRate)));

	        //Show first pattern and wait for it to stabilize
	        invokePatternAndWait(patterns[0], (int) cameraDelay + scanner.postPatternDelay);

            double min, max, cur;
            scanner.GetExposureInfo(out min, out cur, out max);

            // Current exposure time, limited to the configured maximum.
            float exposureTime = (float) Common.Utility.Clamp(0, cur, Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);

            // Add pre-capture hook.
            foreach (Camera camera in cameras)
            {
                camera.PreCaptureScanImage();
            }

            //Capture

            Stopwatch captureTime = new Stopwatch();

            int waitTime = 0;
            // Starts at 1 because pattern 0 is already shown; each pass captures the current
            // pattern and then shows the next, and the last one is captured after the loop.
            for (int i = 1; i < patterns.Length; i++)
            {
				// Zero on the first pass; later passes wait what the preparation left over from
				// the previous pass.
				wait(waitTime);

                //capture
                foreach (Camera camera in cameras)
                {
                    if (!camera.CaptureImages())
                    {
                        Report.Info(string.Format(Errors.Capture_CaptureFail, camera.alias));
                        return false;
                    }
                }

                // Exposure times are assumption based on the maximum exposure. Wait one normal delay to reduce the waiting time.
                int waitMsAfterExpose = (int)exposureTime - (int)cameraDelay;
                waitMsAfterExpose = Math.Max(0, waitMsAfterExpose);
				wait(waitMsAfterExpose + scanner.postCaptureDelay);

                // In safe mode the post-capture hooks run before the next pattern is shown;
                // otherwise they run after, in the timed block.
                if (Properties.Settings.Default.Scanning_SafeMode)
                        foreach (Camera camera in cameras)
                        {
                            if (!camera.PostCaptureScanImage())
                            {
                                Report.Info(string.Format(Errors.Capture_PostCaptureFail, camera.alias));
                                return false;

                            }
                        }

                //next pattern
                invokePatternAndWait(patterns[i], 0); // Ignoring returned delay.
				
                // Times only the hook calls below so they can be subtracted from the next wait.
                captureTime.Reset();
                captureTime.Start();

                foreach (Camera camera in cameras)
                {
                    if (!Properties.Settings.Default.Scanning_SafeMode && !camera.PostCaptureScanImage())
                    {
                        Report.Info(string.Format(Errors.Capture_PostCaptureFail, camera.alias));
                        return false;
                    }

                    if (!camera.PreCaptureScanImage())
                    {
                        Report.Info(string.Format(Errors.Capture_PreCaptureFail, camera.alias));
                        return false;
                    }
                }

                // Figure out the time range for the given camera. Should contain the capture and custom post capture calls. Use this value to wait as long as the exposure time atleast takes.
                long timeTakenOnPrePost = captureTime.ElapsedMilliseconds;

                // Imagine taht the system is split into two streams: camera preparation and capturing. The minimum time is for the
                // capturing stream to be finished - adding the difference to the normal wait time is required for waiting the first stream to be ready.
                // At minimum, just normal one postpattern delay and one wait to ensure that the image setup was started.
                // The capabilities for preperation route = postPatternDelay + capture-cameradelay = 2*cameraDelay
                waitTime = scanner.postPatternDelay + (int)cameraDelay;
                // E.g. a 50 ms post-pattern delay plus a 17 ms frame, minus 20 ms spent in hooks,
                // gives a 47 ms wait.
                waitTime -= (int)timeTakenOnPrePost;
                waitTime = Math.Max(0, waitTime);
            }

	        wait(waitTime);

            // Capture the last image.
			foreach (Camera camera in cameras)
			{
				if (!camera.CaptureImages())
				{
					Report.Info(string.Format(Errors.Capture_CaptureFail, camera.alias));
					return false;
				}
			}

            // Post delay and post hooks.
            int postCaptureDelay = (int)exposureTime - (int)cameraDelay;
            postCaptureDelay = Math.Max(0, postCaptureDelay);
            wait(postCaptureDelay + scanner.postCaptureDelay);

            // The post-capture hook after the last capture runs in both safe and normal mode.
            foreach (Camera camera in cameras)
                if (!camera.PostCaptureScanImage())
                {
                    Report.Info(string.Format(Errors.Capture_PostCaptureFail, camera.alias));
                    return false;
                }

            return true;
        }
    }
}
