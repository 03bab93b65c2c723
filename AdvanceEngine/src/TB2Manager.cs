/*
 * Manages trigger-box scanner devices through SBSDKNet, using one static list of connected TB2
 * wrappers that the whole process shares. Most operations take a serial number and look the device
 * up through GetTB2, which also drops entries whose serial can no longer be read. They then
 * forward to the SDK and return false, -1 or an empty value when the device is not in the list. A
 * device enters the list only through one of the Connect overloads, and Disconnect clears both of
 * its callback slots before it closes the device and removes it. The nested TB2 class receives
 * each SDK image-ready message and splits its images between two per-camera callbacks. The
 * exposure helpers combine the device's reported range with settings values to pick allowed
 * exposure steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBSDKNet;
using System.Drawing;
using Common;

namespace AdvanceEngine
{
    internal partial class TB2Manager
    {
        /// <summary>
        /// These are compared against getStatus() in both Connect overloads. Any other status value
        /// is accepted as a successful connection.
        /// </summary>
        private const int StatusCameraInitFail = 10;
        private const int StatusProjectorNotFound = 20;

        /// <summary>
        /// Holds enum names as strings, and SetProjectorPattern parses them back
        /// case-insensitively. GetPatternNames hands out this same list instance, so every caller
        /// sees one shared set of contents.
        /// </summary>
        private static List<string> PatternList = new List<string> { 
            SBProjectorPatterns.HORZBINSHIFT.ToString(),
            SBProjectorPatterns.VERTBINSHIFT.ToString(),
            SBProjectorPatterns.PHASE_SHIFT.ToString(),
            SBProjectorPatterns.VERTPHASE_SHIFT.ToString(),
        };

        /// <summary>
        /// Entries are added only by Connect. They are removed by GetTB2's pruning, by IsConnected
        /// when the link check fails or throws, and by Disconnect.
        /// </summary>
        private static List<TB2> TB2List = new List<TB2>();

        private partial class TB2 : SB
        {
            /// <summary>
            /// Both camera slots start empty. _camCallback holds the single dispatcher that spreads
            /// SDK messages across the two slots.
            /// </summary>
            public TB2()
            {
                camCallbacks[0] = null;
                camCallbacks[1] = null;
                _camCallback = _callback;
            }

            SBCallback _camCallback;
            /// <summary>
            /// Index 0 and index 1 each hold one camera's consumer. Any other index passed to
            /// UnregisterCallback throws IndexOutOfRangeException.
            /// </summary>
            private CameraCaptureCallback[] camCallbacks = new CameraCaptureCallback[2];

            /// <summary>
            /// Splits each image batch at Count / 2. With 4 images, slot 0 gets indices 0–1 and
            /// slot 1 gets indices 2–3. With 5 images, the slots get 0–1 and 2–3, and index 4 is
            /// delivered to neither.
            /// </summary>
            private void _callback(SBCallbackMessage msg)
            {
                if (msg.type != SBMessageTypes.RESULT_READY_IMAGE)
                    return;

                // The cast relies on RESULT_READY_IMAGE messages being SBImageCallbackMessage
                // instances; any other runtime type would throw InvalidCastException here.
                SBImageCallbackMessage imgMsg = (SBImageCallbackMessage)msg;

                if (camCallbacks[0] != null)
                    camCallbacks[0](imgMsg.images.GetRange(0, imgMsg.images.Count / 2));

                if (camCallbacks[1] != null)
                    camCallbacks[1](imgMsg.images.GetRange(imgMsg.images.Count / 2, imgMsg.images.Count / 2));
            }

            /// <summary>
            /// Hides the base method. The SDK-level callback is cleared with registerCallback(null)
            /// only once both slots are empty, so the other camera keeps receiving images. While
            /// the other slot is still set, this just returns true.
            /// </summary>
            public new bool UnregisterCallback(int camIdx)
            {
                bool ret = true;

                camCallbacks[camIdx] = null;

                if (camCallbacks[0] == null && camCallbacks[1] == null)
                    ret = registerCallback(null);

                return ret;
            }
        }

        #region Connection

        /// <summary>
        /// Merges serials of newly discovered TRIGGERBOX devices with serials of devices already in
        /// TB2List. No de-duplication is done, so a serial reported by both sources appears twice.
        /// </summary>
        internal static List<string> GetDeviceList()
        {
            // Get new devices
            List<SBDeviceInfo> deviceInfoList = SB.getDeviceList(SBScannerType.TRIGGERBOX);
            List<string> serialList = new List<string>();
            for (int i = 0; i < deviceInfoList.Count; ++i)
                serialList.Add(deviceInfoList[i].serial.ToString());

            // Add already connected devices anyway
            for (int i = 0; i < TB2List.Count; ++i)
            {
                int serial = 0;
                // The result of getSerial is ignored here. If it fails, serial stays 0 and "0" is
                // added to the list.
                TB2List[i].getSerial(ref serial);
                serialList.Add(serial.ToString());
            }

            return serialList;
        }

        /// <summary>
        /// Scans the list linearly. Devices whose getSerial fails are collected and removed after
        /// the loop, because removing inside the foreach would throw InvalidOperationException.
        /// When a match is found, the method returns early and pruning is skipped for that call.
        /// </summary>
        private static TB2 GetTB2(int serial)
        {
            List<TB2> toRemove = new List<TB2>();

            // Update the serial state and check the connection
            // Remove the one thats no longer connected
            foreach (TB2 cam in TB2List)
            {
                int currSerial = 0;
                if (!cam.getSerial(ref currSerial))
                {
                    // Device is off, mark for removal and skip
                    toRemove.Add(cam);
                    continue;
                }

                // Found this tb2
                if (currSerial == serial)
                    return cam;
            }

            // Remove the disconnected TB2
            foreach (TB2 cam in toRemove)
                TB2List.Remove(cam);

            // Did not find
            return null;
        }

        /// <summary>
        /// Checks in two stages. GetTB2 only confirms the serial is still readable, and isConnected
        /// then checks the link itself. A false result or an exception drops the entry from the
        /// list without calling disconnect.
        /// </summary>
        internal static bool IsConnected(int serial)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;

            bool ret = false;

            try
            {
                // Check the connection itself
                ret = cam.isConnected();
                if (!ret)
                    TB2List.Remove(cam);
            }
            catch
            {
                TB2List.Remove(cam);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Returns true whenever the device is in the list, whatever reInit reports. The device's
        /// status comes back only through initStat.
        /// </summary>
        internal static bool ReInit(int serial, ref int initStat)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            initStat = cam.reInit();
            return true;
        }

        /// <summary>
        /// tmpSerial stays 0 if connectDevice or getSerial fails, and 0 is treated as failure.
        /// disconnect is called even when connectDevice itself failed. The out serial is written
        /// only on success. No check is made for an existing entry, so connecting the same device
        /// twice adds a second entry, and GetTB2 will return the first.
        /// </summary>
        internal static bool Connect(string ipAddr, ref int serial)
        {
            int tmpSerial = 0;
            TB2 cam = new TB2();
            if (cam.connectDevice(ipAddr))
                cam.getSerial(ref tmpSerial);

            if (tmpSerial == 0)
            {
                cam.disconnect();
                return false;
            }

            int status = cam.getStatus();

            // Fail to init internal camera
            if (status == StatusCameraInitFail)
            {
                cam.disconnect();
                Report.Error(false, Common.Resources.Errors.TB2_InitFail, "TB2", "Can not find camera(s)");
                return false;
            }
            if (status == StatusProjectorNotFound)
            {
                cam.disconnect();
                Report.Error(false, Common.Resources.Errors.TB2_InitFail, "TB2", "Can not find projector");
                return false;
            }

            // Succeed
            serial = tmpSerial;
            TB2List.Add(cam);
           
            return true;
        }

        /// <summary>
        /// An entry already in the list short-circuits to true without checking its status again.
        /// Otherwise the serial read back must equal the one requested before the status checks
        /// run.
        /// </summary>
        internal static bool Connect(int serial)
        {
            TB2 cam = GetTB2(serial);
            if (cam != null)
                return true;

            cam = new TB2();
            int tmpSerial = 0;
            if (cam.connectDevice(serial))
                cam.getSerial(ref tmpSerial);

            if (tmpSerial != serial)
            {
                cam.disconnect();
                return false;
            }

            int status = cam.getStatus();

            // Fail to init internal camera
            if (status == StatusCameraInitFail)
            {
                cam.disconnect();
                Report.Error(false, Common.Resources.Errors.TB2_InitFail, "TB2", "Can not find camera(s)");
                return false;
            }
            if (status == StatusProjectorNotFound)
            {
                cam.disconnect();
                Report.Error(false, Common.Resources.Errors.TB2_InitFail, "TB2", "Can not find projector");
                return false;
            }

            // Succeed
            TB2List.Add(cam);

            return true;
        }

        /// <summary>
        /// An unknown serial counts as already disconnected. Both slots are unregistered first so
        /// the SDK callback is cleared before the link closes. The entry is removed from the list
        /// even when disconnect reports failure.
        /// </summary>
        internal static bool Disconnect(int serial)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return true;

            cam.UnregisterCallback(0);
            cam.UnregisterCallback(1);

            bool ret = cam.disconnect();

            TB2List.Remove(cam);

            return ret;
        }
        #endregion

        #region System

        /// <summary>
        /// -1 means the device is not in the list; otherwise the SDK enum value is returned as an
        /// int.
        /// </summary>
        internal static int GetScannerModel(int serial)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return -1;
            return (int)cam.getScannerModel();
        }

        internal static int GetScannerType(int serial)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return -1;
            return (int)cam.getScannerType();
        }

        /// <summary>
        /// IPAddr is set to the empty string before the lookup, so it has a defined value even when
        /// the device is missing.
        /// </summary>
        internal static bool GetIPAddress(int serial, out string IPAddr)
        {
            IPAddr = "";
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            return cam.getIPAddress(ref IPAddr);
        }
        #endregion

        #region Captures

        internal static bool IsColor(int serial)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            return cam.isColor();
        }

        /// <summary>
        /// captureErr is cleared only after the device is found. If the serial is unknown, it keeps
        /// whatever the caller passed in.
        /// </summary>
        internal static bool CaptureSingleImage(int serial, ref string captureErr, bool color = false)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            captureErr = "";
            if (!cam.captureImagePair(color, ref captureErr))
                return false;

            return true;
        }

        internal static bool CaptureScanImage(int serial, ref string captureErr)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            captureErr = "";
            if (!cam.captureScanImages(ref captureErr))
                return false;

            return true;
        }

        /// <summary>
        /// Receives one camera's share of an image batch, as split by TB2._callback.
        /// </summary>
        public delegate void CameraCaptureCallback(List<SBImage> images);

        internal static bool RegisterCallback(int serial, int camIdx, CameraCaptureCallback callback)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;

            if (!cam.RegisterCallback(camIdx, callback))
                return false;

            return true; ;
        }

        /// <summary>
        /// Returns true even when the other slot remains registered, because TB2.UnregisterCallback
        /// only clears the SDK callback once both slots are empty.
        /// </summary>
        internal static bool UnregisterCallback(int serial, int camIdx)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;

            if (!cam.UnregisterCallback(camIdx))
                return false;

            return true; ;
        }

        #endregion

        #region Camera

        /// <summary>
        /// Returns an empty list when exposure info cannot be read. Otherwise the steps come from
        /// Utility.GetExposureSteps, using the device minimum, the maximum as adjusted in
        /// GetExposureInfo, and the projector refresh-rate setting.
        /// </summary>
        public static List<double> GetValidScanExposures(int serial)
        {
            double min = 0, max = 0, current = 0;
            if (!GetExposureInfo(serial, out min, out max, out current))
                return new List<double>();

            return Utility.GetExposureSteps
            (min, max, 
                Properties.Settings.Default.Projectors_RefreshRate);
        }
        
        /// <summary>
        /// Snaps a request to the first step at or above exp - 0.01. With steps 10, 20, 30, a
        /// request of 19.995 becomes 19.985 and maps to 20. A request of 35 matches nothing and
        /// falls through to the last step, 30. When there are no steps it returns 0, which
        /// SetExposure rejects.
        /// </summary>
        internal static double GetValidExposure(int serial, double exp)
        {
            var exposures = GetValidScanExposures(serial);

            if (exposures.Count == 0)
                return 0;

            // clamp
            exp -= .01;

            for (var i = 0; i < exposures.Count; i++)
            {
                if (exposures[i] >= exp)
                {
                    return exposures[i];
                }
            }

            return exposures[exposures.Count - 1];
        }

        internal static bool SetExposure(int serial, double exp)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;

            // Zero is rejected before reaching the SDK, which covers the 0 that GetValidExposure
            // returns when no steps exist.
            if (exp == 0) return false;

            if (!cam.setCameraExposure(exp))
                return false;
            return true;
        }

        /// <summary>
        /// max is passed by reference to Utility.Clamp together with min and the configured maximum
        /// exposure time, so it may come back adjusted. This runs even when the SDK call failed,
        /// and the returned flag is the SDK's own.
        /// </summary>
        internal static bool GetExposureInfo(int serial, out double min, out double max, out double current)
        {
            min = max = current = 0;
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool b = cam.getCameraExposure(ref min, ref max, ref current);
            Utility.Clamp(min, ref max, Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);
            return b;
        }

        /// <summary>
        /// res stays Size.Empty whenever the device is missing or the SDK query fails.
        /// </summary>
        internal static bool GetCameraResolution(int serial, out Size res)
        {
            res = Size.Empty;
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            SBResolution tmpRes = new SBResolution();
            if (!cam.getCameraResolution(ref tmpRes))
                return false;
            res.Width = tmpRes.width;
            res.Height = tmpRes.height;
            return true; ;
        }

        internal static bool SetWhiteBalance(int serial, double red, double green, double blue)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            return cam.setWhiteBalance(red, green, blue);
        }

        /// <summary>
        /// Blocks the calling thread for one second after the SDK call, whether or not it
        /// succeeded.
        /// </summary>
        internal static bool AutoWhiteBalance(int serial)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool ret = cam.autoWhiteBalance();
            System.Threading.Thread.Sleep(1000);
            return ret;
        }

        internal static bool GetWhiteBalance(int serial, out double red, out double green, out double blue)
        {
            red = green = blue = 0;
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            return cam.getWhiteBalance(ref red, ref green, ref blue);
        }

        #endregion

        #region Projector

        internal static List<string> GetPatternNames()
        {
            return PatternList;
        }

        internal static bool GetProjectorResolutionList(int serial, out List<string> resList)
        {
            resList = new List<string>();
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            List<SBResolution> tmpResList = new List<SBResolution>();
            bool status = true;
            string def_scannerType = "";
            switch (def_scannerType)
            {
                case "ScanBox":
                case "LCLE":
                    break;
                case "TriggerBox":
                    resList.Add(string.Format("{0}x{1}", 1024, 768));
                    resList.Add(string.Format("{0}x{1}", 1280, 720));
                    resList.Add(string.Format("{0}x{1}", 1280, 800));
                    resList.Add(string.Format("{0}x{1}", 1920, 1080));                   
                    break;
                default:
                    status = cam.getProjectorResolutionList(ref tmpResList, true);
                    if (status)
                    {
                        for (int i = 0; i < tmpResList.Count; ++i)
                        {
                            // Each entry is formatted as "WxH", for example "1280x800". This is
                            // the same form SetProjectorResolution splits back apart.
                            string resStr = string.Format("{0}x{1}", tmpResList[i].width, tmpResList[i].height);
                            resList.Add(resStr);

                        }
                    }
                    break;
            }

            return status;
        }

        /// <summary>
        /// Width and height are copied even when the SDK call fails. In that case they hold
        /// whatever tmpRes contained.
        /// </summary>
        internal static bool GetProjectorResolution(int serial, out Size res)
        {
            res = System.Drawing.Size.Empty;
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            SBResolution tmpRes = new SBResolution();
            bool retVal = cam.getProjectorResolution(ref tmpRes);
            res.Width = tmpRes.width;
            res.Height = tmpRes.height;
            return retVal;
        }

        internal static bool SetProjectorBrightness(int serial, double value)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            if (!cam.setProjectorBrightness(value))
                return false;
            return true;
        }

        /// <summary>
        /// Enum.TryParse matches names case-insensitively, so "phase_shift" works. It also accepts
        /// numeric strings, which are passed straight through as the pattern number.
        /// </summary>
        internal static bool SetProjectorPattern(int serial, string patternID)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            SBProjectorPatterns pattern = SBProjectorPatterns.HORZBINSHIFT;
            if (!Enum.TryParse<SBProjectorPatterns>(patternID, true, out pattern))
                return false;
            if (!cam.setProjectorPattern((int)pattern))
                return false;
            return true;
        }

        internal static bool GetProjectorPattern(int serial, out string patternID)
        {
            patternID = "";
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            int patternNum = 0;
            bool retVal = cam.getProjectorPattern(ref patternNum);
            if (retVal)
                patternID = ((SBProjectorPatterns)patternNum).ToString();
            return retVal;
        }

        internal static bool SetProjectorDelay(int serial, int delay)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool retVal = cam.setProjectorDelay(delay);
            return retVal;
        }

        internal static bool GetProjectorDelay(int serial, out int delay)
        {
            delay = 0;
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool retVal = cam.getProjectorDelay(ref delay);
            return retVal;
        }
        #endregion

        #region System

        /// <summary>
        /// The colour pattern count is read from the device but discarded; only the binary and
        /// phase counts are returned.
        /// </summary>
        internal static bool GetNumPatterns(int serial, out int binary, out int phase)
        {
            int color = 0;
            binary = 0;
            phase = 0;
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool retVal = cam.getNumScanPatterns(ref color, ref binary, ref phase);
            return retVal;
        }

       

        /// <summary>
        /// fileSize is passed to the SDK as given, with no comparison against data.Length here.
        /// </summary>
        internal static bool UploadFile(int serial, string fileName, int fileSize, byte[] data)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool retVal = cam.uploadFile(fileName, fileSize, data);
            return retVal;
        }

        internal static bool DownloadFile(int serial, string fileName, int fileSize, byte[] data)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool retVal = cam.downloadFile(fileName, fileSize, data);
            return retVal;
        }

        /// <summary>
        /// The SDK method takes the buffer first and the size second, which is the reverse of this
        /// wrapper's parameter order.
        /// </summary>
        internal static bool writeCalibration(int serial, int size, byte[] data)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            bool retVal = cam.writeCalibration(data, size);
            return retVal;
        }
        #endregion

        /// <summary>
        /// Expects exactly one lowercase 'x' between two integers. "1920x1080" gives width 1920 and
        /// height 1080. "1920X1080" or "1920x1080x60" returns false before the SDK is called.
        /// </summary>
        internal static bool SetProjectorResolution(int serial, string resolution)
        {
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            string[] splitRes = resolution.Split('x');
            if (splitRes.Count() != 2)
                return false;
            SBResolution res = new SBResolution();
            if (!int.TryParse(splitRes[0], out res.width))
                return false;
            if (!int.TryParse(splitRes[1], out res.height))
                return false;
            bool retVal = cam.setProjectorResolution(res);
            return retVal;
        }

        /// <summary>
        /// status is -1 when the device is not in the list. Otherwise it is the raw getStatus
        /// value, such as the 10 or 20 that Connect rejects. A true result only means the device
        /// was found.
        /// </summary>
        internal static bool CheckInitStatus(int serial, out int status)
        {
            status = -1;
            TB2 cam = GetTB2(serial);
            if (cam == null)
                return false;
            status = cam.getStatus();
            return true;
        }
    }
}
