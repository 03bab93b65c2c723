/*
 * Keeps, for each scanner name and camera, the frame handler a script attached to a window, so
 * that handler can later be removed from VideoManager. Add replaces any earlier handler for the
 * same pair before registering a new one. Remove drops the entry and unregisters it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PluggableScannerBase;

namespace LORBELIX
{
    /// <summary>
    /// Live camera video that scripts show in a window of their own (AttachVideoWindow): each frame
    /// is drawn, scaled, into the window given by its handle.
    /// </summary>
    internal static class ScriptVideoManager
    {
        private static readonly Dictionary<string, Tuple<string, VideoManager.ImageEventHandler>> listeners =
            new Dictionary<string, Tuple<string, VideoManager.ImageEventHandler>>();

        /// <summary>
        /// Dictionary key such as "Scan1::0" for scanner Scan1, camera 0.
        /// </summary>
        private static string key(string scannerName, int cameraID) { return scannerName + "::" + cameraID; }

        internal static bool Add(string scannerName, int cameraID, IntPtr windowHandle)
        {
            var scanner = ScannerManager.GetScannerByName(scannerName);
            if (scanner == null || windowHandle == IntPtr.Zero) return false;
            // Any previous window for the pair is detached, even if the new registration below
            // then fails.
            Remove(scannerName, cameraID);
            VideoManager.ImageEventHandler draw = bmp =>
            {
                // A new Graphics is taken for the window on every frame, and the frame is
                // stretched to the window's visible area.
                using (var g = Graphics.FromHwnd(windowHandle))
                    g.DrawImage(bmp, g.VisibleClipBounds);
            };
            if (!VideoManager.AddListener(scanner.scannerID, cameraID, draw)) return false;
            listeners[key(scannerName, cameraID)] = Tuple.Create(scanner.scannerID, draw);
            return true;
        }

        internal static bool Remove(string scannerName, int cameraID)
        {
            Tuple<string, VideoManager.ImageEventHandler> listener;
            if (!listeners.TryGetValue(key(scannerName, cameraID), out listener)) return false;
            // The entry is removed before unregistering, so it is gone even when RemoveListener
            // returns false.
            listeners.Remove(key(scannerName, cameraID));
            return VideoManager.RemoveListener(listener.Item1, cameraID, listener.Item2);
        }
    }
}
