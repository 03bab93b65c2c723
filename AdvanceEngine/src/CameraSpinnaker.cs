/*
 * Drives one Spinnaker camera, found by the serial in its ID, through connect, live video,
 * multi-image scan capture and disconnect, all with software triggering. A single
 * ManualResetEvent, eventHandle, tracks the frame in flight: FireSoftwareTrigger resets it, and
 * whichever image or device-event listener is registered sets it again, so most state changes
 * first wait on it. Live video is pulled rather than pushed: StartVideo registers VideoCallback,
 * and each CaptureVideoImage call converts the last delivered frame and fires the next trigger. A
 * scan runs EnterScanMode, then CaptureImages with PreCaptureScanImage and PostCaptureScanImage
 * around each trigger, then GetImages and LeaveScanMode. Frames are either copied one by one
 * through CaptureCallback or left in the stream buffers while exposure-end events are counted, and
 * pulled out afterwards. Calls that convert or clear images, swap the video frame, start or stop
 * video, or load and save settings take lockObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Drawing;
using System.Diagnostics;
using AdvanceEngine.Properties;
using Common;
using SpinnakerNET;
using SpinnakerNET.GenApi;
using IO = System.IO;

namespace AdvanceEngine
{
    internal class CameraSpinnaker : Camera
    {
        /// <summary>
        /// Make name behind makeName; as a constant it can be read without an instance.
        /// </summary>
        internal const string _makeName = "Spinnaker";
        internal override string makeName { get { return _makeName; } }
        /// <summary>
        /// Serial number taken from the second token of the ID. It stays null when the ID does not
        /// split into exactly two tokens, and Connect then refuses to connect.
        /// </summary>
        private readonly string _serial;
        internal override string serial { get { return _serial; } }
        /// <summary>
        /// Set by Connect and cleared by Disconnect or by a failed Connect. Null means no hardware
        /// is attached, and most members return early.
        /// </summary>
        internal IManagedCamera camera;
        /// <summary>
        /// Device node map used for GenICam feature reads and writes. streamNodeMap holds the
        /// transport-layer stream features, such as buffer count and buffer handling mode.
        /// </summary>
        internal INodeMap nodeMap;
        internal INodeMap streamNodeMap;
        internal override string model
        {
            get
            {
                // Returns empty rather than throwing before Connect has run.
                if (camera == null)
                    return String.Empty;
                return camera.DeviceModelName.ToString();
            }
        }

        /// <summary>
        /// Signaled means no triggered frame is outstanding. It starts signaled, and
        /// FireSoftwareTrigger resets it. The video, capture and device-event listeners set it when
        /// their frame or event arrives. Waits on it use the Cameras_WaitImageTimeout setting.
        /// </summary>
        private readonly ManualResetEvent eventHandle = new ManualResetEvent(true);
        /// <summary>
        /// Held while converting or clearing captured images, swapping the live-video frame,
        /// starting video, flipping the video state, and loading or saving settings.
        /// </summary>
        private readonly object lockObject = new object();

        private IntPtr connectedCallbackHandle = IntPtr.Zero;
        private IntPtr disconnectedCallbackHandle = IntPtr.Zero;
        private IntPtr busResetCallbackHandle = IntPtr.Zero;

        /// <summary>
        /// Listeners registered with the camera: videoCallback for live video, and during a scan
        /// either captureCallback or deviceEventListener, depending on isBufferHoldEnabled.
        /// </summary>
        private VideoCallback videoCallback;
        private CaptureCallback captureCallback;
        private DeviceEventListener deviceEventListener;

        private enum LiveVideoState
        {
            Stopped = 0,
            Running
        }

        // Live Video
        private LiveVideoState liveState = LiveVideoState.Stopped;
        /// <summary>
        /// Latest complete frame copied in by VideoCallback; CaptureVideoImage converts it and then
        /// disposes it.
        /// </summary>
        private ManagedImage videoImage;

        // Capture Images (single, scan)
        private List<ManagedImage> capturedImages;
        /// <summary>
        /// Number of exposure-end events the buffer-hold path waits for. EnterScanMode sets it and
        /// LeaveScanMode resets it.
        /// </summary>
        private int imgCountToCapture;
        /// <summary>
        /// Exposure-end events counted by DeviceEventListener since the last reset. DumpBuffer
        /// pulls this many images from the stream.
        /// </summary>
        private int capturedCount;
        /// <summary>
        /// Decides which listener EnterScanMode registered and LeaveScanMode unregisters, and
        /// whether GetImages pulls held stream buffers.
        /// </summary>
        private bool isBufferHoldEnabled = false;

        // debugging
        private Stopwatch scanWatch;

        /// <summary>
        /// Splits the ID with PluginUtils.tokenizeID, and only a two-token ID yields a serial. The
        /// shared Spinnaker system is initialised by whichever instance first finds it null.
        /// </summary>
        internal CameraSpinnaker(string id)
            : base(id)
        {
            string[] toks = PluginUtils.tokenizeID(id);
            if (toks.Length == 2)
                _serial = toks[1];

            if (SpinnakerHelper.system == null)
                SpinnakerHelper.Init();
        }

        /// <summary>
        /// The finaliser tries to disconnect and release the wait handle. Any exception raised on
        /// the way is swallowed.
        /// </summary>
        ~CameraSpinnaker()
        {
            try { Disconnect(); eventHandle.Dispose(); }
            catch {}
        }

        /// <summary>
        /// Connected means a camera object exists, is still valid, and has been initialised with
        /// Init.
        /// </summary>
        internal override bool IsConnected()
        {
            if (camera == null)
                return false;
            if (!camera.IsValid())
                return false;
            return camera.IsInitialized();
        }

        /// <summary>
        /// Returns true at once if already connected. Otherwise it clears stale state with
        /// Disconnect and requires the serial to parse as an unsigned integer: "12345" passes,
        /// "A12" returns false. It then looks the camera up, initialises it and applies settings.
        /// </summary>
        internal override bool Connect()
        {
            if (string.IsNullOrWhiteSpace(cameraID))
                return false;
            if (string.IsNullOrWhiteSpace(serial))
                return false;

            if (IsConnected())
                return true;

            try
            {
                Disconnect();
                uint numSerial;
                if (!uint.TryParse(serial, out numSerial))
                    return false;

                camera = SpinnakerHelper.GetCamera(serial);
                if (camera == null)
                    return false;

                // Init must run before the node maps are fetched and before any feature is
                // written.
                camera.Init();

                nodeMap = camera.GetNodeMap();
                streamNodeMap = camera.GetTLStreamNodeMap();

                // File settings are loaded first, so OverrideProperties and the monochrome switch
                // afterwards take precedence. Width and height are therefore reset to their
                // maximum after connecting, even if the file held other values.
                LoadSettings(); // load standard setting from file
                OverrideProperties(); // set specific properties for circuits and XMR camera
                SpinnakerHelper.SetMonochromeMode(nodeMap); // convert to mono
                return true;
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                Report.Error(Common.Resources.Errors.Camera_ConnectionError);
                // A camera that failed during Init or while applying settings is disposed and
                // nulled, so IsConnected reports false on the next attempt.
                if (camera != null)
                {
                    camera.Dispose();
                    camera = null;
                }
                return false;
            }
        }

        /// <summary>
        /// Always returns true. Exceptions while stopping, saving or releasing the camera are only
        /// reported.
        /// </summary>
        internal override bool Disconnect()
        {
            // wait for all incoming capture events to finish
            eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout);
            // Disposes any captured scan images before the camera that produced them is released.
            ClearImageTable();

            // already fully disconnected
            if (!IsConnected())
                return true;

            try
            {
                StopVideo();
                SpinnakerHelper.SetTriggerMode(nodeMap, TriggerSourceEnums.Software, TriggerModeEnums.Off); // leave camera in Off mode
                SaveSettings(); // save standard settings to file

                // The node maps belong to this camera object, so they are cleared together with
                // it.
                nodeMap = null;
                streamNodeMap = null;

                camera.DeInit();
                camera.Dispose();
                camera = null;
            }
            catch (Exception e)
            {
               Report.Error(e.Message);
            }

            return true;
        }

        /// <summary>
        /// Equal means the other object is also a CameraSpinnaker with the same current width and
        /// height. When both video modes can be read, the mode names must match too. A null mode on
        /// either side skips the mode check, so two cameras of equal size compare equal if one mode
        /// is unreadable.
        /// </summary>
        internal override bool AreSettingsEqual(Camera _camera)
        {
            CameraSpinnaker cam = _camera as CameraSpinnaker;
            if (cam == null)
                return false;

            if (resolution != cam.resolution)
                return false;

            // only compare modes
            string videoModeString;
            string videoModeStringTo;
            SpinnakerHelper.GetVideoMode(nodeMap, out videoModeString);
            SpinnakerHelper.GetVideoMode(cam.nodeMap, out videoModeStringTo);
            if (videoModeString != null && 
                videoModeStringTo != null && 
                !videoModeString.Equals(videoModeStringTo))
                    return false;

            return true;
        }

        /// <summary>
        /// Pauses live video on both cameras and resets the target with OverrideProperties. It then
        /// copies video mode, ROI size, pixel format and ROI offsets node by node. Any exception
        /// returns false, but the finally block still restarts video on whichever camera was live.
        /// </summary>
        internal override bool CopySettingsTo(Camera _camera)
        {
            CameraSpinnaker to = _camera as CameraSpinnaker;
            if (to == null)
                return false;

            bool fromIsLive = IsVideoRunning();
            bool toIsLive = to.IsVideoRunning();

            try
            {
                if (fromIsLive)
                    StopVideo();
                if (toIsLive)
                    to.StopVideo();

                
                // Start with Spinnaker defaults
                to.OverrideProperties();

                var toNodeMap = to.camera.GetNodeMap();
                var videoModeNode = nodeMap.GetNode<IEnum>("VideoMode");
                var ROIHeightNode = nodeMap.GetNode<IInteger>("Height");
                var ROIWidthNode = nodeMap.GetNode<IInteger>("Width");
                var pixelFormatNode = nodeMap.GetNode<IEnum>("PixelFormat");
                var ROIOffsetXNode = nodeMap.GetNode<IInteger>("OffsetX");
                var ROIOffsetYNode = nodeMap.GetNode<IInteger>("OffsetY");

                var toVideoModeNode = toNodeMap.GetNode<IEnum>("VideoMode");
                var toROIHeightNode = toNodeMap.GetNode<IInteger>("Height");
                var toROIWidthNode = toNodeMap.GetNode<IInteger>("Width");
                var toPixelFormatNode = toNodeMap.GetNode<IEnum>("PixelFormat");
                var toROIOffsetXNode = toNodeMap.GetNode<IInteger>("OffsetX");
                var toROIOffsetYNode = toNodeMap.GetNode<IInteger>("OffsetY");
                

                // Video mode is written first because it can change the valid ranges of the other
                // nodes. Size is written before the offsets because a GenICam offset may not push
                // the region past the sensor. For example, on a 1440-wide sensor with the target
                // at full width, copying OffsetX 200 before Width 1024 would exceed the sensor; in
                // this order 200 + 1024 fits.
                toVideoModeNode.Value = videoModeNode.Value;

                toROIHeightNode.Value = ROIHeightNode.Value;
                toROIWidthNode.Value = ROIWidthNode.Value;

                toPixelFormatNode.Value = pixelFormatNode.Value;
                toROIOffsetXNode.Value = ROIOffsetXNode.Value;
                toROIOffsetYNode.Value = ROIOffsetYNode.Value;
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                return false;
            }
            finally
            {
                // restart video where it was running before
                if (fromIsLive)
                    StartVideo();
                if (toIsLive)
                    to.StartVideo();

            }
            
            return true;
        }

        /// <summary>
        /// Forces a fixed imaging baseline: full sensor width and height, gamma 1.0, minimum
        /// brightness, zero gain, automatic exposure off and sharpness off. An exception is logged,
        /// and the remaining steps of the try block are skipped.
        /// </summary>
        private void OverrideProperties()
        {
            if (camera == null)
                return;

            try
            {
                // Set resolution to the maximum
                int min, current, maxValue;
                // Only the maximum from each Get call is used. For example, a reported Width range
                // of 8..1440 sets Width to 1440.
                SpinnakerHelper.GetWidth(nodeMap, out min, out current, out maxValue);
                SpinnakerHelper.SetWidth(nodeMap, maxValue);
                SpinnakerHelper.GetHeight(nodeMap, out min, out current, out maxValue);
                SpinnakerHelper.SetHeight(nodeMap, maxValue);

                SpinnakerHelper.SetGamma(nodeMap, 1.0d);

                double minBrightness, currentBrightness, maxBrightness;
                SpinnakerHelper.GetBrightness(nodeMap, out minBrightness, out currentBrightness, out maxBrightness);
                SpinnakerHelper.SetBrightness(nodeMap, minBrightness);

                SpinnakerHelper.SetGain(nodeMap, 0.0d);

                // turn off auto exposure
                var sharpPropEnabled = nodeMap.GetNode<IBool>("SharpnessEnabled");
                var exposureAutoMode = nodeMap.GetNode<IEnum>("ExposureAuto");

                // Each node is written only if it exists and is writable, so cameras lacking
                // ExposureAuto or SharpnessEnabled are skipped without error. The Parse/ToString
                // round trip simply yields the name Off.
                if (exposureAutoMode != null && 
                    exposureAutoMode.IsWritable)
                    exposureAutoMode.Value = ((ExposureAutoEnums)Enum.Parse(typeof(ExposureAutoEnums), ExposureAutoEnums.Off.ToString())).ToString();
                if (sharpPropEnabled != null && sharpPropEnabled.IsWritable)
                    sharpPropEnabled.Value = false;

            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
            }
        }

        private void DisableAutoProperties()
        {
            if (camera == null)
                return;
        }

        /// <summary>
        /// Reports whether the PixelFormat node lists any RGB, BGR or 8-bit Bayer format among its
        /// symbolics. That means whether the camera can deliver colour at all, not whether colour
        /// is currently selected. A camera listing only Mono8 and Mono16 returns false.
        /// </summary>
        internal override bool IsColor()
        {
            if (camera == null)
                return false;

            bool isColor = false;
            var pixelFormat = nodeMap.GetNode<IEnum>("PixelFormat");
            var pixelFormatStrings = pixelFormat.Symbolics.ToArray();
            isColor |= pixelFormatStrings.Contains("RGB8");
            isColor |= pixelFormatStrings.Contains("RGB8Packed");
            isColor |= pixelFormatStrings.Contains("BGR8");
            isColor |= pixelFormatStrings.Contains("BGR8Packed");
            isColor |= pixelFormatStrings.Contains("BayerGR8");
            isColor |= pixelFormatStrings.Contains("BayerRG8");
            isColor |= pixelFormatStrings.Contains("BayerGB8");
            isColor |= pixelFormatStrings.Contains("BayerBG8");
            return (isColor);
        }

        /// <summary>
        /// Returns the stream's maximum default buffer count. EnterScanMode uses it to decide
        /// whether every scan image fits in stream buffers; for example, a maximum of 8 with a
        /// 10-image scan rules out buffer hold.
        /// </summary>
        private uint GetNumBuffers()
        {
            if (camera == null)
                return 0;

            // allocate all available buffers
            long numBuffers = camera.TLStream.StreamDefaultBufferCountMax;
            return (uint)numBuffers;
        }

        /// <summary>
        /// Reads the UserSetCurrent node and narrows the value to uint.
        /// </summary>
        private uint GetCurrentUserSet()
        {
            if (camera == null)
                return 0;

            IInteger ptgStreamNumBuffers = nodeMap.GetNode<IInteger>("UserSetCurrent");
            uint userSet = (uint)ptgStreamNumBuffers.Value;
            return userSet;
        }

        /// <summary>
        /// Pauses live video around SpinnakerHelper.LoadCameraSettings and restarts it afterwards.
        /// An exception returns false before the restart step, so video paused here stays stopped.
        /// </summary>
        private bool LoadSettings()
        {
            if (camera == null)
                return false;

            // stop acquisitions on main camera while loading
            try
            {
                bool currentVideoState = IsVideoRunning();
                if (currentVideoState)
                    StopVideo();
                lock (lockObject)
                    SpinnakerHelper.LoadCameraSettings(nodeMap);
                if (currentVideoState)
                    StartVideo();
            }
            catch
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Same pattern as LoadSettings, using SaveCameraSettings. Disconnect calls it after
        /// StopVideo, so no restart happens there.
        /// </summary>
        internal bool SaveSettings()
        {
            if (camera == null)
                return false;

            // stop acquisitions on main camera while saving
            try
            {
                bool currentVideoState = IsVideoRunning();
                if (currentVideoState)
                    StopVideo();
                lock (lockObject)
                    SpinnakerHelper.SaveCameraSettings(nodeMap);
                if (currentVideoState)
                    StartVideo();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The handle is reset before the trigger executes because a listener may set it as soon as
        /// the frame or event arrives. Resetting afterwards could erase that signal and make the
        /// next wait time out. A failed trigger is only reported as info, and the handle stays
        /// reset until a wait times out and something sets it.
        /// </summary>
        private void FireSoftwareTrigger()
        {
            eventHandle.Reset();
            try
            {
                camera.TriggerSoftware.Execute();
            }
            catch (Exception e)
            {
                Report.Info(e.Message);
            }
        }

        /// <summary>
        /// Streaming means BeginAcquisition has run without a matching EndAcquisition.
        /// </summary>
        private bool IsInCaptureMode()
        {
            if (camera == null)
                return false;

            return camera.IsStreaming();
        }

        /// <summary>
        /// Prepares the camera for a scan of numImages software-triggered frames. It returns false,
        /// or Report.Error's result, when it cannot. Live video must be stopped first. A leftover
        /// acquisition is ended, a fresh image list is created, and one of two capture paths is
        /// armed.
        /// </summary>
        internal override bool EnterScanMode(int numImages)
        {
            if (camera == null || numImages <= 0)
                return false;

            // Waits for any outstanding frame, then forces the handle signaled so that a frame
            // which never arrived does not stall the first trigger.
            eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout);
            eventHandle.Set();
            if (IsVideoRunning())
                return Report.Error(string.Format(Common.Resources.Errors.CameraScanVideoFail, alias)); 

            if (capturedImages != null)
                ClearImageTable();
            capturedImages = new List<ManagedImage>();

            Settings settings = Settings.Default;
            // The chosen format is written into the settings object; GetImages later reads
            // Cameras_Spinnaker_CurrentSaveFormat to pick its conversion format.
            if (settings._Scanning_IsCapturingTexture)
                settings.Cameras_Spinnaker_CurrentSaveFormat = settings.Cameras_Spinnaker_TextureSaveFormat;
            else
                settings.Cameras_Spinnaker_CurrentSaveFormat = settings.Cameras_Spinnaker_ScanSaveFormat;
            

            try
            {
                // An acquisition still streaming is ended and the video listener removed. Failures
                // here are only reported, so scan setup continues.
                if (IsInCaptureMode())
                {
                    try
                    {
                        lock (lockObject)
                        {
                            camera.EndAcquisition();
                            camera.UnregisterEvent(videoCallback);
                            videoCallback.Dispose();
                            videoCallback = null;
                        }
                    }
                    catch (Exception e)
                    {
                        Report.Info(e.Message);
                    }
                }

                //  Set color mode if capturing texture and the camera can actually capture color
                if (settings._Scanning_IsCapturingTexture && IsColor())
                    SpinnakerHelper.SetColorMode(nodeMap);
                else
                    SpinnakerHelper.SetMonochromeMode(nodeMap);

                // Buffer hold needs all four conditions: the setting enabled, at least numImages
                // stream buffers, a non-texture scan, and device-event support. Frames then stay
                // in the stream buffers and only exposure-end events are counted. Otherwise each
                // frame is copied as it arrives.
                if (Settings.Default.Cameras_Spinnaker_EnableBufferHold &&
                   GetNumBuffers() >= numImages &&
                   !settings._Scanning_IsCapturingTexture &&
                   SpinnakerHelper.IsDeviceEventSupported(nodeMap)
                   )
                {
                    isBufferHoldEnabled = true;
                    SpinnakerHelper.SetAcquisitionMode(nodeMap, AcquisitionModeEnums.Continuous);

                    //Select software trigger
                    SpinnakerHelper.SetTriggerMode(nodeMap, TriggerSourceEnums.Software, TriggerModeEnums.On);

                    // We use overlap so that the camera is always ready for trigger
                    IEnum triggerOverlapPropEnum =nodeMap.GetNode<IEnum>("TriggerOverlap");
                    triggerOverlapPropEnum.Value  = ((TriggerOverlapEnums)Enum.Parse(typeof(TriggerOverlapEnums), TriggerOverlapEnums.ReadOut.ToString())).ToString();
                    // Set Buffer Settings
                    SpinnakerHelper.SetBufferCount(streamNodeMap, numImages);
                    SpinnakerHelper.SetBufferHandlingMode(streamNodeMap, StreamBufferHandlingModeEnum.OldestFirst);
                    
                    // Set Eventing
                    SpinnakerHelper.SetDeviceEvent(nodeMap, EventSelectorEnums.ExposureEnd, EventNotificationEnums.On);
                    // DeviceEventListener compares incoming event names against this string, so it
                    // must match the event enabled above.
                    String eventName = "EventExposureEnd";
                    deviceEventListener = new DeviceEventListener(this, eventName);
                    
                    // Fire Trigger and Collect Images
                    capturedCount = 0;
                    // The counters are set before the listener is registered and acquisition
                    // begins, so no event is counted against an old target.
                    imgCountToCapture = numImages;
                    camera.RegisterEvent(deviceEventListener);
                    camera.BeginAcquisition();
                }
                else
                {
                    // Callback path: CaptureCallback copies each delivered frame into
                    // capturedImages.
                    isBufferHoldEnabled = false;
                    SpinnakerHelper.SetAcquisitionMode(nodeMap, AcquisitionModeEnums.Continuous);
                    SpinnakerHelper.SetTriggerMode(nodeMap, TriggerSourceEnums.Software, TriggerModeEnums.On);

                    captureCallback = new CaptureCallback(this);
                    camera.RegisterEvent(captureCallback);
                    camera.BeginAcquisition();
                }
            }
            catch (Exception e)
            {
                // Setup errors are logged and reported quietly, and the method returns
                // Report.Error's result.
                ApplicationTracker.Log(e.StackTrace);
                using (new Report.Quiet())
                    return Report.Error(string.Format(Common.Resources.Errors.Cameras_PTGrey_CaptureModeError, alias, e.Message));
            }

            return true;
        }

        /// <summary>
        /// Only in Scanning_SafeMode does it check that the TriggerSoftware command is available.
        /// Otherwise, or when the command is available, it returns true. If the command is
        /// unavailable, it reports quietly and returns Report.Error's result.
        /// </summary>
        internal override bool PreCaptureScanImage()
        {
            // look for potential camera-lock-ups and corresponding errors with an additional more detailed
            // debug error report

            bool errorOccured;

            // check trigger mode to make sure we started it correctly
            if (Settings.Default.Scanning_SafeMode && !((Node)camera.TriggerSoftware).IsAvailable)
            {
                using (new Report.Quiet())
                    errorOccured = Report.Error(string.Format(Common.Resources.Errors.Cameras_PTGrey_TriggerPollError, alias));
            }
            else
                return true;
            return errorOccured;
        }

        /// <summary>
        /// Busy-waits on a Stopwatch for the given milliseconds without yielding the thread. Zero
        /// or a negative value returns at once.
        /// </summary>
        internal void wait(int waitTimeMilliSeconds)
        {
            if (waitTimeMilliSeconds <= 0)
                return;
            Stopwatch sWatch = new Stopwatch();
            sWatch.Start();
            do
            {
            } while (sWatch.ElapsedMilliseconds < waitTimeMilliSeconds);
        }

        /// <summary>
        /// Fires one software trigger for the current scan. A null capturedImages list means
        /// EnterScanMode has not run since the last clear, and is reported as an invalid
        /// configuration. scanWatch starts just before the trigger, and DeviceEventListener stops
        /// it on exposure end.
        /// </summary>
        internal override bool CaptureImages()
        {
            if (camera == null)
                return false;

            try
            {
                // test for active capture event
                if (capturedImages == null)
                {
                    using (new Report.Quiet())
                        return Report.Error(string.Format(Common.Resources.Errors.Cameras_PTGrey_InvalidCaptureConfiguration, alias));
                }
                
                scanWatch = Stopwatch.StartNew();
                FireSoftwareTrigger();
            }
            catch (Exception e)
            {
                using (new Report.Quiet())
                    return Report.Error(string.Format(Common.Resources.Errors.Cameras_PTGrey_TriggerFail, alias, e.Message));
            }
            return true;
        }

        /// <summary>
        /// The color flag is ignored; colour depends on the mode chosen in EnterScanMode.
        /// </summary>
        internal override bool CaptureImages(bool color = false)
        {
            return CaptureImages();
        }

        /// <summary>
        /// Blocks until a listener signals the frame or event for the last trigger, up to
        /// Cameras_WaitImageTimeout. Returns true on the signal. On timeout it reports a capture
        /// timeout quietly and returns Report.Error's result.
        /// </summary>
        internal override bool PostCaptureScanImage()
        {
            // look for potential camera-lock-ups and corresponding errors with an additional more detailed
            // debug error report
            bool errorOccured = eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);
            if (!errorOccured)
            {
                using(new Report.Quiet())
                    errorOccured = Report.Error(string.Format(Common.Resources.Errors.Cameras_PTGrey_CaptureTimeout, alias));
            }
            else
                return true;
            return errorOccured;
        }

        /// <summary>
        /// Undoes EnterScanMode. It drains and forces the handle, disposes unread images and resets
        /// the counters, even when no camera is attached. It then ends acquisition, returns the
        /// pixel format to Mono8, and unregisters the listener that isBufferHoldEnabled says was
        /// registered.
        /// </summary>
        internal override bool LeaveScanMode()
        {
            eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);
            eventHandle.Set();
            ClearImageTable();
            imgCountToCapture = 0;
            capturedCount = 0;

            if (camera == null)
                return false;

            try
            {
                if (IsInCaptureMode())
                    camera.EndAcquisition();          
                SpinnakerHelper.SetPixelFormat(nodeMap, PixelFormatEnums.Mono8);

                // isBufferHoldEnabled must still hold the value EnterScanMode set, otherwise the
                // other, unregistered listener is targeted and the resulting exception is
                // reported.
                if (!isBufferHoldEnabled)
                {
                    camera.UnregisterEvent(captureCallback);
                    captureCallback.Dispose();
                    captureCallback = null;
                }
                else
                {
                    camera.UnregisterEvent(deviceEventListener);
                    deviceEventListener.Dispose();
                    deviceEventListener = null;
                }
            }
            catch (Exception e)
            {
                return Report.Error(e.Message);
            }
            return true;
        }

        /// <summary>
        ///  Since the camera is asynchronous, this function dumps out remaining unread buffers
        ///  in the buffer queue and then signals the wait handle.
        /// </summary>
        private void DumpBuffer()
        {
            if (isBufferHoldEnabled)
            { 
                // Pulls exactly capturedCount frames, each with a 1000 ms GetNextImage timeout;
                // for example, 3 counted exposures add 3 images to capturedImages. The count is
                // then zeroed, so a second call adds nothing.
                for (int imgCount = 0; imgCount < capturedCount; imgCount++)
                    capturedImages.Add((ManagedImage)camera.GetNextImage(1000));
                capturedCount = 0;
            }
            eventHandle.Set();
        }

        /// <summary>
        /// Spins without sleeping until capturedCount reaches imgCountToCapture or timeout
        /// milliseconds pass, then returns whether the target was reached.
        /// </summary>
        internal bool waitForImages(int timeout)
        {
            Stopwatch sWatch = Stopwatch.StartNew();
            do
            {
                if (capturedCount >= imgCountToCapture)
                {
                    sWatch.Stop();
                    return true;
                }
            } while (sWatch.ElapsedMilliseconds < timeout);
            sWatch.Stop();
            return false;
        }

        /// <summary>
        /// Returns the scan's frames as bitmaps and then empties the image list, so each scan's
        /// images can be fetched once. A later CaptureImages fails until EnterScanMode runs again.
        /// </summary>
        internal override List<Image> GetImages()
        {
            List<Image> images = new List<Image>();

            // First wait if there are still unprocessed frames from FireSoftwareTrigger
            eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);

            // see if we want to dump the buffer
            if (isBufferHoldEnabled)
            {
                // The result is not checked, so after 5000 ms whatever was counted is dumped. For
                // example, 10 requested and 7 counted gives 7 bitmaps.
                waitForImages(5000);
                DumpBuffer();
            }

            // convert captured images
            lock (lockObject)
            {
                if (capturedImages != null)
                {
                    try
                    {
                        foreach (ManagedImage image in capturedImages)
                        {
                            using (ManagedImage convertedImage = new ManagedImage())
                            {
                                PixelFormatEnums inputPixelFormat; //output from camera
                                // The format comes from Cameras_Spinnaker_CurrentSaveFormat, set
                                // in EnterScanMode. An unparsable format falls back to Mono8, and
                                // an unparsable algorithm to HIGH_QUALITY.
                                if (!Enum.TryParse(Settings.Default.Cameras_Spinnaker_CurrentSaveFormat, out inputPixelFormat))
                                    inputPixelFormat = PixelFormatEnums.Mono8;
                                ColorProcessingAlgorithm colorProcessingAlgorithm;
                                if (!Enum.TryParse(Settings.Default.Cameras_Spinnaker_SaveFormatAlgorithm, out colorProcessingAlgorithm))
                                    colorProcessingAlgorithm = ColorProcessingAlgorithm.HIGH_QUALITY;
                                IManagedImage im1 = image.Convert(inputPixelFormat, colorProcessingAlgorithm);

                                // The bitmap is cloned before the converted image is disposed
                                // below.
                                Bitmap bmpImage = ImageProcessing.CloneBitmap(im1.bitmap);
                                images.Add(bmpImage);

                                im1.Dispose();
                                im1 = null;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ApplicationTracker.Log(e.StackTrace);
                        // Conversion errors are logged and rethrown, and the finally block still
                        // clears the image list.
                        throw e;
                    }
                    finally
                    {
                        ClearImageTable();
                    }
                }
            }
            return images;
        }

        internal override bool IsVideoRunning()
        {
            return (liveState != LiveVideoState.Stopped);
        }


        /// <summary>
        /// Starts live video as a continuous acquisition with software triggering and VideoCallback
        /// registered. No frames flow until CaptureVideoImage fires triggers. Returns false when
        /// not connected and true if already running.
        /// </summary>
        internal override bool StartVideo()
        {
            if (!IsConnected())
                return false;
            if (IsVideoRunning())
                return true;

            lock (lockObject)
            {
                try
                {
                    eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);
                    eventHandle.Set();

                    if (videoImage != null)
                    {
                        videoImage.Dispose();
                        videoImage = null;
                    }

                    try
                    {
                        // Any acquisition still streaming is ended and its video listener removed;
                        // errors in this step are ignored.
                        if (IsInCaptureMode())
                        {   
                            camera.EndAcquisition();

                            camera.UnregisterEvent(videoCallback);
                            videoCallback.Dispose();
                            videoCallback = null;
                        }
                    }
                    catch{}

                
                    SpinnakerHelper.SetAcquisitionMode(nodeMap, AcquisitionModeEnums.Continuous);
                    // With trigger mode on, the camera produces a frame only for each
                    // FireSoftwareTrigger call.
                    SpinnakerHelper.SetTriggerMode(nodeMap, TriggerSourceEnums.Software, TriggerModeEnums.On);
                    videoCallback = new VideoCallback(this);
                    camera.RegisterEvent(videoCallback);

                    camera.BeginAcquisition();
                }
                catch (Exception e)
                {
                    liveState = LiveVideoState.Stopped;
                    ApplicationTracker.Log(e.StackTrace);
                    using (new Report.Quiet())
                        return Report.Error(string.Format(Common.Resources.Errors.Cameras_Video_StartFail, alias, e.Message));
                }

                // Running is set only after BeginAcquisition succeeds, so a failed start leaves
                // IsVideoRunning false.
                liveState = LiveVideoState.Running;
            }

            return true;
        }

        /// <summary>
        /// The state flips to Stopped under the lock first, so concurrent CaptureVideoImage calls
        /// return false at once, and a second StopVideo returns true without touching the camera.
        /// If a frame is still outstanding after the timeout, the handle is forced signaled so
        /// later waits do not block.
        /// </summary>
        internal override bool StopVideo()
        {
            lock (lockObject)
            {
                if (liveState != LiveVideoState.Running)
                    return true;
                else
                    liveState = LiveVideoState.Stopped;
            }

            // wait until all capture events finish
            if (!eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false))
                eventHandle.Set();

            // if already closed...
            if (!IsConnected())
                return true;
            if (camera != null)
            {
                try
                {
                    // Ends acquisition before unregistering the listener, and disposes any frame
                    // not yet displayed. Failures are reported quietly, and the method returns
                    // Report.Error's result.
                    camera.EndAcquisition();                      
                    camera.UnregisterEvent(videoCallback);
                    videoCallback.Dispose();
                    videoCallback = null;
                    if (videoImage != null)
                    {
                        videoImage.Dispose();
                        videoImage = null;
                    }
                }
                catch (Exception e)
                {
                    using (new Report.Quiet())
                      return Report.Error(string.Format(Common.Resources.Errors.Cameras_Video_StopFail, alias, e.Message));
                }
            }
            return true;
        }

        internal override bool CaptureVideoImage(ref Bitmap bmp)
        {
            // Convert the last received image, if any, and fire the next trigger
            // once the previous frame has finished.

            // if we're not running, bail!
            if (liveState != LiveVideoState.Running)
                return false;

            // Frames lag by one call. The first call after StartVideo finds no image and only
            // fires a trigger; the next call converts the frame VideoCallback stored in the
            // meantime. Returns true whenever video is running, even if conversion or triggering
            // threw.
            try
            {
                // convert image, if there is one.
                lock (lockObject)
                {
                    if (videoImage != null)
                    {
                        ProcessVideoImage(videoImage, ref bmp);
                        videoImage.Dispose();
                        videoImage = null;
                    }
                }

                // fire another trigger
                bool lastFrameFinished = eventHandle.WaitOne(0, false);
                if (lastFrameFinished)
                    FireSoftwareTrigger();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return true;       
        }

        /// <summary>
        /// Converts a frame using the Cameras_Spinnaker_VideoFormat setting (Mono8 if unparsable)
        /// and the video algorithm setting (HIGH_QUALITY if unparsable). It disposes the caller's
        /// previous bitmap and replaces it with a clone. Any exception is swallowed.
        /// </summary>
        static void ProcessVideoImage(ManagedImage image, ref Bitmap targetBmp)
        {
            try
            {
                ColorProcessingAlgorithm colorProcessingAlgorithm;
                if (!Enum.TryParse(Settings.Default.Cameras_Spinnaker_VideoFormatAlgorithm, out colorProcessingAlgorithm))
                    colorProcessingAlgorithm = ColorProcessingAlgorithm.HIGH_QUALITY;

                PixelFormatEnums videoFormat;
                if (!Enum.TryParse(Settings.Default.Cameras_Spinnaker_VideoFormat, out videoFormat))
                    videoFormat = PixelFormatEnums.Mono8;
                IManagedImage image1 = image.Convert(videoFormat, colorProcessingAlgorithm);

                if (targetBmp != null)
                    targetBmp.Dispose();
                targetBmp= ImageProcessing.CloneBitmap(image1.bitmap);
                image1.Dispose();
                image1 = null;
            }
            catch
            { }
        }

        internal override float minExposureTime { get { return 0; } } 
        internal override  float maxExposureTime { get { return 0; } }
        /// <summary>
        /// The getter reads the current exposure from the helper and returns 0 when not connected.
        /// The setter waits for any outstanding frame, forcing the handle signaled on timeout,
        /// before writing the new value.
        /// </summary>
        internal override float exposureTime 
        {
            get
            {
                if (!IsConnected())
                    return 0.0f;

                double min, max, current;
                SpinnakerHelper.GetExposureInfo(nodeMap, out min, out max, out current);
                return (float)current;
            }
            set
            {
                if (!IsConnected())
                    return;

                if (!eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false))
                    eventHandle.Set();
                
                SpinnakerHelper.SetExposure(nodeMap, value);
            }
        }

        internal override bool GetExposureInfo(ref double min, ref double current, ref double max)
        {
            // The helper's out parameters are ordered min, max, current, so the refs are passed in
            // that order even though this method lists them min, current, max.
            bool retVal = SpinnakerHelper.GetExposureInfo(nodeMap, out min, out max, out current);
            return retVal;
        }
        /// <summary>
        /// Returns the current width and height, not the maximums, and Size.Empty when
        /// disconnected. AreSettingsEqual compares these values.
        /// </summary>
        internal override Size resolution
        {
            get
            {
                if (camera == null || !IsConnected())
                    return Size.Empty;

                int width = 0, maxWidth = 0, minWidth = 0;
                int minHeight = 0, heightMax = 0, height = 0;
                SpinnakerHelper.GetWidth(nodeMap, out minWidth, out width, out maxWidth);
                SpinnakerHelper.GetHeight(nodeMap, out minHeight, out height, out heightMax);
                // The size is built from the current width and height.
                return new Size(width, height);
            }
        }

        /// <summary>
        /// Waits for any outstanding frame, then disposes every captured image and sets the list to
        /// null; with no list it does nothing after the wait. The null list is what CaptureImages
        /// treats as an unconfigured scan. Monitor locks are reentrant, so GetImages can call this
        /// while already holding lockObject.
        /// </summary>
        private void ClearImageTable()
        {
            eventHandle.WaitOne(Settings.Default.Cameras_WaitImageTimeout, false);

            lock(lockObject)
            {
                if (capturedImages == null)
                    return;
                foreach (IManagedImage image in capturedImages)
                {
                    if (image != null)
                        image.Dispose();
                }
                capturedImages.Clear();
                capturedImages = null;
            }
        }

        /// <summary>
        /// The data flash calls delegate to SpinnakerHelper and return false when no camera is
        /// attached.
        /// </summary>
        internal override bool SupportsDataFlash()
        {
            if (camera == null)
                return false;
            return SpinnakerHelper.IsDataFlashSupported(nodeMap);
        }

        internal override bool DataFlashWrite(IO.MemoryStream ms)
        {
            if (camera == null)
                return false;
            return SpinnakerHelper.DataFlashWrite(nodeMap, ms);
        }

        internal override bool DataFlashRead(IO.MemoryStream ms)
        {
            if (camera == null)
                return false;
            return SpinnakerHelper.DataFlashRead(nodeMap, ms);
        }

        /// <summary>
        /// Runs a throwaway scan and discards the frames, requesting one image more than it
        /// triggers: numCaptures 3 calls EnterScanMode(4) and fires 3 triggers. Returns false if
        /// setup or any trigger fails; PostCaptureScanImage timeouts are not checked. The finally
        /// block clears images and leaves scan mode whatever happens.
        /// </summary>
        internal bool TryCapture(int numCaptures)
        {
            if (camera == null)
                return false;

            try
            {
                if (!EnterScanMode(numCaptures + 1))
                    return false;
                for (int i = 0; i < numCaptures; i++)
                {
                    if (!CaptureImages())
                        return false;
                    PostCaptureScanImage();
                }
            }
            catch (Exception e)
            {
                Report.Error(e.Message);
                return false;
            }
            finally
            {
                // done!
                ClearImageTable();
                LeaveScanMode();
            }
            return true;
        }

        /// <summary>
        /// Receives each live-video frame and keeps a copy in videoImage. It releases the delivered
        /// image and signals eventHandle in every case, including incomplete frames, so the next
        /// trigger can fire.
        /// </summary>
        private class VideoCallback : ManagedImageEvent
        {
            private CameraSpinnaker camera;
            public VideoCallback(CameraSpinnaker camera)
            {
                this.camera = camera;
            }

            protected override void OnImageEvent(ManagedImage image)
            {
                try
                {
                    if (image.IsIncomplete)
                        Console.WriteLine("Image incomplete with image status {0}...\n", image.ImageStatus);
                    else
                        camera.videoImage = new ManagedImage(image);
                }
                catch(Exception e)
                {
                    ApplicationTracker.Log(e.StackTrace);
                }
                finally
                {
                    if (image != null)
                    { 
                        image.Release();
                        image = null;
                    }
                    camera.eventHandle.Set();
                }
            }
        }

        /// <summary>
        /// Scan-path listener. It stores a copy of each frame while capturedImages exists, so
        /// frames arriving after ClearImageTable are dropped. The delivered image is disposed and
        /// eventHandle set even when storing fails; that failure is reported with the camera alias.
        /// </summary>
        private class CaptureCallback : ManagedImageEvent 
	    {
            private CameraSpinnaker camera;

            public CaptureCallback(CameraSpinnaker camera)
            {
                this.camera = camera;
            }

		    protected override void OnImageEvent(ManagedImage image)
		    {
                try
                {
                    if (camera.capturedImages != null)                   
                        camera.capturedImages.Add(new ManagedImage(image));
                }
                catch (Exception e)
                {
                    Report.Error( string.Format(Common.Resources.Errors.Cameras_PTGrey_ImageStoreFail, camera.alias, e.Message) );
                }
                finally
                {
                    image.Dispose();
                    image = null;
                    camera.eventHandle.Set();
                }
            }
        }

        /// <summary>
        /// Represents a class that subscribes to a device event using an
        /// instance of SpinnakerNET.ManagedDeviceEvent.
        /// </summary>
        public class DeviceEventListener : ManagedDeviceEvent
        {
            private string eventName;
            private CameraSpinnaker camera;

            /// <summary>
            /// Initializes a new instance of the DeviceEventListener class.
            /// </summary>
            /// <param name="camera">Camera that receives the event.</param>
            /// <param name="eventName">Name of the event.</param>
            public DeviceEventListener(CameraSpinnaker camera, string eventName)
            {
                this.eventName = eventName;
                this.camera = camera;
             }

            /// <summary>
            /// Handles the device event.
            /// </summary>
            /// <param name="eventName">Name of the event.</param>
            protected override void OnDeviceEvent(string eventName)
            {
                // Only events whose name matches the one given at construction count. Each one
                // stops scanWatch, increments capturedCount and signals eventHandle, which
                // PostCaptureScanImage and waitForImages observe.
                if (eventName == this.eventName)
                {
                    camera.scanWatch.Stop();
                    camera.capturedCount++;
                    camera.eventHandle.Set();
                }
            }
        }
    }
}
