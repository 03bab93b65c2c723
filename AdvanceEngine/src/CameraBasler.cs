/*
 * Drives a Basler camera through the pylon .NET API behind the common Camera interface: it
 * connects by serial number, forces fixed image properties, captures triggered scan images and
 * streams live video frames. Scan and live modes both use software triggering. A ManualResetEvent
 * is reset when a trigger is fired and set again when a grab handler receives the frame, so many
 * methods first wait on it to let an outstanding frame arrive. A scan runs EnterScanMode, then
 * PreCaptureScanImage, CaptureImages and PostCaptureScanImage for each image, then GetImages and
 * LeaveScanMode. Scan frames either go to a list through an event handler or, in buffer-hold mode,
 * stay in the stream grabber until GetImages retrieves them. Live video uses a separate handler
 * that keeps only the newest frame, which CaptureVideoImage converts before triggering the next
 * one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Threading;
using System.IO;
using System.Windows.Forms;

using Basler.Pylon;
using Common;
using Common.Resources;

namespace AdvanceEngine
{
    class CameraBasler : Camera
    {
        #region Constants

        internal const string _makeName = "Basler";

        #endregion

        #region Member Variables
        /// <summary>
        /// Pylon device handle; null until Connect finds a camera, and many members return an empty
        /// or false result while it is null.
        /// </summary>
        internal Basler.Pylon.Camera camera;

        /// <summary>
        /// Second token of the camera ID, set only by the constructor; stays null when the ID does
        /// not split into exactly two tokens, which makes Connect fail.
        /// </summary>
        private readonly String _serial;

        /// <summary>
        /// Cached at connect time from BaslerHelper.IsColorSupport; IsColor hides it while no
        /// camera is attached.
        /// </summary>
        internal bool isColor;

        private enum LiveVideoState
        {
            Stopped = 0,
            Running = 1
        }
        /// <summary>
        /// Only StartVideo sets Running and only StartVideo and StopVideo set Stopped;
        /// IsVideoRunning and CaptureVideoImage read it.
        /// </summary>
        private LiveVideoState liveState = LiveVideoState.Stopped;

        /// <summary>
        /// Set means no software trigger is waiting for a frame. FireSoftwareTrigger resets it
        /// (except in buffer-hold mode) and the grab handlers set it, so WaitOne with the
        /// configured timeout blocks until the pending frame lands or the timeout expires.
        /// </summary>
        private readonly System.Threading.ManualResetEvent eventHandle = new ManualResetEvent(true); //initialize to set (free).
        /// <summary>
        /// Guards the captured image list, the live frame, settings load and save, and the live
        /// state change in StopVideo.
        /// </summary>
        private readonly Object lockObject = new Object();

        /// <summary>
        /// Newest live frame cloned by OnVideoImageGrabbed; CaptureVideoImage converts and disposes
        /// it, leaving null until the next frame arrives.
        /// </summary>
        private IGrabResult videoImage = null;

        /// <summary>
        /// Null outside scan mode. EnterScanMode creates it and ClearImageTable disposes its
        /// results and sets it back to null, so CaptureImages uses null to detect that no scan is
        /// set up.
        /// </summary>
        private List<IGrabResult> capturedImages = null;
        /// <summary>
        /// Chosen in EnterScanMode. When true, frames stay queued in the stream grabber instead of
        /// passing through OnCaptureImageGrabbed, and the event is not reset per trigger.
        /// </summary>
        private bool isBufferHoldEnabled = false;

        private IntPtr connectedCallbackHandle = IntPtr.Zero;
        private IntPtr disconnectedCallbackHandle = IntPtr.Zero;
        private IntPtr busResetCallbackHandle = IntPtr.Zero;
        #endregion

        internal override String makeName
        {
			get{ return CameraBasler._makeName; }
		}

        internal override String serial
        {
			get{ return _serial; }
		}

        /// <summary>
        /// Returns the pylon model name, or an empty string before a camera has been attached.
        /// </summary>
        internal override String model
        {
            get
            {
                if (camera == null)
                    return String.Empty;
                
                return camera.CameraInfo[CameraInfoKey.ModelName];
            }
        }
		
		#region Construction and Destruction

        /// <summary>
        /// The ID is split by PluginUtils.tokenizeID; with exactly two tokens the second becomes
        /// the serial, otherwise the serial stays null and Connect returns false.
        /// </summary>
        internal CameraBasler(String id)
            : base(id)
        {
            String[] idTokens = Common.PluginUtils.tokenizeID(id);
            if (idTokens.Length == 2)
            {
                _serial = idTokens[1];
            }
        }

        /// <summary>
        /// Finalizer disconnects and releases the wait event, swallowing any exception because it
        /// may run on the finalizer thread with the object half torn down.
        /// </summary>
        ~CameraBasler()
        {
            try { Disconnect(); eventHandle.Dispose(); }
            catch { ; }
        }
        #endregion

        #region Implementation

        #region Connection Handling
        internal override bool IsConnected()
        {
            if (camera == null)
                return false;

            return camera.IsOpen;
        }

        /// <summary>
        /// Returns true at once if already open. Otherwise any stale state is released, the serial
        /// must parse as an unsigned 32-bit number, and the camera is opened and configured. Any
        /// exception logs, reports a connection error, disposes the device and returns false.
        /// </summary>
        internal override bool Connect()
        {
            // ensure we have a serial number
            if (String.IsNullOrWhiteSpace(cameraID))
                return false;
            if (String.IsNullOrWhiteSpace(this.serial))
                return false;

            if (IsConnected())
                return true;

            try
            {
                // Releases captured images and the previous device state before a new handle is
                // assigned to camera.
                Disconnect();

                uint serialInt;
                if (!UInt32.TryParse(serial, out serialInt))
                    return false;

                camera = BaslerHelper.GetCamera(this.serial);
                if (camera == null)
                    return false;

                camera.Open();

                // Color support is cached before LoadSettings and OverrideProperties so IsColor is
                // valid for the rest of the session.
                isColor = BaslerHelper.IsColorSupport(camera);

                LoadSettings();

                // GigE
                camera.ConnectionLost += OnConnectionLost;

                // Runs after LoadSettings, so the forced properties (full frame, zero gain,
                // minimum brightness, gamma 1) win over any loaded values. Monochrome is then the
                // default until a scan asks for color.
                OverrideProperties();
                BaslerHelper.SetMonochromeMode(camera);
            }
            catch (Exception x)
            {
                ApplicationTracker.Log(x.StackTrace);
                Report.Error(Errors.Camera_ConnectionError);
                if (camera != null)
                {
                    camera.Dispose();
                    camera = null;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Waits for any outstanding frame, drops captured images and detaches the connection-lost
        /// handler, then stops video and closes the device if it is open. It returns true even when
        /// closing throws; the error is only reported.
        /// </summary>
        internal override bool Disconnect()
        {
            eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false);

            ClearImageTable();

            // Wrapped because camera may be null here, in which case the unsubscribe throws and is
            // ignored.
            try { camera.ConnectionLost -= OnConnectionLost; }
            catch { ; }

            if (!IsConnected())
                return true;

            try
            {
                StopVideo();
                camera.Close();
                camera = null;

            }
            catch (Exception e)
            {
                Report.Error(e.Message);
            }
            return true;
        }
        #endregion
        #region Settings
        /// <summary>
        /// Treats two Basler cameras as equal when their current width and height match and all
        /// three white balance values are exactly equal; any other camera type is never equal.
        /// </summary>
        internal override bool AreSettingsEqual(Camera _camera)
        {
            CameraBasler basler = _camera as CameraBasler;
            if (basler == null)
                return false;

            if (!resolution.Equals(basler.resolution))
                return false;

            double r1, g1, b1;
            BaslerHelper.GetWhiteBalance(camera, out r1, out g1, out b1);

            double r2, g2, b2;
            BaslerHelper.GetWhiteBalance(basler.camera, out r2, out g2, out b2);

            if (r1 != r2 || g1 != g2 || b1 != b2)
                return false;

            return true;
        }
        /// <summary>
        /// Live video on both cameras is paused while the copy runs and restarted in the finally
        /// block, whether or not the copy succeeded. Any exception is logged and returns false.
        /// </summary>
        internal override bool CopySettingsTo(Camera _camera)
        {
            CameraBasler basler = _camera as CameraBasler;
            if (basler == null)
                return false;

            bool isSourceLive = IsVideoRunning();
            bool isTargetLive = basler.IsVideoRunning();
            try
            {
                if (isSourceLive) StopVideo();
                if (isTargetLive) basler.StopVideo();

                // Resets the target to full frame with zero offsets before the source geometry is
                // applied. The TrySetValue results below are not checked, so a value the target
                // does not accept produces no error.
                basler.OverrideProperties();


                int sourceHeight = (int)camera.Parameters[Basler.Pylon.PLCamera.Height].GetValue();
                int sourceWidth = (int)camera.Parameters[Basler.Pylon.PLCamera.Width].GetValue();
                String sourcePixelFormat = camera.Parameters[Basler.Pylon.PLCamera.PixelFormat].GetValue();
                int sourceOffsetX = (int)camera.Parameters[Basler.Pylon.PLCamera.OffsetX].GetValue();
                int sourceOffsetY = (int)camera.Parameters[Basler.Pylon.PLCamera.OffsetY].GetValue();

                // Push the source settings to the target.
                basler.camera.Parameters[Basler.Pylon.PLCamera.Height].TrySetValue(sourceHeight);
                basler.camera.Parameters[Basler.Pylon.PLCamera.Width].TrySetValue(sourceWidth);
                basler.camera.Parameters[Basler.Pylon.PLCamera.PixelFormat].TrySetValue(sourcePixelFormat);
                basler.camera.Parameters[Basler.Pylon.PLCamera.OffsetX].TrySetValue(sourceOffsetX);
                basler.camera.Parameters[Basler.Pylon.PLCamera.OffsetY].TrySetValue(sourceOffsetY);


                // White Balance
                double r, g, b;
                // White balance is copied only when both cameras are color and the source values
                // can be read.
                if (IsColor() && basler.IsColor())
                {
                    if (BaslerHelper.GetWhiteBalance(camera, out r, out g, out b))
                    {
                        BaslerHelper.SetWhiteBalance(basler.camera, r, g, b);
                    }
                }
            }

            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                return false;
            }
            finally
            {
                if (isSourceLive) StartVideo();
                if (isTargetLive) basler.StartVideo();
            }

            return true;
        }
        /// <summary>
        /// Disables auto exposure and gain, then forces zero offsets, maximum width and height,
        /// gamma 1.0, minimum brightness and zero gain. Zeroing the offsets first leaves the whole
        /// sensor available for the maximum size. An exception is logged and skips the remaining
        /// steps.
        /// </summary>
        private void OverrideProperties()
        {
            if (camera == null)
                return;

            DisableAutoProperties();
            try
            {
                BaslerHelper.SetOffsetXY(camera, 0, 0);

                int temp, inc = 0, maxWidth = 0;
                // The third out value is the maximum (compare the min, current, max order used in
                // resolution).
                BaslerHelper.GetWidth(camera, out inc, out temp, out maxWidth);
                BaslerHelper.SetWidth(camera, maxWidth);

                int maxHeight = 0;
                BaslerHelper.GetHeight(camera, out temp, out inc, out maxHeight);
                BaslerHelper.SetHeight(camera, maxHeight);

                BaslerHelper.SetGamma(camera, 1.0);

                double minBrightness, currentBrightness, maxBrightness;
                BaslerHelper.GetBrightness(camera, out minBrightness, out currentBrightness, out maxBrightness);
                BaslerHelper.SetBrightness(camera, minBrightness);

                BaslerHelper.SetGain(camera, 0.0);
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.Message);
                ApplicationTracker.Log(e.StackTrace);
            }
        }
        private void DisableAutoProperties()
        {
            if (camera == null)
                return;

            BaslerHelper.SetExposureAuto(camera, Basler.Pylon.PLCamera.ExposureAuto.Off);
            BaslerHelper.SetGainAuto(camera, Basler.Pylon.PLCamera.GainAuto.Off);
        }


        internal override bool IsColor()
        {
            if (camera == null)
                return false;

            return isColor;
        }
        /// <summary>
        /// Reads the stream's MaxNumBuffer value; EnterScanMode compares it with the requested
        /// image count to decide on buffer-hold mode.
        /// </summary>
        private int GetNumBuffers()
        {
            if (camera == null)
                return 0;

            return (int)camera.Parameters[Basler.Pylon.PLStream.MaxNumBuffer].GetValue();
        }

        /// <summary>
        /// Returns 0 in every case, with or without a camera.
        /// </summary>
        private int GetCurrentUserSet()
        {
            if (camera == null)
                return 0;
            return 0;
        }

        /// <summary>
        /// Loads the stored camera settings under the lock, pausing live video around the load. Any
        /// exception returns false and skips the video restart.
        /// </summary>
        private bool LoadSettings()
        {
            if (camera == null)
                return false;

            try
            {
                bool wasLive = IsVideoRunning();
                if (wasLive)
                    StopVideo();

                lock (lockObject)
                {
                    BaslerHelper.LoadCameraSettings(camera);
                }
                
                if (wasLive)
                    StartVideo();
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirror of LoadSettings for saving; also called after every exposure change.
        /// </summary>
        internal bool SaveSettings()
        {
            if (camera == null)
                return false;

            try
            {
                bool wasLive = IsVideoRunning();
                if (wasLive)
                    StopVideo();

                lock (lockObject)
                {
                    BaslerHelper.SaveCameraSettings(camera);
                }

                if (wasLive)
                    StartVideo();
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Image Capturing
        /// <summary>
        /// Resets the event before triggering so waiters block until a grab handler sets it again.
        /// In buffer-hold mode no handler is attached, so the event is left untouched. A trigger
        /// failure is only reported as info.
        /// </summary>
        private void FireSoftwareTrigger()
        {
            if (!isBufferHoldEnabled)
            {
                eventHandle.Reset();
            }
            try
            {
                camera.ExecuteSoftwareTrigger();
            }
            catch (Exception e)
            {
                Report.Info(e.Message);
            }
        }

        private bool IsInCaptureMode()
        {
            if (camera == null)
                return false;
            return camera.StreamGrabber.IsGrabbing;
        }

        /// <summary>
        /// Prepares the camera for numImages software-triggered frames. It waits for a pending
        /// frame, rejects the call while live video runs, and starts a fresh image list. It then
        /// stops any running grab, picks color or monochrome output and chooses buffer-hold or
        /// event delivery. Returns true when grabbing has started.
        /// </summary>
        internal override bool EnterScanMode(Int32 numImages)
        {
            if (camera == null || numImages <= 0) return false;

            eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false);
            // Forces the event set so a timed-out earlier trigger cannot leave later waits
            // blocked.
            eventHandle.Set();

            if (IsVideoRunning())
                return Report.Error(String.Format(Errors.CameraScanVideoFail, alias));

            if (capturedImages != null)
                ClearImageTable();
            capturedImages = new List<IGrabResult>();

            Properties.Settings settings = Properties.Settings.Default;

            try
            {
                // stop camera if in use
                if (IsInCaptureMode())
                {
                    try
                    {
                        lock (lockObject)
                        {
                            // Both handlers are detached so neither fires twice once grabbing
                            // restarts with a new handler.
                            camera.StreamGrabber.Stop();

                            camera.StreamGrabber.ImageGrabbed -= OnVideoImageGrabbed;
                            camera.StreamGrabber.ImageGrabbed -= OnCaptureImageGrabbed;   
                        }
                    }
                    catch (Exception e)
                    {
                        Report.Info(e.Message);
                    }
                }

                // Color output is used only when texture capture is on and the camera supports
                // color.
                if (settings._Scanning_IsCapturingTexture && IsColor())
                    BaslerHelper.SetColorMode(camera);
                else
                    BaslerHelper.SetMonochromeMode(camera);

                // Example: with MaxNumBuffer at 10, a 12-image scan cannot use buffer hold, while
                // an 8-image scan can if the setting allows it and no texture is being captured.
                bool cameraSupportsBufferHold = (GetNumBuffers() >= numImages);

                if (Properties.Settings.Default.Cameras_Basler_EnableBufferHold &&
                    cameraSupportsBufferHold &&
                    !settings._Scanning_IsCapturingTexture)
                {
                    isBufferHoldEnabled = true;
                    // Default to 'Free Run' Acquisition Mode.
                    BaslerHelper.SetAcquisitionMode(camera, Basler.Pylon.PLCamera.AcquisitionMode.Continuous);

                    // Configure the Trigger mode.
                    BaslerHelper.SetTriggerMode(camera, Basler.Pylon.PLCamera.TriggerSource.Software, Basler.Pylon.PLCamera.TriggerMode.On);

                    // Both branches set MaxNumBuffer to numImages; waitForImages later treats this
                    // value as the number of frames to expect.
                    camera.Parameters[Basler.Pylon.PLCameraInstance.MaxNumBuffer].SetValue(numImages);

                    // Started with no handler and no grab loop, so frames stay queued in the
                    // stream grabber until DumpBuffer retrieves them.
                    camera.StreamGrabber.Start();
                    return true;
                }
                else
                {
                    isBufferHoldEnabled = false;

                    // Default to 'Free Run' Acquisition Mode.
                    BaslerHelper.SetAcquisitionMode(camera, Basler.Pylon.PLCamera.AcquisitionMode.Continuous);

                    // Configure the Trigger mode.
                    BaslerHelper.SetTriggerMode(camera, Basler.Pylon.PLCamera.TriggerSource.Software, Basler.Pylon.PLCamera.TriggerMode.On);

                    camera.Parameters[Basler.Pylon.PLCameraInstance.MaxNumBuffer].SetValue(numImages);

                    // Register the event for receiving the images.
                    camera.StreamGrabber.ImageGrabbed += OnCaptureImageGrabbed;

                    // The stream grabber's own thread calls OnCaptureImageGrabbed for each frame,
                    // one result at a time.
                    camera.StreamGrabber.Start(GrabStrategy.OneByOne, GrabLoop.ProvidedByStreamGrabber);
                    return true;
                }
            }
            catch (Exception x)
            {
                ApplicationTracker.Log(x.StackTrace);

                using (new Report.Quiet())
                    return Report.Error(String.Format(Errors.Cameras_PTGrey_CaptureModeError, this.alias, x.Message));
            }
        }

        /// <summary>
        /// Only in safe mode, this waits up to 250 ms for the camera to accept a trigger. With
        /// ThrowException handling, a timeout surfaces to the caller as an exception rather than
        /// through the return value.
        /// </summary>
        internal override bool PreCaptureScanImage()
        {
            if (Properties.Settings.Default.Scanning_SafeMode)
            {
                if (!this.camera.WaitForFrameTriggerReady(250, TimeoutHandling.ThrowException))
                {
                    using (new Report.Quiet())
                        return Report.Error(String.Format(Errors.Cameras_PTGrey_TriggerPollError, this.alias));
                }
            }
            return true;
        }

        /// <summary>
        /// Busy-waits on a stopwatch for the given milliseconds, keeping the thread spinning rather
        /// than sleeping; zero or negative returns at once.
        /// </summary>
        internal void wait(int waitTimeMilliSeconds)
        {
            if (waitTimeMilliSeconds <= 0)
                return; 

            Stopwatch watch = new Stopwatch();
            watch.Start();
            do
            {
            } while (watch.ElapsedMilliseconds < waitTimeMilliSeconds);
           

        }

        /// <summary>
        /// Fires one software trigger for a scan image. It requires EnterScanMode to have created
        /// the image list and the camera to be trigger-ready within 250 ms; each failure is
        /// reported quietly and returns false.
        /// </summary>
        internal override bool CaptureImages()
        {
            if (camera == null) return false;

            try
            {
                if (capturedImages == null)
                {
                    using (new Report.Quiet())
                        return Report.Error(String.Format(Errors.Cameras_PTGrey_InvalidCaptureConfiguration, this.alias));
                }

                if (PollForTriggerReady())
                {
                    FireSoftwareTrigger();
                }
                else
                {
                    using (new Report.Quiet())
                        return Report.Error(String.Format(Errors.Cameras_PTGrey_TriggerPollError, this.alias));
                }
            }
            
            catch (Exception e)
            {
                using (new Report.Quiet())
                    return Report.Error(String.Format(Errors.Cameras_PTGrey_TriggerFail, this.alias, e.Message));
            }

            return true;
        }

        /// <summary>
        /// The color flag is ignored; this overload behaves like CaptureImages().
        /// </summary>
        internal  override bool CaptureImages(bool color = false)
        {
            return CaptureImages();
        }

        /// <summary>
        /// Without buffer hold, waits for OnCaptureImageGrabbed to set the event and reports a
        /// timeout if the frame never arrives. A failed grab never sets the event, so it also ends
        /// here as a timeout. In buffer-hold mode frames stay in the grabber, so it returns at
        /// once.
        /// </summary>
        internal override bool PostCaptureScanImage()
        {
            if (!isBufferHoldEnabled)
            {
                bool imageCaptured = eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false);
                if (!imageCaptured)
                {
                    using (new Report.Quiet())
                        return Report.Error(String.Format(Errors.Cameras_PTGrey_CaptureTimeout, this.alias));
                }
            }
            return true;
        }

        /// <summary>
        /// Waits for a pending frame, frees captured images, stops grabbing and returns to
        /// monochrome. The capture handler is detached only when it was attached, that is outside
        /// buffer-hold mode.
        /// </summary>
        internal override bool LeaveScanMode()
        {
            eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false);
            eventHandle.Set();

            ClearImageTable();

            if (camera == null)
                return false;

            try
            {
                // stop camera if in use
                if (IsInCaptureMode())
                    camera.StreamGrabber.Stop();
                BaslerHelper.SetMonochromeMode(camera);

                if (!isBufferHoldEnabled)
                {
                    camera.StreamGrabber.ImageGrabbed -= OnCaptureImageGrabbed;
                }
            }
            catch (Exception e)
            {
                return Report.Error(e.Message);
            }
            return true;
        }
        #endregion

        #region Image Retrieval
        /// <summary>
        /// Buffer-hold only: moves every frame the stream has counted out of the grabber into
        /// capturedImages. Each retrieve waits up to 1000 ms and throws on timeout. The buffer
        /// count is read again on every pass through the loop.
        /// </summary>
        private void DumpBuffer()
        {
            if (isBufferHoldEnabled)
            {
                for (int i = 0; i < camera.Parameters[Basler.Pylon.PLStream.Statistic_Total_Buffer_Count].GetValue(); i++)
                {
                    capturedImages.Add(camera.StreamGrabber.RetrieveResult(1000, TimeoutHandling.ThrowException));
                }
            }
        }

        /// <summary>
        /// Polls without sleeping until the stream's total buffer count reaches MaxNumBuffer, as
        /// set by EnterScanMode, or the timeout expires. For example, after EnterScanMode(5) it
        /// returns true once five buffers have been counted.
        /// </summary>
        internal Boolean waitForImages(Int32 timeout)
        {
            Stopwatch watch = Stopwatch.StartNew();

            Int32 numImages = (Int32)camera.Parameters[Basler.Pylon.PLCameraInstance.MaxNumBuffer].GetValue();
            do
            {
                Int32 numBuffers = (Int32)camera.Parameters[Basler.Pylon.PLStream.Statistic_Total_Buffer_Count].GetValue();

                if (numBuffers >= numImages)
                    return true;
            } while (watch.ElapsedMilliseconds < timeout);
            return false;
        }

        /// <summary>
        /// Waits for a pending frame and up to 5000 ms for buffered frames, ignoring the result of
        /// that wait. It pulls held frames in buffer-hold mode, then converts each grab result to a
        /// new bitmap under the lock. The finally block clears the list, so another scan needs
        /// EnterScanMode again.
        /// </summary>
        internal override List<System.Drawing.Image> GetImages()
        {
            eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false);
            waitForImages(5000);

            List<System.Drawing.Image> imageList = new List<System.Drawing.Image>();

            DumpBuffer();

            try
            {
                lock (lockObject)
                {
                    if (capturedImages != null)
                    {
                        foreach (IGrabResult image in capturedImages)
                        {
                            Bitmap bmp = null;

                            // ConvertToBitmap disposes each grab result after copying its pixels.
                            ConvertToBitmap(image, ref bmp);

                            imageList.Add(bmp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                throw e;
            }
            finally
            {
                ClearImageTable();
            }
            return imageList;
        }
        #endregion

        #region Live Video Mode
        internal override Boolean IsVideoRunning()
        {
            return (liveState != LiveVideoState.Stopped);
        }

        /// <summary>
        /// Starts triggered live grabbing with the configured video pixel format. Frames arrive
        /// only when CaptureVideoImage fires triggers. Returns true if video is already running; on
        /// failure the state stays Stopped and the error is reported quietly.
        /// </summary>
        internal override bool StartVideo()
        {
            if (!IsConnected())
                return false;

            if (IsVideoRunning())
                return true;

            lock (lockObject)
            {
                eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false);
                eventHandle.Set();

                // Any leftover live frame from a previous session is discarded so
                // CaptureVideoImage cannot show stale data.
                if(videoImage != null)
                {
                    videoImage.Dispose();
                    videoImage = null;
                }

                try
                {
                    // stop camera if in use
                    if (IsInCaptureMode())
                    {
                        camera.StreamGrabber.Stop();
                        // Detached before re-attaching below so the video handler is never
                        // subscribed twice.
                        camera.StreamGrabber.ImageGrabbed -= OnVideoImageGrabbed;
                    }
                }
                catch { ; }

                try
                {
                    BaslerHelper.SetPixelFormat(camera, AdvanceEngine.Properties.Settings.Default.Cameras_Basler_VideoFormat);

                    // Default to 'Free Run' Acquisition Mode.
                    BaslerHelper.SetAcquisitionMode(camera, Basler.Pylon.PLCamera.AcquisitionMode.Continuous);

                    // Configure the Trigger mode.
                    BaslerHelper.SetTriggerMode(camera, Basler.Pylon.PLCamera.TriggerSource.Software, Basler.Pylon.PLCamera.TriggerMode.On);

                    // Register the event for receiving the images.
                    camera.StreamGrabber.ImageGrabbed += OnVideoImageGrabbed;

                    camera.StreamGrabber.Start(GrabStrategy.OneByOne, GrabLoop.ProvidedByStreamGrabber);
                }
                catch (Exception e)
                {
                    liveState = LiveVideoState.Stopped;
                    using (new Report.Quiet())
                        return Report.Error(String.Format(Errors.Cameras_Video_StartFail, this.alias, e.Message));
                }

                liveState = LiveVideoState.Running;

            }

            return true;
        }

        /// <summary>
        /// The state is switched under the lock first, so a second caller sees Stopped and returns
        /// early. It then waits for an outstanding frame, forcing the event set on timeout so later
        /// waits do not block. Finally it stops grabbing, detaches the handler and discards the
        /// last frame.
        /// </summary>
        internal override bool StopVideo()
        {
            lock (lockObject)
            {
                if (liveState != LiveVideoState.Running)
                    return true;
                
                liveState = LiveVideoState.Stopped;
            }

            if (!eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false))
                eventHandle.Set();

            if (!IsConnected())
                return true;

            if (camera != null)
            {
                try
                {
                    // Detach the event for receiving the images.
                    camera.StreamGrabber.Stop();
                    camera.StreamGrabber.ImageGrabbed -= OnVideoImageGrabbed;

                    if (videoImage != null)
                    {
                        videoImage.Dispose();
                        videoImage = null;
                    }
                }
                catch (Exception e)
                {
                    using (new Report.Quiet())
                        return Report.Error(String.Format(Errors.Cameras_Video_StopFail, this.alias, e.Message));
                }
            }
            return true;
        }

        /// <summary>
        /// Converts the newest live frame into bmp, creating the bitmap when bmp is null, and then
        /// disposes that frame. It then fires the next trigger, so each call shows the frame
        /// requested by an earlier call. Returns false only when video is not running; conversion
        /// errors are written to the console.
        /// </summary>
        internal override Boolean CaptureVideoImage(ref Bitmap bmp)
        {
            if (liveState != LiveVideoState.Running)
                return false;

            try
            {
                lock (lockObject)
                {
                    if (videoImage != null)
                    {
                        try
                        {
                            ConvertToBitmap(videoImage, ref bmp);
                        }
                        finally
                        {
                            videoImage.Dispose();
                            videoImage = null;
                        }
                    }        
                }

                // WaitOne(0) succeeds only while the event is set, meaning no trigger is
                // outstanding; a trigger is fired only in that case, so at most one live frame is
                // pending at a time.
                bool bufferAvailable = !eventHandle.WaitOne(0, false);

                if (!bufferAvailable)
                {
                    FireSoftwareTrigger();
                }

                return true;
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return true;
        }
        #endregion

        #region Image Conversion
        /// <summary>
        /// Copies pixel bytes from a grab result into a locked bitmap. An exact BitmapAccessor8bpp
        /// gets one byte per pixel; any other accessor is cast to BitmapAccessorRGB. Returns false
        /// only when either argument is null.
        /// </summary>
        private static Boolean FillBitmap(BitmapAccessor bmpAccessor, IGrabResult image)
        {
            if (bmpAccessor == null || image == null)
                return false;

            Int32 width = image.Width;
            Int32 height = image.Height;
            if (bmpAccessor.GetType() == typeof(BitmapAccessor8bpp))
            {
                Byte[] pixelData = image.PixelData as Byte[];

                for (Int32 y = 0; y < height; y++)
                {
                    for (Int32 x = 0; x < width; x++)
                    {
                        // The source index uses the image width and the target index uses the
                        // bitmap stride. For example, a 642-pixel Mono8 row has a bitmap stride
                        // of 644, while the grab buffer rows hold 642 bytes.
                        Int32 idx = (y * bmpAccessor.Stride) + x;

                        Byte pixel = pixelData[(y * width) + x];

                        ((BitmapAccessor8bpp)bmpAccessor).Values[idx] = pixel;
                    }
                }
            }
            else
            {
                Byte[] pixelData = image.PixelData as Byte[];

                for (Int32 y = 0; y < height; y++)
                {
                    for (Int32 x = 0; x < width; x++)
                    {
                        // Three bytes per pixel are read in R, G, B order, indexed with the
                        // image width.
                        Int32 idx = ((y * width) + x) * 3;

                        Color color = Color.FromArgb(pixelData[idx], pixelData[idx + 1], pixelData[idx + 2]);
                        ((BitmapAccessorRGB)bmpAccessor).SetPixel(x, y, color);

                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Mono8 results go to an 8-bit indexed greyscale bitmap; every other pixel type is read as
        /// three bytes per pixel into a 24-bit RGB bitmap. A supplied bitmap is reused as is, so
        /// its size and format must match the image. The grab result is disposed on success; on
        /// failure the exception is logged and rethrown with its stack trace.
        /// </summary>
        private static void ConvertToBitmap(IGrabResult image, ref Bitmap targetBmp)
        {
            try
            {
                Int32 width = image.Width;
                Int32 height = image.Height;
                
                if (image.PixelTypeValue == PixelType.Mono8)
                {
                    if (targetBmp == null)
                        targetBmp = ImageProcessing.InitGreyscaleImage(width, height, PixelFormat.Format8bppIndexed);

                    // Lock the bits of the bitmap.
                    using (BitmapAccessor8bpp bmpAcc = new BitmapAccessor8bpp(targetBmp, ImageLockMode.WriteOnly))
                    {
                        FillBitmap(bmpAcc, image);
                    }
                }
                else
                {
                    if (targetBmp == null)
                        targetBmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);

                    // Lock the bits of the bitmap.
                    using (BitmapAccessorRGB bmpAcc = new BitmapAccessorRGB(targetBmp, ImageLockMode.WriteOnly))
                    {
                        FillBitmap(bmpAcc, image);
                    }
                }

                image.Dispose();
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                throw;
            }
        }
        #endregion

        #region Property Access
        /// <summary>
        /// Reports 0 regardless of the camera, as does maxExposureTime.
        /// </summary>
        internal override float minExposureTime
        {
            get
            {
                return 0;
            }
        }

        internal override float maxExposureTime
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads the current exposure from the third out value of BaslerHelper.GetExposureInfo and
        /// returns 0 while disconnected.
        /// </summary>
        internal override float exposureTime
        {
            get
            {
                if (!IsConnected())
                    return 0;

                double temp1;
                double temp2;
                double exposureTimeAbs;
                BaslerHelper.GetExposureInfo(camera, out temp1, out temp2, out exposureTimeAbs);

                return (float)exposureTimeAbs;
            }

            // Waits for any pending frame before changing exposure, then saves settings, which
            // pauses and restarts live video if it is running.
            set
            {
                if (!IsConnected())
                    return;


                if (!eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false))
                    eventHandle.Set();

                BaslerHelper.SetExposure(camera, value);

                SaveSettings();
            }
        }

        /// <summary>
        /// The helper's out order is min, max, current, so the arguments are passed in that order
        /// to fill this method's min, current, max references.
        /// </summary>
        internal override Boolean GetExposureInfo(ref Double min, ref Double current, ref Double max)
        {
            return BaslerHelper.GetExposureInfo(camera, out min, out max, out current);
        }

        /// <summary>
        /// Current width and height from the camera, or Size.Empty while disconnected;
        /// AreSettingsEqual compares cameras by this value.
        /// </summary>
        internal override Size resolution
        {
            get
            {
                if (camera == null || !IsConnected())
                    return Size.Empty;

                int width = 0;
                int maxWidth = 0;
                int minWidth = 0;
                int height = 0;
                int maxHeight = 0;
                int minHeight = 0;

                BaslerHelper.GetWidth(camera, out minWidth, out width, out maxWidth);
                BaslerHelper.GetHeight(camera, out minHeight, out height, out maxHeight);

                return new Size(width, height);


            }

        }


        

        #endregion

        #region Image Memory Management
        /// <summary>
        /// Waits for a pending frame first so OnCaptureImageGrabbed does not add to the list while
        /// it is being cleared, then disposes every non-null result and sets the list to null.
        /// </summary>
        private void ClearImageTable()
        {
            eventHandle.WaitOne(AdvanceEngine.Properties.Settings.Default.Cameras_WaitImageTimeout, false);

            lock (lockObject)
            {
                if (capturedImages == null)
                    return;

                foreach (IGrabResult image in capturedImages)
                {
                    if (image != null)
                        image.Dispose();
                }

                capturedImages.Clear();
                capturedImages = null;
            }
        }
        #endregion

        #region Data Flash
        /// <summary>
        /// Data flash is not supported: this and both transfer methods always return false.
        /// </summary>
        internal override Boolean SupportsDataFlash()
        {
            return false;
        }

        internal override Boolean DataFlashWrite(MemoryStream ms)
        {
            return false;
        }

        internal override Boolean DataFlashRead(MemoryStream ms)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Runs a test scan of numCaptures triggered frames, entering scan mode with one more
        /// buffer than frames requested. Any trigger or capture failure returns false. The frames
        /// are discarded and scan mode is left in the finally block, whatever the outcome.
        /// </summary>
        internal Boolean TryCapture(Int32 numCaptures)
        {
            if (camera == null)
                return false;

            try
            {
                if (!EnterScanMode(numCaptures + 1))
                    return false;

                for (Int32 i = 0; i < numCaptures; i++)
                {
                    if (!PollForTriggerReady())
                        return false;

                    if (!CaptureImages())
                        return false;

                    // Its result is not checked, so a missing frame does not stop the loop.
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
                ClearImageTable();
                LeaveScanMode();
            }

            return true;
        }

        /// <summary>
        /// Waits up to 250 ms for the camera to accept a trigger, turning the timeout exception, or
        /// any other exception, into false.
        /// </summary>
        internal Boolean PollForTriggerReady()
        {
            bool triggerReady = false;
            try
            {
                triggerReady = camera.WaitForFrameTriggerReady(250, TimeoutHandling.ThrowException);
            }
            catch
            {
                triggerReady = false;
            }
            return triggerReady;
        }

        #region Events

        /// <summary>
        /// Runs on the stream grabber thread. A successful frame replaces videoImage and sets the
        /// event, which marks the trigger as served; a failed grab leaves the event reset and only
        /// writes the error to the console.
        /// </summary>
        internal void OnVideoImageGrabbed(Object sender, ImageGrabbedEventArgs e)
        {
            IGrabResult result = e.GrabResult;

            // A clone is created of the IGrabResult because the original would be disposed when the event callback exits, while the video data are
            // still required for the presentation thread.
            if (result.GrabSucceeded)
            {
                videoImage = result.Clone();
                result.Dispose();

                eventHandle.Set();
            }
            else
            {
                Console.WriteLine("Error: {0} {1}", result.ErrorCode, result.ErrorDescription);
            }
        }

        /// <summary>
        /// Runs on the stream grabber thread during event-driven scans and appends a clone to
        /// capturedImages. The event is set only for successful grabs, which is what
        /// PostCaptureScanImage waits on.
        /// </summary>
        internal void OnCaptureImageGrabbed(Object sender, ImageGrabbedEventArgs e)
        {
            IGrabResult result = e.GrabResult;

            // A clone is created of the IGrabResult because the original would be disposed
            // when the event callback exits, while the video data are still required for the
            // presentation thread.
            if (result.GrabSucceeded)
            {

                capturedImages.Add(result.Clone());

                result.Dispose();
                eventHandle.Set();
            }
            else
            {
                Console.WriteLine("Error: {0} {1}", result.ErrorCode, result.ErrorDescription);
            }
        }
        
        #region GigE
        /// <summary>
        /// Raised when the device connection drops. The camera is closed through Disconnect and an
        /// unexpected-disconnection error is reported; any exception is only logged because this
        /// runs from a pylon callback.
        /// </summary>
        internal void OnConnectionLost(Object sender, EventArgs e)
        {
            try
            {
                // Close the camera object.
                Disconnect();

                Report.Error(String.Format(Errors.Cameras_UnexpectedDisconnection, this.alias));
            }
            catch (Exception x)
            {
                ApplicationTracker.Log(x.StackTrace);
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
