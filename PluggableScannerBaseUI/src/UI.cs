/*
 * Builds the exposure context menu for a scanner and carries out its two actions. Automatic
 * exposure pauses the scanner's video and runs the scanner's own routine under a progress dialog.
 * It then always restores the video and signals a setting change. The other action copies one
 * scanner's exposure window to all the other scanners.
 */
using System.Windows.Forms;
using Common;
using Common.Resources;
using PluggableScannerBase;

namespace PluggableScannerBaseUI
{
    /// <summary>Menus shared by the plug-ins' setting controls.</summary>
    public static class UI
    {
        /// <summary>
        /// The context menu of a scanner's exposure editor: set this scanner's exposure automatically, or
        /// give its exposure to every other scanner.
        /// </summary>
        public static ContextMenu CreateExposureContextMenu(string scannerID)
        {
            var menu = new ContextMenu();
            // The menu handlers capture scannerID and ignore the returned status.
            menu.MenuItems.Add(Messages.UI_SettingExposureAuto, (s, e) => AutoSetExposure(scannerID));
            menu.MenuItems.Add(Properties.Resources.ExposureToAllScanners, (s, e) => ExposureToAllScanners(scannerID));
            return menu;
        }

        internal static bool AutoSetExposure(string scannerID)
        {
            Scanner scanner = ScannerManager.GetScannerByID(scannerID);
            if (scanner == null) return false;
            bool ok = false, hdrRecommended = false;
            // The video state is saved before stopping, so RestoreVideoState in the finally block
            // brings it back as it was, even if the job throws.
            scanner.SaveVideoState();
            scanner.StopVideo();
            try
            {
                Utility.ProcessingProgress.perform(new GenericJob(() => ok = scanner.AutoSetExposure(out hdrRecommended)),
                    Messages.AutoSetExposureCaption, Messages.AutoSetExposureText);
            }
            finally
            {
                scanner.RestoreVideoState();
                EngineHandler.CallScannerSettingChanged(scannerID);
            }
            // ok starts false, so the error is reported unless the job reports success. A success
            // with HDR advised still returns success after the warning.
            if (!ok) return Report.Error(Errors.AutoExposureFailed);
            if (hdrRecommended) Report.Warning(Warnings.AutoSetExposureRecommendHDR);
            return Report.Success();
        }

        /// <summary>Sets the exposure bounds of this scanner on all others.</summary>
        internal static bool ExposureToAllScanners(string scannerID)
        {
            Scanner source = ScannerManager.GetScannerByID(scannerID);
            double min, exposure, max;
            if (source == null || !source.GetExposureInfo(out min, out exposure, out max)) return false;
            double size = source.GetExposureSize();
            // Every scanner except the source gets bounds from the source's current exposure up by
            // its exposure size; for example, 10 and 5 give 10 to 15.
            foreach (Scanner scanner in ScannerManager.scannerList)
                if (scanner != source)
                    scanner.SetExposureBounds(exposure, exposure + size, true);
            return Report.Success(Messages.ScannerExposuresUpdated);
        }
    }
}
