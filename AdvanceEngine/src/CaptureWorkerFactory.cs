/*
 * Chooses the capture worker for a scanner from the exact runtime type of its projector: trigger
 * and TB2 projectors get their own workers, and any other projector gets the general
 * pattern-and-wait CaptureWorker.
 */
using System.Windows.Forms;
using System.Drawing;
using Common;

namespace AdvanceEngine
{
    static class CaptureWorkerFactory
    {
        /// <summary>
        /// The match uses GetType() equality rather than "is", so a subclass of either projector
        /// type falls through to the general CaptureWorker.
        /// </summary>
        public static CaptureWorkerBase CreateCaptureWorker(AdvanceScanner _scanner, Image[] _patterns, Camera[] _cameras)
        {
            // Decide which class to instantiate based on the projector model.
            if (_scanner.proj.GetType() == typeof(ProjectorTrigger))
                return new CaptureWorkerTrigger(_scanner, _patterns, _cameras);
            else if (_scanner.proj.GetType() == typeof(ProjectorTB2))
                return new CaptureWorkerTB2(_scanner, _patterns, _cameras);
            else
                return new CaptureWorker(_scanner, _patterns, _cameras);
        }
    }
}
