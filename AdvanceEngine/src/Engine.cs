/*
 * Exposes scanner calibration and projector control as static methods, most of them tagged for
 * script registration. Each method opens a Tracker over its arguments and looks up the scanner by
 * name through ScannerManager. It then hands the work to that scanner. Slow work runs as a job
 * through Utility.ProcessingProgress.perform, and its result is read back from the job afterwards.
 * Geometry or image changes are announced through EngineHandler.CallCalibrationUpdate. The class
 * holds no state of its own; flags such as isCalibCapture and gamma live on the scanner. An
 * unknown scanner yields false, either silently or through the return value of Report.Error.
 */
namespace AdvanceEngine
{
    using Common;
    using Common.Resources;
    using PluggableScannerBase;
    using System.Drawing;
    using System.Linq;

    /// <summary>
    /// Scanners are looked up again by name on every call and never cached, so a scanner removed
    /// from ScannerManager between calls is simply reported as not found.
    /// </summary>
    public static class Engine
    {
        [RegisterScriptMethod, Description("Auto calculate the delay timing values for a scanner."), Returns("true if successful, false if unsuccessful."), Category("Calibrating"), Parameter("scannerID", "The scanner name.", "\"Scanner-001\"")]
        public static bool CalculateDelayTiming(string scannerName)
        {
            AdvanceScanner scanner;
            Tracker method;
            // The Tracker is created before the lookup and disposed by the using block, so its
            // scope also covers the early false return.
            using (method = new Tracker(new object[] { scannerName }))
            {
                // The as cast means a scanner that exists but is not an AdvanceScanner gives the
                // same silent false as an unknown name.
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as AdvanceScanner;
                if (scanner == null)
                {
                    return false;
                }
                return scanner.EstimateDelays();
            }
        }

        [RegisterScriptMethod, Description("Auto calculate the white balance for a scanner."), Returns("true if successful, false if unsuccessful."), Category("Calibrating"), Parameter("scannerID", "The scanner name.", "\"Scanner-001\"")]
        public static bool CalculateWhiteBalance(string scannerName)
        {
            AdvanceScanner scanner;
            Tracker method;
            using (method = new Tracker(new object[] { scannerName }))
            {
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as AdvanceScanner;
                if (scanner == null)
                {
                    return false;
                }
                // Returns the scanner's own result unchanged; no event is raised and nothing is
                // saved here.
                return scanner.CalculateWhiteBalance();
            }
        }

        [RegisterScriptMethod, Category("Calibrating"), Description("Captures a calibration image."), Returns("true if successful, false if unsuccessful."), Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
        public static bool CaptureCalibrationImage(string scannerName, out int imageID)
        {
            AdvanceScanner scanner;
            Report.Quiet quiet;
            Tracker method;
            // The stacked using blocks dispose the Quiet scope first and the Tracker last, and
            // both cover the Report.Error return.
            using (method = new Tracker(new object[] { scannerName }))
            using (quiet = new Report.Quiet())
            {
                // An out parameter must be assigned before any return, so -1 is set first; a
                // caller that gets an unknown scanner sees imageID -1.
                imageID = -1;
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as AdvanceScanner;
                if (scanner == null)
                {
                    return Report.Error(Errors.ScannerNotFound, new object[] { scannerName });
                }
                // The flag is raised before the job is built and lowered right after perform
                // returns, so it is set only while the capture runs.
                scanner.isCalibCapture = true;
                LensScanJob captureScanImageJob = new LensScanJob(scanner);
                Utility.ProcessingProgress.perform(captureScanImageJob, Common.Resources.Messages.UI_Calibration, string.Format(Common.Resources.Messages.UI_CapturingCalibrationImage, scanner.ScannerName));
                scanner.isCalibCapture = false;
                // The id is copied from the job whatever the result, so a failed capture can still
                // hand back the job's imageID.
                imageID = captureScanImageJob.imageID;
                if(!captureScanImageJob.result)
                {
                    // A failed capture only adds a warning; the scanner is still saved below, and
                    // the false result is returned to the caller.
                    Report.Warning(Common.Resources.Warnings.CornerFail, new object[0]);
                }
                scanner.Save();
                scanner.isCalibCapture = false;
                return captureScanImageJob.result;
            }
        }

        [RegisterScriptMethod, Category("Calibrating"), Description("Deletes all calibration data in a scanner."), Returns("true if successful, false if unsuccessful."), Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
        public static bool DeleteCalibration(string scannerName)
        {
            // Uses the base Scanner type with no cast, so any scanner kind can be cleared, not
            // only AdvanceScanner.
            PluggableScannerBase.Scanner scanner;
            Tracker method;
            using (method = new Tracker(new object[] { scannerName }))
            {
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
                if (scanner == null)
                {
                    return false;
                }
                scanner.DeleteCalibration();
                scanner.DeleteLensImages();
                // Sent after both deletions, so listeners see the scanner with neither calibration
                // nor lens images.
                EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.GeomteryUpdated, scanner.scannerID);
                return true;
            }
        }

        [Returns("true if successful, false if unsuccessful."), Category("Calibrating"), Description("Delete a calibration image."), RegisterScriptMethod, Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)"), Parameter("imageID", "The id of the image to delete.", "15")]
        public static bool DeleteCalibrationImage(string scannerName, int imageID)
        {
            AdvanceScanner scanner;
            Report.Quiet quiet;
            Tracker method;
            using (method = new Tracker(new object[] { scannerName, imageID }))
            using (quiet = new Report.Quiet())
            {
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as AdvanceScanner;
                if (scanner == null)
                {
                    return Report.Error(Errors.ScannerNotFound, new object[] { scannerName });
                }
                // Returns true once the scanner is found; nothing here checks whether imageID
                // named an existing image. The ImagesUpdated event fires before Save.
                scanner.DeleteLensImage(imageID);
                EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ImagesUpdated, scanner.scannerID);
                scanner.Save();
                return true;
            }
        }

        [Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)"), Description("Calibrates a scanner based on its calibration images."), Category("Calibrating"), Returns("true if successful, false if unsuccessful."), RegisterScriptMethod]
        public static bool Calibrate(string scannerName)
        {
            PluggableScannerBase.Scanner scanner;
            Calibrator calibrator;
            Tracker method;
            Report.Quiet quiet;

            using (method = new Tracker(new object[] { scannerName }))
            {
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
                if (scanner == null)
                {
                    return false;
                }
                // The Quiet scope starts only after the lookup, so the not-found false is returned
                // outside it. The finally below disposes it on each of the three returns.
                quiet = new Report.Quiet();
                try
                {
                    calibrator = null;
                    // Geometry calibration runs first, and a failure stops here before any texture
                    // work. The Calibrator handed back is discarded by this script-facing
                    // overload.
                    if (!Calibrate(scannerName, out calibrator))
                    {
                        return false;
                    }
                    // The && short-circuits: for a scanner whose IsTexture is false, the method
                    // returns true after geometry alone. If IsTexture is true and the texture step
                    // fails, the method returns false even though geometry succeeded.
                    if (scanner.IsTexture() && !CalibrateTexture(scannerName, out calibrator))
                    {
                        return false;
                    }
                    return true;
                }
                finally
                {
                    quiet.Dispose();
                }
            }

        }

        public static bool Calibrate(string scannerName, out Calibrator calibrator)
        {
            Tracker method;
            using (method = new Tracker(new object[] { scannerName }))
            {
                // Assigned first so the out parameter is set on the not-found path too.
                calibrator = null;
                PluggableScannerBase.Scanner scanner;
                Calibrator calibratorTmp;
                GenericJob<bool> calibrateJob;

                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
                if (scanner == null)
                {
                    return false;
                }
                // C# forbids using an out parameter inside an anonymous method, so the delegate
                // writes to this local instead, and the value is copied to calibrator afterwards.
                calibratorTmp = null;
                calibrateJob = new GenericJob<bool>(delegate {
                    return scanner.Calibrate(out calibratorTmp);
                });

                Utility.ProcessingProgress.perform(calibrateJob, Common.Resources.Messages.UI_Calibration, Common.Resources.Messages.CalibratingGeometry);
                // Takes whatever the delegate stored once perform has returned; if the delegate
                // never assigned it, calibrator stays null.
                calibrator = calibratorTmp;
                // Raised whether the job succeeded or not, so listeners refresh even after a
                // failed calibration.
                EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.GeomteryUpdated, scanner.scannerID);
                return calibrateJob.result;
            }

        }

        public static bool CalibrateCameraAlignment(string scannerName, out Calibrator calibrator)
        {
            Tracker method;
            using (method = new Tracker(new object[] { scannerName }))
            {
                calibrator = null;
                PluggableScannerBase.Scanner scanner;
                Calibrator calibratorTmp;
                GenericJob<bool> calibrateJob;

                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
                if (scanner == null)
                {
                    return false;
                }
                calibratorTmp = null;
                calibrateJob = new GenericJob<bool>(delegate {
                    return scanner.CalibrateCameraAlignment(out calibratorTmp);
                });

                // Reuses the geometry progress text and the GeomteryUpdated event, the same as
                // plain geometry calibration.
                Utility.ProcessingProgress.perform(calibrateJob, Common.Resources.Messages.UI_Calibration, Common.Resources.Messages.CalibratingGeometry);
                calibrator = calibratorTmp;
                EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.GeomteryUpdated, scanner.scannerID);
                return calibrateJob.result;
            }
        }

        public static bool CalibrateTexture(string scannerName, out PluggableScannerBase.Calibrator calibrator)
        {
            Tracker method;
            using (method = new Tracker(new object[] { scannerName }))
            {
                calibrator = null;
                PluggableScannerBase.Scanner scanner;
                Calibrator calibratorTmp;
                GenericJob<bool> calibrateJob;

                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
                if (scanner == null)
                {
                    return false;
                }
                calibratorTmp = null;
                calibrateJob = new GenericJob<bool>(delegate {
                    // Follows the same local-and-copy pattern as Calibrate. It uses the texture
                    // progress text, and no CallCalibrationUpdate event follows.
                    return scanner.CalibrateTexture(out calibratorTmp);
                });

                Utility.ProcessingProgress.perform(calibrateJob, Common.Resources.Messages.UI_Calibration, Common.Resources.Messages.CalibratingTexture);
                calibrator = calibratorTmp;

                return calibrateJob.result;
            }

        }

        [Description("Sets the brightness of the projector for a specific scanner."), RegisterScriptMethod, Category("Projector"), Parameter("brightness", "A brightness level from full black (0.0) to full white (1.0).", "0.85"), Parameter("scannerName", "The name of a scanner in the current calibration.", "\"AdvancePlugin::1\"")]
        public static bool SetProjectorBrightness(string scannerName, float brightness)
        {
            AdvanceScanner scanner;
            Tracker method;
            // The Tracker's array boxes brightness before the clamp, so it records the value as
            // passed, not the value stored.
            using (method = new Tracker(new object[] { scannerName, brightness }))
            {
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as AdvanceScanner;
                if (scanner == null)
                {
                    return Report.Error(Errors.ScannerNotFound, new object[] { scannerName });
                }
                // Clamped in place to the 0 to 1 bounds given here, so an out-of-range script
                // value such as 1.3 is limited, not rejected.
                Utility.Clamp<float>(0f, ref brightness, 1f);
                // Only the scanner's gamma field is set and nothing is sent to the projector here;
                // the method returns true once the scanner exists.
                scanner.gamma = brightness;
                return true;
            }
        }

        [Category("Projector"), RegisterScriptMethod, Returns("true if successful, false if unsuccessful."), Description("Displays an image on the projector."), Parameter("patternFile", "The complete path to an image.", "\"C:\\Images\\My Focus Pattern.png\""), Parameter("scannerName", "The name of a scanner in the current calibration.", "\"AdvancePlugin::1\"")]
        public static bool ShowImage(string scannerName, string imageFileName)
        {
            // Converted through FromUtf8 before anything else, so the Tracker, the loader and the
            // error message all use the converted name.
            imageFileName = StringExtensions.FromUtf8(imageFileName);
            AdvanceScanner scanner;
            Bitmap image;
            Tracker method;

            using (method = new Tracker(new object[] { scannerName, imageFileName }))
            {
                scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as AdvanceScanner;
                if (scanner == null)
                {
                    return Report.Error(Errors.ScannerNotFound, new object[] { scannerName });
                }
                image = Utility.loadImage(imageFileName);
                if (image == null)
                {
                    // The file name is formatted into the message, so a load failure reports which
                    // path could not be read.
                    return Report.Error(string.Format(Errors.ImageLoadFail, imageFileName), new object[0]);
                }
                // Returns the scanner's own result for showing the loaded bitmap.
                return scanner.SetProjectorImage(image);
            }
        }
    }
}
