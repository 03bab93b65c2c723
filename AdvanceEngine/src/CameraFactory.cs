/*
 * CameraFactory keeps a static cache of Camera objects keyed by their full ID string. Get returns
 * a cached camera or builds one chosen by the brand token of the ID, on the UI thread, and caches
 * it only if construction succeeded. IsCameraBusy checks the cameras each scanner reports,
 * GetCameraList sends enumeration to a per-brand helper, and Exit disconnects and empties the
 * cache so later Get calls build new instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Resources;
using PluggableScannerBase;

namespace AdvanceEngine
{
    static class CameraFactory
    {
        // possible camera types
        internal static List<string> camerasTypes = new List<string>() { "PTGrey", "Spinnaker", "Basler", "DShow", "Canon", "Nikon" };
        /// <summary>
        /// Static list of Cameras
        /// </summary>
        private static List<Camera> cameras = new List<Camera>();

        /// <summary>
        /// Disconnects all cameras
        /// </summary>
        internal static void Exit()
        {
            // Each cached camera is disconnected before the list is cleared, so no connection is
            // left without a reference.
            foreach (var cam in cameras)
                cam.Disconnect();
            cameras.Clear();
        }

        /// <summary>
        /// Returns true if any scanner in ScannerManager.scannerList reports a matching camera
        /// name, and false when the list is empty or nothing matches.
        /// </summary>
        internal static bool IsCameraBusy(string camID)
        {
            foreach (var scanner in ScannerManager.scannerList)
            {
                // For IDs containing "Spinnaker" or "PTGrey", a scanner's camera name counts as a
                // match if it contains the second token from PluginUtils.tokenizeID, not the whole
                // ID.
                if (camID.Contains("Spinnaker") || camID.Contains("PTGrey"))
                {
                    foreach (var camName in scanner.GetCameraNames())
                        if (camName != null && camName.Contains(PluginUtils.tokenizeID(camID)[1])) // if the camera name contains serial of the camera then return true
                            return true;
                    // This skips the exact-name check below for those two brands, so they are
                    // matched only by the token.
                    continue;
                }
                // Other brands need the full ID as an exact element of the name list (LINQ
                // Contains).
                if (scanner.GetCameraNames().Contains(camID))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Gets an instance of a Camera
        /// </summary>
        /// <param name="camID">must be a valid camera identifier in the following way: {camera brand}:{camera identifier}. E.g. PTGrey:00:01:0f:00:46:91</param>
        /// <returns></returns>
        internal static Camera Get(string camID)
        {
            // A null, empty or whitespace ID yields null without an error report.
            if (String.IsNullOrWhiteSpace(camID))
                return null;
            // If already exists, return it
            foreach (var existing in CameraFactory.cameras)
                if (existing.cameraID == camID)
                    return existing;

            // If doesn't exist, create a new one
            var t = PluginUtils.tokenizeID(camID);
            // IDs that do not split into exactly a brand and an identifier are reported with the
            // whole ID and rejected.
            if (t.Length != 2)
            {
                Report.Error(Errors.Camera_UnsupportedType, camID);
                return null;
            }
            // cam stays null if a driver check fails or the brand is unknown; the return
            // statements inside the lambda leave only the lambda.
            Camera cam = null;
            //Since FlyCapture2 and DirectShowLib are both STAThread, we create the camera in the UI thread
            Common.EngineHandler.InvokeIfRequired(() =>
            {
                // The brand token picks the camera class, and PTGrey, Spinnaker and Basler first
                // check that their driver is installed.
                switch (t[0])
                {
                    case "PTGrey":
                        if (!Utility.CheckFlyCapInstall())
                        {
                            Report.Error("Please install FlyCapture2(PTGrey) Camera Driver");
                            return;
                        }
                        cam = new CameraPTGrey(camID);
                        break;
                    case "Spinnaker":
                        if (!Utility.CheckSpinnakerInstall())
                        {
                            Report.Error("Please install Spinnaker Camera Driver");
                            return;
                        }
                        cam = new CameraSpinnaker(camID);
                        break;
                    case "Basler":
                        if (!Utility.CheckPylonInstall())
                        {
                            Report.Error("Please install Pylon(Basler) Camera Driver");
                            return;
                        }
                        cam = new CameraBasler(camID);
                        break;
                    case "DShow":
                        cam = new CameraDShow(camID);
                        break;
                    case "TB2":
                        cam = new CameraTB2(camID);
                        break;
                    case "Canon":
                        cam = new CameraCanon(camID);
                        break;
                    case "Nikon":
                        cam = new CameraNikon(camID);
                        break;
                    default:
                        // An unknown brand is reported with the brand token, and cam stays null.
                        Report.Error(String.Format(Errors.Camera_UnsupportedType, t[0]));
                        break;
                }
            });
            // Only successfully built cameras are cached, so a failed ID is tried again on the
            // next Get call.
            if (cam != null)
                cameras.Add(cam);
            return cam;
        }

        /// <summary>
        /// Returns the list of Cameras avaialble given a camera type
        /// </summary>
        /// <param name="cameraType"></param>
        /// <returns></returns>
        internal static List<CameraInformation> GetCameraList(string cameraType)
        {
            // The list starts empty, so an unknown type returns an empty list after the error is
            // reported.
            List<CameraInformation> cameraList = new List<CameraInformation>();
            switch (cameraType)
            {
                case "Spinnaker":
                    cameraList = SpinnakerHelper.GetCameraList();
                    break;
                case "PTGrey":
                    cameraList = PTGreyHelper.GetCameraList();
                    break;
                case "Basler":
                    cameraList = BaslerHelper.GetCameraList();
                    break;
                case "DShow":
                    cameraList = DShowHelper.GetCameraList();
                    break;
                case "Canon":
                    cameraList = CameraCanon.GetCameraList();
                    break;
                case "Nikon":
                    cameraList = CameraNikon.GetCameraList();
                    break;
                default:
                    Report.Error(String.Format(Errors.Camera_UnsupportedType, cameraType));
                    break;
            }

            return cameraList;
        }
    }

    /// <summary>
    /// General information about a given camera
    /// </summary>
    public class CameraInformation
    {
        /// <summary>
        /// Text fields default to empty strings rather than null; status defaults to FREE, the
        /// first enum member.
        /// </summary>
        public string id = string.Empty;
        public string serial = string.Empty;
        public string description = string.Empty;
        public Status status;// free/busy
        public enum Status { FREE, BUSY };
    }
}
