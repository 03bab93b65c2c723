/*
 * Plugs the Advance scanner engine into the scanner framework by overriding Plugin. It gates
 * scanner creation on the Advance licence and finds scanner IDs both among loaded AdvanceScanner
 * objects and in 7z archives stored in camera flash memory. It builds AdvanceScanner and
 * AdvanceScan objects, and forwards HDR combining, texture reprojection and calibration lookup to
 * native calls. Both flash-reading methods follow the same sequence: skip busy cameras, connect,
 * check flash support, read flash into a buffer, validate it as an archive, extract
 * scannerInfo.xml, and disconnect in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using SevenZip;
using Common;
using Common.Resources;
using PluggableScannerBase;

namespace AdvanceEngine
{
    public class AdvancePlugin : Plugin
    {
        /// <summary>
        /// Native entry point whose string argument goes through the custom UTF8Marshaler named by
        /// its assembly-qualified type name; GetCalibration passes its dir straight through and
        /// returns the raw pointer unchanged.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr CC_GetCalibration([MarshalAs(UnmanagedType.CustomMarshaler,
            MarshalType = "Common.UTF8Marshaler, Common, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null")]string dir);

        #region Plugin Overrides

        public override void Exit()
        {
            // Camera and projector factories are shut down before the base Exit runs.
            AdvanceEngine.CameraFactory.Exit();
            AdvanceEngine.ProjectorFactory.Exit();
            base.Exit();
        }

        public override String friendlyID { get { return Messages.UI_Plugin_Friendly_Name_Advance; } }

        public override bool canCreateNew { get { return Licensing.AllowAdvance; } }

        /// <summary>
        /// Returns a fresh empty list on each read; Advance scanner IDs are gathered by
        /// getAdvanceScannerIDs instead.
        /// </summary>
        public override System.Collections.Generic.List<String> scannerIDs {
            get {
                List<string> ids = new List<string>();
                return ids;
            }
        }

        /// <summary>
        /// Collects IDs first from every AdvanceScanner in ScannerManager.scannerList, then from
        /// each idle camera of cameraType whose flash holds a valid archive containing
        /// scannerInfo.xml. Returns null, not an empty list, without the Advance licence. IDs from
        /// scannerList are added without a duplicate check, while flash IDs already present are
        /// skipped; for example, if scannerList yields A and two cameras both store A, A appears
        /// once.
        /// </summary>
        public override List<string> getAdvanceScannerIDs(string cameraType)
        {
            //Add all scannerIDs from AdvanceScanner in ScannerManager.scannerList
            List<string> IDs = new List<string>();

            if (!Licensing.AllowAdvance)
                return null;

            foreach (var scanner in ScannerManager.scannerList)
            {
                var aScanner = scanner as AdvanceScanner;
                if (aScanner != null)
                {
                    IDs.Add(aScanner.scannerID);
                }
            }

            //Add all scannerIDs from cameras with scanner info stored in the FLASH memory
            List<CameraInformation> cameraList = AdvanceEngine.CameraFactory.GetCameraList(cameraType);
            foreach (CameraInformation info in cameraList)
            {
                // Busy cameras are skipped before any Connect call.
                if (AdvanceEngine.CameraFactory.IsCameraBusy(info.id)) continue;

                var camera = AdvanceEngine.CameraFactory.Get(info.id);
                try
                {
                    // Each continue inside this try still reaches the finally, so every camera
                    // fetched here is disconnected, including one whose Connect failed.
                    if (!camera.Connect()) continue;
                    if (!camera.SupportsDataFlash()) continue;
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        camera.DataFlashRead(buffer);
                        // An empty flash read means nothing is stored, so the camera is skipped.
                        if (buffer == null || buffer.Length == 0) continue;
                        //Make sure that the buffer is a valid compressed archive that holds the scanner info file.
                        SevenZipExtractor extractor;
                        try
                        {
                            extractor = new SevenZipExtractor(buffer);
                            // A failed integrity check skips the camera silently, whereas an
                            // exception while opening the archive is reported as a warning.
                            if (!extractor.Check()) continue;
                        }
                        catch
                        {
                            Report.Warning(string.Format(Warnings.CameraDataReadSkipped, camera.alias));
                            continue;
                        }
                        using (MemoryStream infoStream = new MemoryStream())
                        {
                            try
                            {
                                extractor.ExtractFile("scannerInfo.xml", infoStream);
                            }
                            catch
                            {
                                //If a FLASH memory is corrupted or has an invalid value, it can cause exceptions in the 7zip libraries.
                                Report.Warning(string.Format(Warnings.CameraDataReadSkipped, camera.alias));
                                continue;
                            }
                            // Rewind after extraction so Load reads the extracted XML from its
                            // start.
                            infoStream.Position = 0;
                            // A scanner info file that fails to load inside this Report.Quiet
                            // scope only skips this camera.
                            using (var q = new Report.Quiet())
                            {
                                var aScanner = new AdvanceScanner();
                                if (!aScanner.Load(infoStream))
                                    continue;
                                if (IDs.Contains(aScanner.scannerID))
                                    continue;
                                IDs.Add(aScanner.scannerID);
                            }
                        }
                    }
                }
                finally
                {
                    camera.Disconnect();
                }
            }

            return IDs;
        }

        #endregion
        #region Plugin

        public override System.Configuration.ApplicationSettingsBase settings { get { return Properties.Settings.Default; } }

        /// <summary>
        /// Loads the stream from position 0 as an AdvanceScanner and rejects the import if it fails
        /// to load or if any non-blank camera name it lists is busy; the first busy camera found is
        /// named in the error, and the method returns Report.Error's result.
        /// </summary>
        public override bool CanImportScanner(Stream s)
        {
            var scanner = new AdvanceScanner();
            s.Position = 0;
            if (!scanner.Load(s)) return false;
            var n = scanner.GetCameraNames();
            foreach (var cameraName in n)
            {
                if (string.IsNullOrWhiteSpace(cameraName)) continue;
                if (!AdvanceEngine.CameraFactory.IsCameraBusy(cameraName)) continue;
                return Report.Error(string.Format(Errors.CameraBusy, cameraName));
            }
            return true;
        }

        /// <summary>
        /// Returns the whole flash buffer, still a compressed archive, of the first idle camera of
        /// cameraType whose scannerInfo.xml has a first ScannerID element equal to scannerID, or
        /// null when none matches. Unlike getAdvanceScannerIDs, any exception here, including from
        /// the 7z library or XML parsing, is swallowed and the next camera is tried. The returned
        /// stream belongs to the caller.
        /// </summary>
        public override MemoryStream ExtractScannerInfoFromCamera(string scannerID, string cameraType)
        {
            List<CameraInformation> cameraList = AdvanceEngine.CameraFactory.GetCameraList(cameraType);
            foreach (CameraInformation info in cameraList)
            {
                if (AdvanceEngine.CameraFactory.IsCameraBusy(info.id)) continue;
                var camera = AdvanceEngine.CameraFactory.Get(info.id);
                try
                {
                    if (!camera.Connect()) continue;
                    if (!camera.SupportsDataFlash()) continue;
                    MemoryStream buffer = new MemoryStream();
                    //Make sure that the buffer is a valid compressed archive that holds the scanner info file.
                    camera.DataFlashRead(buffer);
                    if (buffer == null || buffer.Length == 0) continue;
                    SevenZipExtractor extractor = new SevenZipExtractor(buffer);
                    if (!extractor.Check()) continue;
                    using (MemoryStream infoStream = new MemoryStream())
                    {
                        extractor.ExtractFile("scannerInfo.xml", infoStream);
                        infoStream.Position = 0;
                        var xml = new Common.Xml();
                        xml.Load(infoStream);
                        var nodes = xml.GetElementsByTagName("ScannerID");
                        if (nodes.Count == 0) continue;
                        // InnerXml is compared exactly, so the match is case-sensitive and
                        // includes any whitespace or markup inside the element.
                        if (scannerID != nodes[0].InnerXml) continue;
                        return buffer;
                    }
                }
                catch { } // skip the errors on wrong stream type 
                finally
                {
                    // Also runs on the matching return, so the camera is disconnected before the
                    // caller receives the buffer.
                    camera.Disconnect();
                }
            }
            return null;
        }

        public override PluggableScannerBase.Scanner CreateScanner(string scannerID, string scannerDir)
        {
            // Without the Advance licence no scanner is created; otherwise the scanner directory
            // is created if absent before the scanner is constructed.
            if (!Licensing.AllowAdvance) return null;
            if (!Directory.Exists(scannerDir)) Directory.CreateDirectory(scannerDir);
            return new AdvanceScanner(scannerID, scannerDir);
        }

        /// <summary>
        /// Creates a new Scan object with a given directory path
        /// </summary>
        /// <param name="scanDir">Locaction of the Scan directory</param>
        /// <returns>A new Scan object with the given directory</returns>
        public override PluggableScannerBase.Scan CreateScan(string scanDir)
        {
            return new AdvanceScan(scanDir);
        }
        /// <summary>
        /// Removes each SDK-backed camera type whose install check fails from the shared
        /// CameraFactory.camerasTypes list and returns that same list object; the removals modify
        /// the shared list itself.
        /// </summary>
        public static List<string> cameraTypes
        {
            get
            {
                if (!Utility.CheckSpinnakerInstall())
                {
                    CameraFactory.camerasTypes.Remove("Spinnaker");
                }
                if (!Utility.CheckPylonInstall())
                {
                    CameraFactory.camerasTypes.Remove("Basler");
                }
                if (!Utility.CheckFlyCapInstall())
                {
                    CameraFactory.camerasTypes.Remove("PTGrey");
                }
                return CameraFactory.camerasTypes;
            }
            
        }
        public static List<CameraInformation> GetCameraList(string cameraType)
        {
            return AdvanceEngine.CameraFactory.GetCameraList(cameraType);
        }

        public static List<string> GetProjectorIDs()
        {
            return AdvanceEngine.ProjectorFactory.GetProjectorIDs();
        }

        /// <summary>
        /// Exposes only the public static methods declared directly on Engine, excluding inherited
        /// ones.
        /// </summary>
        public override MethodInfo[] GetMethods()
        {
            return typeof(Engine).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
        }

        public override bool HDRCombine(Scan sampleScan, List<string> imageNames, int numScans, List<string> imageNamesOut)
        {
            // A scan of any other type is rejected with false before any native call.
            AdvanceScan scan = sampleScan as AdvanceScan;
            if (scan == null)
                return false;
            // The second camera's phase image count is passed only when the scan has wide-phase
            // binary images, otherwise 0; for example, 4 wide-phase images with numPhaseImages 8
            // passes 8, while 0 wide-phase images passes 0.
            int numCamera2PhaseImages = 0;
            if (scan.numWidePhaseBinaryImages > 0)
                numCamera2PhaseImages = scan.numPhaseImages;
            return PluggableScannerBase.Meshing.CC_HDRCombine(imageNames.ToArray(), imageNames.Count, numScans,
                                  scan.numBinaryImages, scan.numPhaseImages, numCamera2PhaseImages,
                                  imageNamesOut.ToArray(), imageNamesOut.Count);

        }

        /// <summary>
        /// Loads each scan folder in a_scanDir to collect its calibration and calibration texture
        /// paths in the same order as a_scanDir, then hands them with the reference and target
        /// meshes to the native UV trace.
        /// </summary>
        public override bool ReprojectUVTexture(
            string[] a_refIFSNames, int nRef, string[] a_refTransGroups, string[] a_refTransClients,
            string a_tarIFSName, string a_tarTransGroup, string a_tarTransClient,
            string[] a_Textures, string[] a_scanDir, float scaleFX, float scaleFY,
            float scaleFZ, int txtHeight, int txtWidth, string a_txtName)
        {
            //Get calibration data
            List<string> refCalibration = new List<string>();
            List<string> refCalibrationTextures = new List<string>();
            // A scan folder that fails to load stops the reprojection, so the calibration arrays
            // always match a_scanDir.
            foreach (var curScanDir in a_scanDir)
            {
                AdvanceScan curScan = new AdvanceScan(curScanDir);
                if (curScan.Load())
                {
                    refCalibration.Add(curScan.calibrationFileFullName);
                    refCalibrationTextures.Add(curScan.calibrationTextureFullName);
                }
                else
                {
                    return false;
                }
            }

            return AdvanceCore.CC_UVTrace(a_refIFSNames, nRef, a_refTransGroups, a_refTransClients,
                a_tarIFSName, a_tarTransGroup, a_tarTransClient,
                a_Textures, refCalibration.ToArray(), refCalibrationTextures.ToArray(),
                scaleFX, scaleFY, scaleFZ, txtHeight, txtWidth, a_txtName);
        }

        /// <summary>
        /// Converts a legacy scan folder in place; returns null when the folder has no legacy
        /// config or conversion fails.
        /// </summary>
        public override Scan UpconvertScan(string scanDir)
        {
            AdvanceScan scan = new AdvanceScan(scanDir);
            if (!scan.UpconvertLegacy_v4())
                return null;
            return scan;
        }

        public override IntPtr GetCalibration(string dir)
        {
            return CC_GetCalibration(dir);
        }
        #endregion
    }
}
