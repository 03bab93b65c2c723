/*
 * Drives one camera channel of a TB2 scanner through the static TB2Manager. The channel is picked
 * by a numeric serial and a channel index parsed from its ID. Images arrive asynchronously through
 * CaptureCallback, which keeps a single frame for live video or appends frames to the scan list,
 * and then signals eventHandle. That event is the shared handshake: it is reset before a capture
 * is triggered and waited on afterwards. Disconnect, the video start and stop methods and the
 * exposure setter first wait on it and then set it, so a pending capture cannot block them. A scan
 * needs the order EnterScanMode, PreCaptureScanImage, CaptureImages, PostCaptureScanImage,
 * GetImages.
 */
using System;
using System.Collections.Generic;
using Common;
using System.IO;
using AdvanceEngine.Properties;
using Common.Resources;
using SBSDKNet;
using System.Drawing;

namespace AdvanceEngine
{
    internal class CameraTB2 : Camera
    {
        internal const string _makeName = "TB2";
        internal override string makeName { get { return _makeName; } }
        internal override string serial { get { return _serial; } }
        internal override string model { get { return _model; } }
        /// <summary>
        /// Filled by Connect as "TB2_" followed by the scanner type's enum name.
        /// </summary>
        internal string _model = "";
        private string _serial = "";
        /// <summary>
        /// Stays -1 unless the constructor parses an ID; an IP-based connect can replace it with
        /// the serial the device reports.
        /// </summary>
        private int _iSerial = -1;
        /// <summary>
        /// Channel index; CaptureCallback is registered per channel, and channel 1 never triggers a
        /// capture in CaptureImages.
        /// </summary>
        private int camIndex = -1;
        /// <summary>
        /// Defaults until Connect reads the device's counts; a full scan expects numBinary +
        /// numPhase + 2 images, which is 7 + 6 + 2 = 15 with these defaults.
        /// </summary>
        private int numBinary = 7;
        private int numPhase = 6;
        private enum LiveVideoState { Stopped, Running }
        /// <summary>
        /// The default value of the enum is its first member, so video starts out Stopped.
        /// </summary>
        private LiveVideoState liveState = new LiveVideoState();
        /// <summary>
        /// Signaled means no capture is outstanding; it starts signaled so the first capture is not
        /// blocked.
        /// </summary>
        private readonly System.Threading.ManualResetEvent eventHandle = new System.Threading.ManualResetEvent(true);
        /// <summary>
        /// Guards StartVideo and the hand-off of videoImage in CaptureVideoImage.
        /// </summary>
        private readonly object lockObject = new object();
        private IntPtr connectedCallbackHandle = IntPtr.Zero;
        private IntPtr disconnectedCallbackHandle = IntPtr.Zero;
        private IntPtr busResetCallbackHandle = IntPtr.Zero;
        /// <summary>
        /// Latest live frame written by CaptureCallback; this class disposes it when it is handed
        /// out or when video starts or stops.
        /// </summary>
        private Bitmap videoImage;
        private List<Image> scanImages;
        /// <summary>
        /// Expected image count set by EnterScanMode; CaptureImages uses it to choose between a
        /// single capture and a scan.
        /// </summary>
        private int numImages;
        /// <summary>
        /// Tried first by Connect when set, and overwritten with the device's own address after
        /// connecting.
        /// </summary>
        public string ipAddr = "";

        internal CameraTB2(string id)
            : base(id)
        {
            // The second token must read number_number; for example "1234_1" gives _serial "1234",
            // _iSerial 1234 and camIndex 1, while a missing underscore or non-digits make the
            // parse throw. Any other token count leaves _serial empty, so Connect returns false.
            string[] parts = PluginUtils.tokenizeID(id);
            if (parts.Length == 2) {
                _serial = parts[1].Split('_')[0];
                _iSerial = int.Parse(_serial);
                string idx = parts[1].Split('_')[1];
                camIndex = int.Parse(idx);
            }
        }

        ~CameraTB2()
        {
            // Exceptions are swallowed because an exception escaping a finalizer ends the process.
            try {
                Disconnect();
                eventHandle.Dispose();
            }
            catch {
            }
        }
        internal override bool IsConnected()
        {
            return TB2Manager.IsConnected(_iSerial);
        }

        internal bool Connect(string addr)
        {
            ipAddr = addr;
            return Connect();
        }

        internal override bool Connect()
        {
            if (string.IsNullOrWhiteSpace(cameraID))
                return false;
            if (string.IsNullOrWhiteSpace(serial))
                return false;

            try {
                if (!IsConnected()) {
                    bool res = false;
                    // The address-based attempt can rewrite _iSerial through ref; if it fails, the
                    // stored serial is tried, and on success _serial is resynced to the numeric
                    // value.
                    if (!(res = TB2Manager.Connect(ipAddr, ref _iSerial))) {
                        res = TB2Manager.Connect(_iSerial);
                    }
                    if (res) {
                        _serial = _iSerial.ToString();
                    }
                }

                // An exception from these device queries lands in the catch, which disconnects and
                // reports a connection error.
                var scannerType = (SBScannerModel)TB2Manager.GetScannerType(_iSerial);
            
                _model = string.Format("TB2_{0}", scannerType.ToString());

                TB2Manager.GetIPAddress(_iSerial, out ipAddr);
                TB2Manager.GetNumPatterns(_iSerial, out numBinary, out numPhase);

                // Forces the event signaled so no capture state left from before the connection
                // blocks later calls.
                eventHandle.Set();
                return true;
            }
            catch (Exception e) {
                TB2Manager.Disconnect(_iSerial);
                ApplicationTracker.Log(e.StackTrace);
                return Report.Error(Errors.Camera_ConnectionError);
            }
        }

        internal override bool Disconnect()
        {
            try {
                StopVideo();

                // Gives an in-flight capture up to the configured timeout to deliver, then forces
                // the event signaled so later waits do not hang.
                eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);
                eventHandle.Set();

                // The callback is removed before the device is disconnected so no frames are
                // delivered to a disconnected camera.
                TB2Manager.UnregisterCallback(_iSerial, camIndex);

                TB2Manager.Disconnect(_iSerial);
            }
            catch (Exception e) {
                Report.Error(e.Message);
                return false;
            }
            return true;
        }

        internal override bool AreSettingsEqual(Camera _camera)
        {
            return true;
        }

        internal override bool CopySettingsTo(Camera _camera)
        {
            return true;
        }

        internal override bool IsColor()
        {
            return TB2Manager.IsColor(_iSerial);
        }

        #region live video functions

        // Functions for retrieving, playing back and stopping the camera live video stream

        internal override bool IsVideoRunning()
        {
            return (liveState != LiveVideoState.Stopped);
        }

        internal override bool StartVideo()
        {
            if (!IsConnected()) {
                return false;
            }
            // Returns early without re-registering the callback.
            if (IsVideoRunning()) {
                return true;
            }

            lock (lockObject) {
                try {
                    eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);
                    eventHandle.Set();
                    // A frame left from an earlier session is dropped so it is not shown as the
                    // first live image.
                    if (videoImage != null) {
                        videoImage.Dispose();
                        videoImage = null;
                    }

                    // Unregistering first keeps CaptureCallback from being registered twice for
                    // this channel.
                    TB2Manager.UnregisterCallback(_iSerial, camIndex);
                    TB2Manager.RegisterCallback(_iSerial, camIndex, CaptureCallback);

                } catch (Exception e) {
                    liveState = LiveVideoState.Stopped;
                    using (new Report.Quiet()) {
                        return Report.Error(string.Format(Errors.Cameras_Video_StartFail, alias, e.Message));
                    }
                }
                liveState = LiveVideoState.Running;
                return true;
            }
        }

        internal override bool StopVideo()
        {
            if (liveState == LiveVideoState.Stopped) {
                return true;
            }

            try {
                // State flips first, so CaptureVideoImage refuses new requests and CaptureCallback
                // no longer treats single frames as live frames.
                liveState = LiveVideoState.Stopped;

                eventHandle.WaitOne(3000, false);
                eventHandle.Set();

                if (videoImage != null) {
                    videoImage.Dispose();
                    videoImage = null;
                }
            } catch (Exception e) {
                using (new Report.Quiet()) {
                    return Report.Error(string.Format(Errors.Cameras_Video_StopFail, alias, e.Message));
                }

            }
            return true;
        }

        internal override bool CaptureVideoImage(ref Bitmap bmp)
        {
            if (liveState != LiveVideoState.Running) {
                return false;
            }
            var success = true;

            try {
                // For cams other than main, just copy image
                if (camIndex == 0) {
                    // WaitOne(0) only tests the state: unsignaled means an earlier trigger is
                    // still outstanding, so no second trigger is sent and its frame is collected
                    // on a later call.
                    bool isWaiting = !eventHandle.WaitOne(0, false);
                    if (!isWaiting) {
                        eventHandle.Reset();
                        string errMsg = "";
                        // Live frames are always requested in monochrome (isColor false).
                        success = TB2Manager.CaptureSingleImage(_iSerial, ref errMsg, false);
                        if (!success) {
                            string target = string.Format("{0}({1})", _makeName, serial);
                            Report.Error(false, Errors.TB2_CaptureFail, target, errMsg);
                            eventHandle.Set();
                            return false;
                        }
                        // If the 5 s wait times out, the event stays reset until the callback
                        // arrives, so later calls skip triggering until then.
                        eventHandle.WaitOne(5000, false);
                    }
                }

                // The frame is cloned and then disposed, so each frame is handed out once; with no
                // frame, bmp is left unchanged and the result is still true.
                lock(lockObject) {
                    if (videoImage != null) {
                        bmp = (Bitmap)ImageProcessing.CloneBitmap(videoImage);
                        videoImage.Dispose();
                        videoImage = null;
                    }
                }
                return success;
            }
            catch (Exception e) {
                Console.WriteLine(e.Message);
                // Setting the event lets the next call trigger a new capture.
                eventHandle.Set();
                return false;
            }
        }

        #endregion

        #region scan mode functions

        internal override bool EnterScanMode(int numImages)
        {
            if (!IsConnected()) {
                return false;
            }
            var success = true;

            // The list is created on first use and reused afterwards, so callers of GetImages see
            // the same list cleared here.
            if (scanImages == null) {
                scanImages = new List<Image>();
            }
            scanImages.Clear();
            this.numImages = numImages;
            success = TB2Manager.UnregisterCallback(_iSerial, camIndex);
            success |= TB2Manager.RegisterCallback(_iSerial, camIndex, CaptureCallback);
            return success;
        }

        internal override bool PreCaptureScanImage()
        {
            // Marks a capture as outstanding; CaptureCallback sets the event and
            // PostCaptureScanImage waits for that.
            eventHandle.Reset();
            return true;
        }

        internal override bool CaptureImages()
        {
            if (!IsConnected()) {
                return false;
            }

            // Channel 1 issues no capture of its own and reports success.
            if (camIndex == 1) return true;

            bool isColor = TB2Manager.IsColor(_iSerial);

            return CaptureImages(isColor);
        }

        internal override bool CaptureImages(bool isColor = false)
        {
            if (!IsConnected())
            {
                return false;
            }

            if (camIndex == 1) return true;

            // numImages picks the mode: 1 means a single capture in the requested colour mode,
            // numBinary + numPhase + 2 means a full scan (15 with the defaults), and any other
            // count fails.
            var success = true;
            string errMsg = "";

            // Capture reference
            if (numImages == 1) {
                success = TB2Manager.CaptureSingleImage(_iSerial, ref errMsg, isColor);
                if (!success) {
                    string target = string.Format("{0}({1})", _makeName, serial);
                    Report.Error(false, Errors.TB2_CaptureFail, target, errMsg);
                    // Each failure path sets the event so PostCaptureScanImage returns at once
                    // instead of waiting out the timeout.
                    eventHandle.Set();
                    return false;
                }
            }
            // Capture Scan
            else if (numImages == (numBinary + numPhase + 2)) {
                success = TB2Manager.CaptureScanImage(_iSerial, ref errMsg);
                if (!success) {
                    eventHandle.Set();
                }
            }
            else {
                errMsg = "Wrong image count";
                success = false;
                eventHandle.Set();
            }
            return success;
        }

        internal override bool PostCaptureScanImage()
        {
            // True once CaptureCallback has set the event; false after the configured timeout,
            // which is reported as a capture timeout.
            var success = eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);
            if (!success) {
                using (new Report.Quiet()) {
                    return Report.Error(string.Format(Errors.Cameras_PTGrey_CaptureTimeout, alias));
                }
            }
            else {
                return true;
            }
        }

        /// <summary>
        /// Leaves the callback registered and the collected images in place.
        /// </summary>
        internal override bool LeaveScanMode()
        {
            var success = true;
            return success;
        }

        internal override List<Image> GetImages()
        {
            // Returns the live list, not a copy; the next EnterScanMode clears it.
            return scanImages;
        }

        #endregion

        #region properties

        // Camera sensitivity settings

        internal override float minExposureTime { get { return 0; } }

        internal override float maxExposureTime { get { return 0; } }

        internal override float exposureTime
        {
            get
            {
                // Reads 0 while disconnected; otherwise only the current value from the device is
                // used.
                if (!IsConnected()) {
                    return 0;
                }
                double min = 0, max = 0, cur = 0;
                TB2Manager.GetExposureInfo(_iSerial, out min, out max, out cur);
                return (float)cur;
            }

            set
            {
                if (!IsConnected()){return;}

                // Waits for an outstanding capture before changing exposure; on timeout the event
                // is forced signaled and the change goes ahead anyway.
                if (!eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false))
                    eventHandle.Set();

                TB2Manager.SetExposure(_iSerial, value);
            }
        }

        internal override bool GetExposureInfo(ref double min, ref double current, ref double max)
        {
            // The manager takes min, max, current in that order, while this method's parameters
            // are min, current, max; each out argument is mapped by name.
            return TB2Manager.GetExposureInfo(_iSerial, out min, out max, out current);
        }

        // camera resolution settings

        internal override Size resolution
        {
            get {
                // Size.Empty stands for both a disconnected camera and a failed query.
                if (!IsConnected()) {
                    return Size.Empty;
                }
                Size resolution;
                if (!TB2Manager.GetCameraResolution(_iSerial, out resolution)) {
                    return Size.Empty;
                }
                return resolution;
            }
        }
        #endregion

        #region Data Flash

        internal override bool SupportsDataFlash()
        {
            return true;
        }

        internal override bool DataFlashWrite(MemoryStream ms)
        {
            // ToArray copies only the stream's content, so sz is the stream's content length.
            byte[] buf = ms.ToArray();
            var sz = buf.Length;
            bool res = false;
            // SB_SCANNER_TESTBOX_2L scanners take the bytes through writeCalibration; every other
            // model gets them uploaded as the file "calibration.7z".
            if (TB2Manager.GetScannerType(_iSerial) == (int)SBScannerModel.SB_SCANNER_TESTBOX_2L) {
                res = TB2Manager.writeCalibration(_iSerial, sz, buf);
            }
            else {
                res = TB2Manager.UploadFile(_iSerial, "calibration.7z", sz, buf);
            }
            return res;
        }

        internal override bool DataFlashRead(MemoryStream ms)
        {
            // Reports success without reading anything into ms.
            return true;
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// A single image while video runs becomes the live frame; any other delivery is appended
        /// to scanImages, and frames are dropped if scan mode was never entered. The event is set
        /// in every case, which releases whichever wait is pending.
        /// </summary>
        internal void CaptureCallback(List<SBImage> capturedImages)
        {
            // if reference image, put it in dispalay bmp
            if (capturedImages.Count == 1 && IsVideoRunning()) {
                videoImage = capturedImages[0].toBitmap();
            }
            else {
                for (int i = 0; i < capturedImages.Count; i++) {
                    if (scanImages != null) {
                        scanImages.Add(capturedImages[i].toBitmap());
                    }
                }
            }
            eventHandle.Set();
        }

        #endregion
    }
}
