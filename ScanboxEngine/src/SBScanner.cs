/*
 * Drives one scanning device through the SBSDKNet calls on sb and adapts it to the Scanner base
 * class. OnConnect reads identity, resolution and calibration from the device, pushes the
 * persisted settings back and saves them; most setters change the device first and keep a value
 * only if the device accepts it. Every capture goes through CaptureImages, which holds deviceLock,
 * registers a callback for the one capture and waits for the image message. A scan runs PreScan,
 * then Scan or ScanHDR, then PostScan, the first and last sharing savedProjectorState to put
 * pattern and brightness back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Common;
using Common.Resources;
using PluggableScannerBase;
using SBSDKNet;
using ScanboxEngine.Properties;
using BaseSettings = PluggableScannerBase.Properties.Settings;

namespace ScanboxEngine
{
    /// <summary>
    /// A ScanBox scanner reached through SBSDKNet.SB: two scan cameras and a projector in one device that carries its
    /// own calibration. The settings chosen here are kept in the scanner's info file and sent to the device on connect.
    /// </summary>
    public class SBScanner : Scanner
    {
        private readonly SB sb = new SB();
        /// <summary>
        /// Held by OnConnect, Disconnect and CaptureImages, so connecting, disconnecting and a
        /// capture with its callback registration never overlap; the other setters call sb without
        /// it.
        /// </summary>
        private readonly object deviceLock = new object();
        /// <summary>
        /// Set only by DoStartVideo and DoStopVideo; no stream runs, so the flag just gates
        /// CaptureVideoImage, which pulls a fresh image pair on each call.
        /// </summary>
        private bool videoRunning;
        /// <summary>
        /// Filled by SaveProjectorState and cleared by RestoreProjectorState, so only one saved
        /// state exists at a time and each save is restored at most once.
        /// </summary>
        private SBProjectorState savedProjectorState;

        [InfoField("IPAddress")]
        public string ipAddr = "";
        [InfoField("Serial")]
        private string serial = "";
        [InfoField("Model")]
        private string model = "";
        [InfoField("Version")]
        private string version = "";
        /// <summary>
        /// The exposure used for scans and sent on connect; DoSetExposure overwrites it with every
        /// accepted exposure except while the high-exposure preview is shown.
        /// </summary>
        [InfoField("ScanExposure")]
        public double scanExposure = 16.667;
        /// <summary>
        /// Added to scanExposure to give the top of the HDR range; SetExposureSize clamps it to
        /// zero or more.
        /// </summary>
        [InfoField("ExposureSize")]
        private double hdrExposureSize = 16.667;
        [InfoField("ScanGamma")]
        public double scanGamma = 1;
        [InfoField("TextureExposure")]
        public string textureExposure = "";
        /// <summary>
        /// Zero means no marker exposure: HasMarkerExposure needs both this and markerGamma above
        /// zero, and only then does Scan take marker images.
        /// </summary>
        [InfoField("MarkerExposure")]
        private double markerExposure = 0;
        [InfoField("MarkerGamma")]
        private double markerGamma = 0;
        /// <summary>
        /// Zero means OnConnect leaves the device's gain alone; SetCameraGain stores a value only
        /// after the device accepts it.
        /// </summary>
        [InfoField("CameraGain")]
        private float cameraGain = 0;
        /// <summary>
        /// Kept only in this object and the info file; no call here sends it to the device.
        /// </summary>
        [InfoField("HandheldMode")]
        private bool handheldMode = false;
        /// <summary>The preview is shown turned upright.</summary>
        [InfoField("Vertical")]
        public bool vertical = false;

        public delegate void CameraExposureChangedHandler(string camID);
        public event CameraExposureChangedHandler CameraExposureChanged;
        /// <summary>
        /// The delegate is copied to a local first, so a handler removed on another thread between
        /// the null test and the call cannot cause a null reference.
        /// </summary>
        public void CallCameraExposureChanged(string camID)
        {
            var handler = CameraExposureChanged;
            if (handler != null)
                handler(camID);
        }

        public SBScanner(string _scannerID, string _scannerDir) : base(_scannerID, _scannerDir) { }

        public override Caps caps { get { return Caps.Texture | Caps.Markers | Caps.HDR; } }

        public string Serial { get { return serial; } }
        public string Model { get { return model; } }
        public string Version { get { return version; } }

        #region Connection
        /// <summary>
        /// Returns true at once when already connected. Otherwise it connects, refreshes serial,
        /// address, firmware version, model and resolution from the device, writes the device's
        /// calibration to the calibration file, sends the stored exposure, brightness, gain, Z
        /// filter, scale and colour settings, and saves the info file.
        /// </summary>
        public override bool OnConnect()
        {
            if (IsConnected())
                return true;
            lock (deviceLock)
            {
                // The address is tried first; a device that was given a new address is found again by its serial.
                int id;
                // The || short-circuits: the serial form is tried only when the address is empty
                // or connecting by address fails, and only when scannerLocalID parses as an int,
                // so a non-numeric ID with a stale address reports not connected.
                bool connected = (!string.IsNullOrEmpty(ipAddr) && sb.connectDevice(ipAddr))
                    || (int.TryParse(scannerLocalID, out id) && sb.connectDevice(new SBDeviceInfo { serial = id }));
                if (!connected)
                    return Report.Error(Errors.UI_ScannerNotConnected, ScannerName);

                // The locals start from the stored values, so those are kept when a getter leaves
                // its ref argument unchanged; sn starts at -1.
                int sn = -1;
                string ip = ipAddr, fw = version;
                sb.getSerial(ref sn);
                sb.getIPAddress(ref ip);
                sb.getFirmwareVersion(ref fw);
                serial = sn.ToString();
                ipAddr = ip;
                version = fw;
                model = sb.getScannerModel().ToString();
                // The UI control reads scannerAllowed on NewScanner and reports an unsupported
                // model when it is false; connecting still succeeds.
                scannerAllowed = IsScannerAllowed(model, 0);

                var res = new SBResolution();
                // Both cameras get the one resolution the device reports; if the call fails,
                // cameraWidth and cameraHeight keep their earlier values.
                if (sb.getCameraResolution(ref res))
                    for (int i = 0; i < 2; i++)
                    {
                        cameraWidth[i] = res.width;
                        cameraHeight[i] = res.height;
                    }

                // The device carries its calibration; the scanner's copy is refreshed from it.
                int size = sb.getCalibrationSize();
                // Math.Max keeps the array length non-negative if getCalibrationSize returns a
                // negative size; with a size of zero or less nothing is read or written and the
                // existing calibration file stays.
                byte[] calib = new byte[Math.Max(size, 0)];
                if (size > 0 && sb.readCalibration(calib, size))
                {
                    Directory.CreateDirectory(calibrationFullPath);
                    File.WriteAllBytes(calibrationFullName, calib);
                }

                // The stored settings are pushed after the calibration so the device matches the
                // info file; their return values are not checked.
                sb.setCameraExposure(scanExposure);
                sb.setProjectorBrightness(scanGamma);
                // brightness records what was sent, bypassing the gamma setter, so no
                // pre-setting-change event fires during connect.
                brightness = scanGamma;
                if (cameraGain > 0)
                    sb.setCameraGain(cameraGain);
                // The Z filter is sent only as a range with zFar above zNear; equal or reversed
                // values send nothing.
                if (zFar > zNear)
                    sb.setZFilter(zNear, zFar);
                sb.setScaleFactor(scaleFXYZ[0], scaleFXYZ[1], scaleFXYZ[2]);
                ProjectorColors color;
                // The colour is sent only to a multichannel projector and only when the setting
                // text parses as a ProjectorColors name or number.
                if (sb.getIsProjectorMultichannel() && Enum.TryParse(Settings.Default._ScanBox_ProjectorColor, out color))
                    sb.setProjectorColor((int)color);
                if (IsGigEScanner())
                    sb.enableFlickerReduction(Settings.Default._ScanBox_FlickerReductionEnabled);
            }
            // Save runs after the lock is released and persists the serial, address, version and
            // model just read.
            Save();
            return true;
        }

        public override bool Disconnect()
        {
            // Video is stopped through the base StopVideo before the lock is taken for the
            // disconnect itself.
            if (IsVideoRunning())
                StopVideo();
            lock (deviceLock)
                return sb.disconnect();
        }

        public override bool IsConnected() { return sb.isConnected(); }

        public bool IsGigEScanner()
        {
            // Masking with both GigE bits accepts either network series; a disconnected scanner is
            // never counted as GigE, so the UI hides its network controls then.
            return IsConnected() && (sb.getScannerType() & (SBScannerType.GigE | SBScannerType.GigE_CSeries)) != 0;
        }

        public bool IsColor() { return IsConnected() && sb.isColor(); }

        /// <summary>Gives the device a new address; it is kept in the info file once the device takes it.</summary>
        public bool SetIPAddress(string ip)
        {
            // The address is stored only after the device accepts it; the result is that of Save.
            if (!IsConnected() || !sb.setIPAddress(ip))
                return false;
            ipAddr = ip;
            return Save();
        }

        public bool UploadFile(string name, int size, byte[] data)
        {
            return IsConnected() && sb.uploadFile(name, size, data);
        }

        /// <summary>
        /// System.Version compares part by part as numbers, so 1.10 is at or above 1.9 although it
        /// sorts lower as text. If either string does not parse, the answer is false.
        /// </summary>
        public override bool IsFirmwareSameOrAbove(string targetVersion)
        {
            System.Version current, target;
            return System.Version.TryParse(version, out current) && System.Version.TryParse(targetVersion, out target) && current >= target;
        }

        /// <summary>The scanner answers the external trigger while trigger events are on.</summary>
        public bool EnterTriggerMode() { return IsConnected() && sb.enableScannerEvent(SBScannerEventTypes.EVENT_TRIGGER, true); }
        public bool ExitTriggerMode() { return IsConnected() && sb.enableScannerEvent(SBScannerEventTypes.EVENT_TRIGGER, false); }
        #endregion

        #region Handheld
        public override bool IsSupportHandheld() { return GetHandheldFeatureAvailable(); }
        public override bool IsHandheldMode() { return handheldMode; }
        /// <summary>
        /// Turning handheld mode off always succeeds; turning it on needs the device's handheld
        /// feature enabled, which in turn needs a connection.
        /// </summary>
        public override bool SetHandheldMode(bool enable)
        {
            if (enable && !GetHandheldFeatureEnable())
                return false;
            handheldMode = enable;
            return true;
        }
        public override bool GetHandheldFeatureAvailable() { return IsConnected() && sb.getHandheldFeatureAvailable(); }
        public override bool GetHandheldFeatureEnable() { return IsConnected() && sb.getHandheldFeatureEnable(); }
        public override bool SetHandheldFeatureEnable(bool enable) { return IsConnected() && sb.setHandheldFeatureEnable(enable); }
        #endregion

        #region Cameras
        public override List<string> GetCameraNames()
        {
            // The three names line up by index with GetCameraExtensions: the two scan cameras,
            // then the texture.
            return new List<string> { Messages.UI_Camera1, Messages.UI_Camera2, Messages.UI_Texture };
        }

        public override List<string> GetCameraExtensions()
        {
            string ext = Settings.Default.Scanning_ScanBox_Image_ScanFileFormat;
            return new List<string> { ext, ext, Settings.Default.Scanning_ScanBox_Image_TextureFileFormat };
        }

        /// <summary>
        /// Captures through the device and waits for the images its callback hands on: the scan sequence, or one
        /// image per camera (in colour where asked and the cameras have it).
        /// </summary>
        private List<SBImage> CaptureImages(bool scanSequence, bool color)
        {
            // The lock spans callback registration, the capture call and the wait, so two captures
            // never share the callback slot.
            lock (deviceLock)
            {
                List<SBImage> images = null;
                using (var done = new ManualResetEvent(false))
                {
                    // Messages that are not image messages return at once, so an error or event
                    // message does not end the wait; an image message stores its list and signals
                    // done.
                    sb.registerCallback(msg =>
                    {
                        var imageMsg = msg as SBImageCallbackMessage;
                        if (imageMsg == null)
                            return;
                        images = imageMsg.images;
                        done.Set();
                    });
                    string error = "";
                    // captureScanImages takes the projected sequence, captureImagePair one image
                    // per camera; error is passed by ref and reported as given when the capture
                    // fails.
                    bool ok = scanSequence ? sb.captureScanImages(ref error) : sb.captureImagePair(color, ref error);
                    // The wait runs only when the capture call succeeded, is bounded by the
                    // capture-timeout setting, and a timeout counts as failure.
                    ok = ok && done.WaitOne(Settings.Default.Scanning_ScanBox_Capture_WaitTimeout);
                    // The callback is cleared before the result is checked, on success and failure
                    // alike, so the closure, which refers to the event disposed at the end of the
                    // using block, is no longer registered.
                    sb.registerCallback(null);
                    if (!ok)
                    {
                        Report.Error(Errors.Capture_CaptureFail, error);
                        return null;
                    }
                }
                // An image message with an empty list gives an empty result, not null; callers
                // test for null and then look for the cameras they need.
                return images;
            }
        }

        /// <summary>
        /// Writes nothing and returns false when the image count differs from the name count;
        /// otherwise image i goes to names[i] in the format Utility.GetImageFormat gives for that
        /// name, each bitmap disposed after saving.
        /// </summary>
        private static bool SaveImages(IEnumerable<SBImage> images, List<string> names)
        {
            var list = images.ToList();
            if (list.Count != names.Count)
                return false;
            for (int i = 0; i < list.Count; i++)
                using (var bmp = list[i].toBitmap())
                    bmp.Save(names[i], Utility.GetImageFormat(names[i]));
            return true;
        }

        public override bool IsVideoRunning() { return videoRunning; }
        /// <summary>
        /// Starting only records whether the device is connected, and that flag is the result.
        /// </summary>
        protected override bool DoStartVideo() { return videoRunning = IsConnected(); }
        protected override bool DoStopVideo()
        {
            videoRunning = false;
            return true;
        }

        public override bool CaptureVideoImage(int camID, ref Bitmap bmp)
        {
            if (!videoRunning)
                return false;
            // For the texture camera the pair is taken in colour when the cameras support it, and
            // camera 0's image stands in for the texture: CAMERA.TEXTURE maps to image camID 0,
            // other IDs to themselves.
            var images = CaptureImages(false, camID == (int)CAMERA.TEXTURE && IsColor());
            int cam = camID == (int)CAMERA.TEXTURE ? 0 : camID;
            var image = images == null ? null : images.FirstOrDefault(i => i.camID == cam);
            if (image == null)
                return false;
            bmp = image.toBitmap();
            return true;
        }

        public Image CaptureTexture()
        {
            var images = CaptureImages(false, IsColor());
            // Null when the capture failed or returned no images; otherwise the first image in the
            // list.
            return images == null || images.Count == 0 ? null : images[0].toBitmap();
        }

        private bool CaptureTexture(string fileName)
        {
            // The using block disposes the image after it is written.
            using (var image = CaptureTexture())
            {
                if (image == null)
                    return false;
                image.Save(fileName, Utility.GetImageFormat(fileName));
                return true;
            }
        }

        public void GetCameraGain(out float exposure, out float iso, out float gain)
        {
            // The exposure given is the stored scan exposure, not a value read from the device.
            exposure = (float)scanExposure;
            // The device reports no ISO value.
            iso = 0;
            gain = cameraGain;
        }

        public override void SetCameraGain(float gain)
        {
            if (IsConnected() && sb.setCameraGain(gain))
                cameraGain = gain;
        }

        public bool GetWhiteBalance(out double red, out double green, out double blue)
        {
            // The outs are set to 1 first because out parameters must be assigned even when a
            // disconnected scanner returns false.
            red = green = blue = 1;
            return IsConnected() && sb.getWhiteBalance(ref red, ref green, ref blue);
        }

        public bool SetWhiteBalance(double red, double green, double blue)
        {
            return IsConnected() && sb.setWhiteBalance(red, green, blue);
        }

        /// <summary>
        /// Auto white balance runs only on a connected colour device.
        /// </summary>
        public bool CalculateWhiteBalance() { return IsColor() && sb.autoWhiteBalance(); }

        public bool EnableFlickerReduction(bool enable) { return IsConnected() && sb.enableFlickerReduction(enable); }

        public bool SetZFilter(double near, double far)
        {
            if (!IsConnected() || !sb.setZFilter(near, far))
                return false;
            // The range is stored as float after the device accepts it, then saved; GetZFilter
            // returns these stored values, even while disconnected, and always reports true.
            zNear = (float)near;
            zFar = (float)far;
            return Save();
        }

        public bool GetZFilter(ref double near, ref double far)
        {
            near = zNear;
            far = zFar;
            return true;
        }

        public override void SetScaleFactor(float x, float y, float z)
        {
            // The base class keeps the factors even while disconnected, and OnConnect sends
            // scaleFXYZ on the next connect.
            base.SetScaleFactor(x, y, z);
            if (IsConnected())
                sb.setScaleFactor(x, y, z);
        }
        #endregion

        #region Exposure
        /// <summary>
        /// True while the preview shows the top of the HDR range; while set, exposure and
        /// brightness changes do not overwrite scanExposure and scanGamma.
        /// </summary>
        public bool showHighExposure { get; private set; }

        public void SetExposureMode(bool highExposureMode)
        {
            // Asking for the current mode again does nothing, so brightness and exposure are not
            // resent.
            if (showHighExposure == highExposureMode)
                return;
            showHighExposure = highExposureMode;
            // The top of the HDR range is shown at full brightness; the normal mode restores the scan brightness.
            gamma = showHighExposure ? 1 : scanGamma;
            // With scanExposure 16.667 and hdrExposureSize 16.667 the high mode sets 33.334 and
            // the normal mode 16.667. showHighExposure is set before these calls, so in high mode
            // DoSetExposure and the gamma setter leave scanExposure and scanGamma untouched.
            SetExposure(showHighExposure ? scanExposure + hdrExposureSize : scanExposure, true);
        }

        protected override bool DoSetExposure(double exposure)
        {
            if (!IsConnected() || !sb.setCameraExposure(exposure))
                return false;
            if (!showHighExposure)
                scanExposure = exposure;
            return true;
        }

        public override bool GetExposureInfo(out double min, out double current, out double max)
        {
            min = current = max = 0;
            // The device call takes min, max, current in that order, unlike this method's outs;
            // all three stay 0 when disconnected.
            return IsConnected() && sb.getCameraExposure(ref min, ref max, ref current);
        }

        public override double GetScanExposure() { return scanExposure; }
        public override double GetExposureSize() { return hdrExposureSize; }
        public override bool SetExposureSize(double size)
        {
            // A zero or negative size becomes 0, and the call always reports success.
            hdrExposureSize = size > 0 ? size : 0;
            return true;
        }

        /// <summary>Exposures in whole frames of the projector's refresh rate, within the camera's range.</summary>
        public List<double> GetValidScanExposures()
        {
            double min, current, max;
            // An unreadable range gives an empty list rather than null.
            if (!GetExposureInfo(out min, out current, out max))
                return new List<double>();
            return Utility.GetExposureSteps(min, max, Settings.Default.Projectors_ScanBox_RefreshRate);
        }

        public List<string> GetValidTextureExposures()
        {
            // Formatted in the current culture, so the decimal separator follows the user's locale
            // and parsing a chosen text back needs the same culture.
            return GetValidScanExposures().Select(e => e.ToString(CultureInfo.CurrentCulture)).ToList();
        }

        public override bool SaveExposureState()
        {
            // Both halves are saved together; RestoreExposureState uses the same single projector
            // slot, so a SaveProjectorState in between, as PreScan makes, replaces this one.
            base.SaveExposureState();
            SaveProjectorState(false);
            return true;
        }

        public override bool RestoreExposureState()
        {
            base.RestoreExposureState();
            RestoreProjectorState();
            return true;
        }

        public override double GetMarkerExposure() { return markerExposure; }
        public override bool HasMarkerExposure() { return markerExposure > 0 && markerGamma > 0; }
        /// <summary>
        /// Takes the device's current exposure and the current brightness; if the range cannot be
        /// read, markerExposure becomes 0 and HasMarkerExposure stays false.
        /// </summary>
        public override void SetMarkerExposure()
        {
            double min, current, max;
            GetExposureInfo(out min, out current, out max);
            markerExposure = current;
            markerGamma = gamma;
            EngineHandler.CallScannerSettingChanged(scannerID);
        }
        public override void ClearMarkerExposure()
        {
            markerExposure = 0;
            markerGamma = 0;
            EngineHandler.CallScannerSettingChanged(scannerID);
        }

        /// <summary>One image per camera under the white or the phase pattern, at the scan exposure.</summary>
        public List<Bitmap> ScanExposureTest(bool isWhitePattern)
        {
            if (!IsConnected())
                return null;
            // The finally block restores exposure and projector state even when the capture
            // throws; a failed capture gives null rather than a list.
            SaveExposureState();
            try
            {
                OnSetPattern(isWhitePattern ? Messages.UI_White : Messages.UI_Phase);
                var images = CaptureImages(false, false);
                return images == null ? null : images.Select(i => i.toBitmap()).ToList();
            }
            finally
            {
                RestoreExposureState();
            }
        }
        #endregion

        #region Projector
        /// <summary>
        /// Last brightness the device accepted; starts at 1, the top of the 0 to 1 range.
        /// </summary>
        private double brightness = 1;

        /// <summary>Projector brightness from 0 to 1; what is set outside the HDR preview becomes the scan brightness.</summary>
        public double gamma
        {
            get { return brightness; }
            set
            {
                // The pre-change notice fires before the device call, so listeners hear of a
                // change even when the device refuses it and nothing is stored.
                EngineHandler.CallScannerPreSettingChange(scannerID);
                if (IsConnected() && sb.setProjectorBrightness(value))
                {
                    brightness = value;
                    if (!showHighExposure)
                        scanGamma = value;
                }
            }
        }

        /// <summary>
        /// Keyed by localized UI strings, so pattern names follow the UI language; only four of the
        /// SBProjectorPatterns values can be chosen or reported by name.
        /// </summary>
        private static readonly Dictionary<string, SBProjectorPatterns> patterns = new Dictionary<string, SBProjectorPatterns>
        {
            { Messages.UI_White, SBProjectorPatterns.WHITE },
            { Messages.UI_Black, SBProjectorPatterns.BLACK },
            { Messages.UI_Phase, SBProjectorPatterns.PHASE },
            { Messages.UI_Focus, SBProjectorPatterns.FOCUS },
        };

        public override string[] GetPatternNames() { return patterns.Keys.ToArray(); }

        public override string GetPattern()
        {
            int pattern = 0;
            if (!IsConnected() || !sb.getProjectorPattern(ref pattern))
                return Messages.UI_None;
            // A device pattern outside this map, or one that cannot be read, comes back as
            // UI_None, which OnSetPattern cannot find and so sets nothing.
            return patterns.Where(p => (int)p.Value == pattern).Select(p => p.Key).DefaultIfEmpty(Messages.UI_None).First();
        }

        protected override bool OnSetPattern(string patternName)
        {
            SBProjectorPatterns pattern;
            return patternName != null && patterns.TryGetValue(patternName, out pattern) && IsConnected() && sb.setProjectorPattern((int)pattern);
        }

        public override void SaveProjectorState(bool patternOnly)
        {
            // Only one state is held, and a second call replaces the first. The pattern is kept by
            // its UI name, so a pattern outside the map is not restored.
            savedProjectorState = new SBProjectorState { patternID = GetPattern(), gamma = brightness, patternOnly = patternOnly };
        }

        public override void RestoreProjectorState()
        {
            var state = savedProjectorState;
            if (state == null)
                return;
            // Cleared before restoring, so a second RestoreProjectorState without a new save does
            // nothing.
            savedProjectorState = null;
            OnSetPattern(state.patternID);
            // With patternOnly the brightness stays as it is; otherwise it is set straight on the
            // device, bypassing the gamma property, so scanGamma is not changed.
            if (!state.patternOnly && IsConnected() && sb.setProjectorBrightness(state.gamma))
                brightness = state.gamma;
        }

        public bool GetIsProjectorMultichannel() { return IsConnected() && sb.getIsProjectorMultichannel(); }

        /// <summary>The colour last chosen (ProjectorColors), which the device cannot report back.</summary>
        public bool GetProjectorColor(ref int color)
        {
            ProjectorColors c;
            // The colour comes from the setting, not the device; a single-channel projector or an
            // unparsable setting gives false and leaves color unchanged.
            if (!GetIsProjectorMultichannel() || !Enum.TryParse(Settings.Default._ScanBox_ProjectorColor, out c))
                return false;
            color = (int)c;
            return true;
        }

        public bool SetProjectorColor(int color)
        {
            return GetIsProjectorMultichannel() && sb.setProjectorColor(color);
        }
        #endregion

        #region Scanning
        public override bool PreScan()
        {
            if (!IsConnected())
                return false;
            // Video state is saved before video is stopped so PostScan can restart it, and the
            // full projector state is saved for PostScan to restore.
            SaveVideoState();
            if (IsVideoRunning())
                StopVideo();
            SaveProjectorState(false);
            return true;
        }

        public override bool PostScan()
        {
            RestoreProjectorState();
            RestoreVideoState();
            return true;
        }

        public override bool Scan(PluggableScannerBase.Scan _scan) { return Scan(_scan, false); }
        public override bool ScanHDR(PluggableScannerBase.Scan _scan) { return Scan(_scan, true); }

        /// <summary>
        /// Captures the scan sequence of both cameras into the scan's folder, with the texture and, where a marker
        /// exposure is set, one marker image per camera before it. An HDR scan captures the sequence at the low and
        /// the high exposure of the HDR range and keeps, pixel by pixel, the brightest unsaturated one.
        /// </summary>
        private bool Scan(PluggableScannerBase.Scan _scan, bool hdr)
        {
            var scan = _scan as SBScan;
            if (scan == null || !IsConnected())
                return false;

            // The texture setting is read once and serves both Init and the decision to capture a
            // texture.
            bool texture = BaseSettings.Default.Scanning_Texture_EnableTextureCapture;
            // Any Init failure is reported as a missing calibration.
            if (!scan.Init(this, rotaryAngles, texture))
                return Report.Error(Errors.ScannerNotCalibrated);

            int color = 0, binary = 0, phase = 0;
            if (sb.getNumScanPatterns(ref color, ref binary, ref phase))
            {
                // If the counts cannot be read, the scan keeps the counts it already holds.
                scan.numBinaryImages = binary;
                scan.numPhaseImages = phase;
            }
            // Each of the 2 cameras gets 2 + binary + phase names; with 8 binary and 12 phase
            // images that is 22 file names per camera.
            scan.GenerateScanImageNamesList(2, 2 + scan.numBinaryImages + scan.numPhaseImages, Settings.Default.Scanning_ScanBox_Image_ScanFileFormat);

            // The texture is captured first, before any marker or pattern images, and a failed
            // texture capture ends the scan unsaved.
            if (texture && !CaptureTexture(scan.textureImageFullName))
                return false;

            if (HasMarkerExposure())
            {
                scan.GenerateMarkerNamesList(2, Settings.Default.Scanning_ScanBox_Image_ScanFileFormat);
                // Scan exposure and brightness are set back right after the marker capture and
                // before its result is checked, so a failed capture does not leave the marker
                // settings on the device. These direct sb calls bypass DoSetExposure and the gamma
                // setter, so scanExposure and scanGamma stay as they were.
                double exposure = scanExposure, scanBrightness = brightness;
                sb.setCameraExposure(markerExposure);
                sb.setProjectorBrightness(markerGamma);
                var markerImages = CaptureImages(false, false);
                sb.setCameraExposure(exposure);
                sb.setProjectorBrightness(scanBrightness);
                if (markerImages == null || !SaveImages(markerImages, scan.MarkerImageNamesFullPath))
                    return false;
            }

            var names = scan.ScanImageNamesFullPath;
            if (hdr)
            {
                if (!CaptureHDR(scan, names))
                    return false;
            }
            else
            {
                var images = CaptureImages(true, false);
                if (images == null)
                    return false;
                // The sequence arrives with both cameras mixed; filtering by camID splits it into
                // the per-camera name lists, and a count mismatch for either camera fails the
                // scan.
                if (!SaveImages(images.Where(i => i.camID == 0), names[0]) || !SaveImages(images.Where(i => i.camID == 1), names[1]))
                    return Report.Error(Errors.Capture_CaptureFail, ScannerName);
            }
            // The completion notice is raised before the scan is saved; the result is that of
            // scan.Save.
            EngineHandler.CallCaptureCompleted(scannerID);
            return scan.Save();
        }

        private bool CaptureHDR(SBScan scan, List<List<string>> names)
        {
            // One merger per camera, sized from that camera's resolution and its count of names;
            // the other arguments are passed as they stand.
            var merged = new[] { 0, 1 }.Select(c => new ImageProcessing.ScanHDRManager(cameraWidth[c], cameraHeight[c], names[c].Count, 1, 2 + scan.numBinaryImages, scan.numPhaseImages)).ToArray();
            double exposure = scanExposure;
            try
            {
                // With scanExposure 10 and hdrExposureSize 20, the sequence is captured at 10 and
                // then at 30.
                foreach (double e in new[] { scanExposure, scanExposure + hdrExposureSize })
                {
                    // Cancel is checked before each of the two passes; a cancel reports
                    // OperationCancelled and still runs the finally block.
                    if (UIHook.abort)
                        return Report.Error(Messages.OperationCancelled);
                    List<SBImage> images;
                    if (!sb.setCameraExposure(e) || (images = CaptureImages(true, false)) == null)
                        return false;
                    for (int c = 0; c < 2; c++)
                    {
                        // Bitmaps are made per camera, handed to AddScan and disposed right after,
                        // whether or not it accepted them.
                        var bitmaps = images.Where(i => i.camID == c).Select(i => i.toBitmap()).ToList();
                        bool added = merged[c].AddScan(bitmaps);
                        bitmaps.ForEach(b => b.Dispose());
                        if (!added)
                            return Report.Error(Errors.AbnormalScanImageCount, ScannerName);
                    }
                }
            }
            finally
            {
                // The stored scan exposure is sent back on every exit, including cancel and
                // failure, because each pass set the device exposure directly.
                sb.setCameraExposure(exposure);
            }
            // Camera 1's merged images are saved only if camera 0's were saved.
            return merged[0].SaveImages(names[0]) && merged[1].SaveImages(names[1]);
        }
        #endregion
    }
}
