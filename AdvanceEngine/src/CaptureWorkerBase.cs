using System.Collections.Generic;
using System.Diagnostics;
using Common;

namespace AdvanceEngine
{
    /// <summary>
    /// Base class for all capture worker implementations.
    /// </summary>
    abstract class CaptureWorkerBase
    {
        /// <summary>
        /// This variable tells the capture worker if the images to be captured are for calibration or measuring.
        /// </summary>
        public bool calibCapture;

        /// <summary>
        /// list of cameras
        /// </summary>
        protected List<Camera> cameras;

        /// <summary>
        /// Used by clients (UI) to invoke a capturing performance.
        /// </summary>
        /// <returns> True if all pattern sets were captured successfully. </returns>
        abstract internal bool Scan();
		/// <summary>
		/// Used by clients (UI) to configure camera for scanning
		/// </summary>
		/// <returns>True on success</returns>
		abstract internal bool EnterScanMode();

        /// <summary>
        /// Initializes the cameras with a list of cameras to be used for capturing
        /// </summary>
        /// <param name="_cameras"> cameras </param>
        /// <returns></returns>
        internal protected bool AddCameras(Camera[] _cameras)
        {
            // A null array fails, but an array of only nulls gives an empty camera list and still
            // succeeds.
            if (_cameras == null)
                return false;

            // Replaces any earlier list instead of adding to it.
            cameras = new List<Camera>();

            foreach (Camera _camera in _cameras)
            {
                if (_camera == null)
                    continue;
                cameras.Add(_camera);
            }
            return true;
        }

        /// <summary>
        /// Enter scan mode for each camera.
        /// </summary>
        /// <param name="aPatterns"></param>
        /// <returns></returns>
        internal protected bool EnterScanMode(int aPatterns)
        {
            bool result = true;

            foreach (Camera camera in cameras)
            {
                // Every camera is tried even after one fails, so the rollback below also reaches
                // cameras that did enter scan mode.
                result &= camera.EnterScanMode(aPatterns);
            }

            // If an error indicated, roll back all operations - finishing up and returning the error.
            if (result == false)
                LeaveScanMode();

            return result;
        }

        /// <summary>
        /// Leaves scan mode for each camera.
        /// </summary>
        /// <returns></returns>
        internal protected bool LeaveScanMode()
        {
            bool result = true;
            foreach (Camera camera in cameras)
            {
                result &= camera.LeaveScanMode();
            }
            return result;
        }

        /// <summary>
        /// Wait some time for projector to stabilize, make this method a little bit more accurate by using a waiting loop on a stopwatch
        /// </summary>
        /// <param name="waitTimeMilliSeconds"></param>
        internal void wait(int waitTimeMilliSeconds)
        {
            if (waitTimeMilliSeconds <= 0)
                return;

            Stopwatch waitTimer = new Stopwatch();
            waitTimer.Start();
            // Busy-waits on purpose for millisecond accuracy; this keeps one core fully busy for
            // the whole wait.
            do { } while (waitTimer.ElapsedMilliseconds < waitTimeMilliSeconds);
        }
    }
}
