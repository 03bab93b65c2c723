using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Common;
using static Common.Utility;
using PluggableScannerBase.Properties;

namespace PluggableScannerBase
{
    // This object must be thread safe.
    public class VideoManager
    {
        /// <summary>
        /// Listeners are called on the UI thread by the Windows Forms timer, and all listeners
        /// share the same Bitmap instance.
        /// </summary>
        public delegate void ImageEventHandler(Bitmap bmp);

        public static bool AddListener(String scannerID, int cameraID, ImageEventHandler listener)
        {
            return manager.InternalAddListener(scannerID, cameraID, listener);
        }

        public static bool RemoveListener(String scannerID, int cameraID, ImageEventHandler listener)
        {
            return manager.InternalRemoveListener(scannerID, cameraID, listener);
        }

        /// <summary>
        /// Shuts down every worker but leaves the live timer running; with no workers left, its
        /// ticks find nothing to do.
        /// </summary>
        public static void ShutDown()
        {
            // CLOSE ALL WORKERS
            lock (manager.syncRoot)
            {
                foreach (var entry in manager.workers)
                {
                    entry.Value.worker.ShutDown();
                }
                manager.workers.Clear();
            }
        }

        #region private

        private class WorkerInfo
        {
            internal readonly String scannerID;
            internal readonly int cameraID;
            internal readonly VideoWorker worker;

            /// <summary>
            /// The first listener is attached here; InternalAddListener then removes it and adds it
            /// again, which leaves one copy.
            /// </summary>
            internal WorkerInfo(String _scannerID, int _cameraID, ImageEventHandler listener)
            {
                scannerID = _scannerID;
                cameraID = _cameraID;
                worker = new VideoWorker(scannerID, cameraID);
                ImageReceived += listener;
            }

            private ImageEventHandler myImageReceived;
            internal event ImageEventHandler ImageReceived
            {
                // The compare-and-swap loop retries until no other thread changed the list between
                // the read and the swap, so a concurrent add is never lost.
                add // Using Interlocked equivalent of "myImageReceived = myImageReceived + value"
                {
                    ImageEventHandler oldHandlers, comparand;
                    do
                    {
                        oldHandlers = myImageReceived; // Point to the existing handler list
                        comparand = (ImageEventHandler)Delegate.Combine(oldHandlers, value);
                        // Attempt to swap old list with the new list.
                    } while (Interlocked.CompareExchange(ref myImageReceived, comparand, oldHandlers) != oldHandlers);
                    // In case the method was unsuccessful, repeat it with the new list.
                }
                remove // Using Interlocked equivalent of "myImageReceived = myImageReceived - value"
                {
                    ImageEventHandler oldHandlers, comparand;
                    do
                    {
                        oldHandlers = myImageReceived; // Point to the existing handler list
                        comparand = (ImageEventHandler)Delegate.Remove(oldHandlers, value);
                        // Attempt to swap old list with the new list.
                    } while (Interlocked.CompareExchange(ref myImageReceived, comparand, oldHandlers) != oldHandlers);
                    // In case the method was unsuccessful, repeat it with the new list.
                }
            }

            internal void CallImageReceived(Bitmap bmp)
            {
                // Copied to a local first so a concurrent remove cannot null the field between the
                // check and the call.
                ImageEventHandler temp = myImageReceived;
                if (temp != null) temp(bmp);
            }

            internal int numListeners
            {
                get
                {
                    ImageEventHandler temp = myImageReceived;
                    if (temp == null) return 0;
                    // Counts duplicate registrations separately, so a listener added twice has to
                    // be removed twice.
                    return temp.GetInvocationList().Length;
                }
            }
        }

        private readonly static VideoManager manager = new VideoManager();

        private VideoManager()
        {

        }
 
        /// <summary>
        /// Wraps key generation.
        /// </summary>
        static private string ToKey(String scannerID, int cameraID)
        {
            // For example, scanner "A" with camera 1 gives "A::1"; the SortedList keeps workers in
            // order of this string.
            return scannerID + "::" + cameraID;
        }

        private readonly System.Collections.Generic.SortedList<String, WorkerInfo> workers = new System.Collections.Generic.SortedList<String, WorkerInfo>();
        private readonly object syncRoot = new object();
        private int currentVideo;
        private System.Windows.Forms.Timer liveVideoTimer;
        private bool InternalAddListener(string scannerID, int cameraID, ImageEventHandler listener)
        {
            if (String.IsNullOrWhiteSpace(scannerID)) return false;
            if (listener == null) return false;
            // Negative camera numbers are refused; the scanner must already be known to
            // ScannerManager.
            if (cameraID < 0) return false;

            Scanner scanner = ScannerManager.GetScannerByID(scannerID);
            if (scanner == null) return false;

            string key = ToKey(scannerID, cameraID);

            lock (syncRoot)
            {
                // ADD LISTENER OR CREATE NEW WORKER
                if (!manager.workers.ContainsKey(key))
                {
                    manager.workers.Add(key, new WorkerInfo(scannerID, cameraID, listener));
                }

                // remove first just in case, because re-registering same listener will
                // stack the same callback multiple times
                manager.workers[key].ImageReceived -= listener;
                manager.workers[key].ImageReceived += listener;

                // CREATE A LIVE VIDEO TIMER
                // NOTE: THIS TIMER SHOULD ONLY EXIST IF THERE EXISTS ACTIVE LISTENERS.
                if (liveVideoTimer == null)
                {
                    // A Windows Forms timer, so ticks run on the UI thread that created it; the first
                    // listener added starts it.
                    liveVideoTimer = new System.Windows.Forms.Timer();
                    liveVideoTimer.Interval = Settings.Default.Cameras_LiveView_Interval;
                    liveVideoTimer.Tick += LiveVideoTimerTick;
                    liveVideoTimer.Start();
                }
            }

            return true;
        }

        private bool InternalRemoveListener(string scannerID, int cameraID, ImageEventHandler listener)
        {
            if (String.IsNullOrWhiteSpace(scannerID)) return false;
            string key = ToKey(scannerID, cameraID);
            WorkerInfo info;
            // Removing from an unknown key is not an error; true is returned in every case once
            // the ID is non-blank.
            lock (syncRoot)
            {
                if (workers.TryGetValue(key, out info))
                {
                    info.ImageReceived -= listener;

                    // CLOSE EMPTY VIDEO WORKER
                    if (info.numListeners == 0)
                    {
                        info.worker.ShutDown();
                        workers.Remove(key);
                    }
                }

                // STOP LIVE VIDEO TIMER
                if (workers.Count == 0 && liveVideoTimer != null)
                {
                    liveVideoTimer.Stop();
                    liveVideoTimer = null;
                }
            }

            return true;
        }

        private void LiveVideoTimerTick(object sender, EventArgs e)
        {
            // DON'T STACK IF CONCURRENTLY BUSY
            if (AppMonitor.IsBusy()) return;

            // Read again on each tick so a changed setting takes effect without restarting.
            liveVideoTimer.Interval = Settings.Default.Cameras_LiveView_Interval;

            lock (syncRoot)
            {
                // ITERATE FROM WHERE WE LAST LEFT OFF SO CAMERAS GET POLLED EVENLY.
                for (int i = currentVideo; i < workers.Count; i++)
                {
                    var info = workers.Values[i];
                    Scanner scanner = ScannerManager.GetScannerByID(info.scannerID);
                    if (scanner == null) continue;
                    if (scanner.IsVideoRunning(info.cameraID))
                    {
                        // UPDATE VIDEO USING POLLING
                        Bitmap bmp = info.worker.UpdateVideo();
                        if (bmp != null)
                        {
                            // SUCCESSFULLY RECEIVED A FRAME
                            info.CallImageReceived(bmp);
                            // Can equal Count, in which case the next tick scans nothing and then
                            // resets to 0.
                            currentVideo = i + 1;
                            return;
                        }
                    }
                }

                // RESET TO START HERE IF WE DIDN'T FIND WORK TO DO. THIS WILL PREVENT
                // SKIPPING ANY WORKERS IN THE LIST.
                currentVideo = 0;
            }
        }

        #endregion private
    }
}
