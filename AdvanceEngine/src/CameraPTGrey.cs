/*
 * Wraps one FlyCapture2 camera, found by serial number on the shared bus, behind the engine's
 * Camera interface. Connect leaves the camera in monochrome Format7 mode. Scanning runs
 * EnterScanMode, then CaptureImages once per frame, then GetImages and LeaveScanMode. Live video
 * instead runs the camera untriggered through StartVideo, CaptureVideoImage and StopVideo.
 * Scanning and video both start capture on the same camera, so each entry point stops the other
 * mode first. Captured scan frames sit in a list guarded by lockObject until GetImages converts
 * them to bitmaps and disposes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AdvanceEngine.Properties;
using Common;
using FlyCapture2Managed;
using IO = System.IO;

namespace AdvanceEngine
{
    /// <summary>
    /// Point Grey camera on the FlyCapture2 SDK. Scans use the software trigger in Format7 mode;
    /// live video runs the camera free. The data flash is reached through PTGreyHelper.
    /// </summary>
    internal class CameraPTGrey : Camera
    {
        internal const string _makeName = "PTGrey";
        internal override string makeName { get { return _makeName; } }
        private readonly string _serial;
        internal override string serial { get { return _serial; } }

        /// <summary>The bus every Point Grey camera is found on, shared by all instances.</summary>
        internal static readonly ManagedBusManager busManager = new ManagedBusManager();
        /// <summary>
        /// Null whenever not connected; Connect sets it only after matching the serial, and
        /// Disconnect or a failed Connect clears it.
        /// </summary>
        internal ManagedCamera camera;

        /// <summary>
        /// Guards capturedImages, which CaptureImages fills and GetImages and ClearImageTable
        /// empty.
        /// </summary>
        private readonly object lockObject = new object();
        private bool videoRunning;
        private bool scanMode;
        private List<ManagedImage> capturedImages = new List<ManagedImage>();
        private uint whiteBalance;

        /// <summary>
        /// The serial is set only when the ID splits into exactly two tokens; otherwise it stays
        /// null and Connect returns false.
        /// </summary>
        internal CameraPTGrey(string id)
            : base(id)
        {
            // Assume structure: PTGrey::%serial%
            string[] toks = PluginUtils.tokenizeID(id);
            if (toks.Length == 2)
                _serial = toks[1];
        }

        internal override string model
        {
            get { return IsConnected() ? camera.GetCameraInfo().modelName : String.Empty; }
        }

        internal override bool IsConnected()
        {
            return camera != null && camera.IsConnected();
        }

        internal override bool Connect()
        {
            // A serial that is blank or not an unsigned integer fails before the bus is touched,
            // for example "abc" or "-5".
            uint numSerial;
            if (string.IsNullOrWhiteSpace(serial) || !uint.TryParse(serial, out numSerial))
                return false;
            if (IsConnected())
                return true;

            try
            {
                // Each camera on the bus has to be connected before its serial can be read, so
                // every non-matching one is disconnected again before the next index is tried.
                for (uint i = 0; i < busManager.GetNumOfCameras(); i++)
                {
                    ManagedCamera cam = new ManagedCamera();
                    cam.Connect(busManager.GetCameraFromIndex(i));
                    if (cam.GetCameraInfo().serialNumber == numSerial)
                    {
                        camera = cam;
                        break;
                    }
                    cam.Disconnect();
                }
                // Reached when no index matched, including an empty bus.
                if (camera == null)
                    return false;
                // New connections always start in monochrome Format7 mode, the same mode
                // LeaveScanMode goes back to.
                PTGreyHelper.SetMonochroneF7Mode(camera);
                return true;
            }
            catch (FC2Exception e)
            {
                ApplicationTracker.Log(e.StackTrace);
                Report.Error(Common.Resources.Errors.Camera_ConnectionError);
                // An exception in the middle of the bus loop may come after camera was set, so it
                // is cleared here to keep IsConnected false.
                camera = null;
                return false;
            }
        }

        internal override bool Disconnect()
        {
            if (!IsConnected())
                return true;
            try
            {
                // Video and scan mode must stop capture before the camera is disconnected.
                StopVideo();
                if (scanMode)
                    LeaveScanMode();
                camera.Disconnect();
            }
            catch (FC2Exception e)
            {
                Report.Error(e.Message);
            }
            // Cleared even when the SDK threw, so the object always ends up disconnected and the
            // method returns true.
            camera = null;
            return true;
        }

        internal override bool IsColor()
        {
            return IsConnected() && camera.GetCameraInfo().isColorCamera;
        }

        internal override bool UpdateWhiteBalance(ref uint whiteBalance)
        {
            this.whiteBalance = whiteBalance;
            return true;
        }

        internal override bool AreSettingsEqual(Camera _camera)
        {
            CameraPTGrey cam = _camera as CameraPTGrey;
            if (cam == null)
                return false;
            // Exposure times count as equal within 0.001, so 10.0004 and 10.0 match, but 10.002
            // and 10.0 do not.
            return resolution == cam.resolution && Math.Abs(exposureTime - cam.exposureTime) < 0.001f;
        }

        internal override bool CopySettingsTo(Camera _camera)
        {
            CameraPTGrey cam = _camera as CameraPTGrey;
            if (cam == null || !IsConnected() || !cam.IsConnected())
                return false;
            cam.exposureTime = exposureTime;
            return true;
        }

        /// <summary>Keeps the current settings in the camera's memory channel 1.</summary>
        internal bool SaveSettings()
        {
            if (!IsConnected())
                return false;
            try
            {
                camera.SaveToMemoryChannel(1);
            }
            catch (FC2Exception e)
            {
                return Report.Error(e.Message);
            }
            return true;
        }

        internal override float minExposureTime { get { return PTGreyHelper.GetMinExposureTime(camera); } }
        internal override float maxExposureTime { get { return PTGreyHelper.GetMaxExposureTime(camera); } }

        internal override float exposureTime
        {
            get
            {
                double min, max, current;
                // Reports 0 when the camera is disconnected or the helper cannot read the exposure
                // range.
                if (!IsConnected() || !PTGreyHelper.GetExposureInfo(camera, out min, out max, out current))
                    return 0.0f;
                return (float)current;
            }
            set
            {
                if (IsConnected())
                    PTGreyHelper.SetExposure(camera, value);
            }
        }

        internal override bool GetExposureInfo(ref double min, ref double current, ref double max)
        {
            return IsConnected() && PTGreyHelper.GetExposureInfo(camera, out min, out max, out current);
        }

        internal override Size resolution
        {
            get
            {
                if (!IsConnected())
                    return Size.Empty;
                Format7ImageSettings settings = new Format7ImageSettings();
                uint packetSize = 0;
                float percentage = 0;
                // Reads the active Format7 region; the packet size and percentage it also returns
                // are not used.
                camera.GetFormat7Configuration(settings, ref packetSize, ref percentage);
                return new Size((int)settings.width, (int)settings.height);
            }
        }

        private void SetTrigger(bool on)
        {
            // Starts from the camera's current trigger settings and changes only on/off, mode and
            // source.
            TriggerMode trigger = camera.GetTriggerMode();
            trigger.onOff = on;
            trigger.mode = 0;
            trigger.source = 7; // software
            camera.SetTriggerMode(trigger);
        }

        internal override bool EnterScanMode(int numImages)
        {
            if (!IsConnected())
                return false;
            try
            {
                // Video must stop first because scanning starts its own capture on the same
                // camera.
                StopVideo();
                // Drops any frames left over from an earlier scan, so GetImages returns only this
                // scan's frames.
                ClearImageTable();
                // Colour Format7 is used only when texture capture is enabled and the camera
                // reports colour; otherwise frames are monochrome.
                if (Settings.Default._Scanning_IsCapturingTexture && IsColor())
                    PTGreyHelper.SetColorF7Mode(camera);
                else
                    PTGreyHelper.SetMonochroneF7Mode(camera);
                SetTrigger(true);
                camera.StartCapture();
                scanMode = true;
            }
            catch (FC2Exception e)
            {
                using (new Report.Quiet())
                    return Report.Error(string.Format(Common.Resources.Errors.Cameras_PTGrey_CaptureModeError, alias, e.Message));
            }
            return true;
        }

        /// <summary>Fires the software trigger and keeps the frame it exposes.</summary>
        internal override bool CaptureImages()
        {
            if (!scanMode)
                return false;
            try
            {
                // One trigger gives one frame; RetrieveBuffer then receives the frame that trigger
                // exposed.
                camera.FireSoftwareTrigger();
                ManagedImage image = new ManagedImage();
                camera.RetrieveBuffer(image);
                lock (lockObject)
                    capturedImages.Add(image);
            }
            catch (FC2Exception e)
            {
                using (new Report.Quiet())
                    return Report.Error(string.Format(Common.Resources.Errors.Cameras_PTGrey_CaptureTimeout, alias) + " " + e.Message);
            }
            return true;
        }

        internal override bool CaptureImages(bool color = false)
        {
            return CaptureImages();
        }

        internal override bool LeaveScanMode()
        {
            if (!scanMode)
                return true;
            // Cleared before the SDK calls, so scan mode counts as left even if stopping or
            // reconfiguring throws.
            scanMode = false;
            try
            {
                camera.StopCapture();
                SetTrigger(false);
                PTGreyHelper.SetMonochroneF7Mode(camera);
            }
            catch (FC2Exception e)
            {
                return Report.Error(e.Message);
            }
            return true;
        }

        internal override List<Image> GetImages()
        {
            List<Image> images = new List<Image>();
            // Conversion runs under the lock so that CaptureImages cannot add frames while the
            // list is read.
            lock (lockObject)
            {
                foreach (ManagedImage image in capturedImages)
                    images.Add(ImageProcessing.CloneBitmap(Convert(image)));
            }
            // Disposes the ManagedImages and empties the list, so a second call without new
            // captures returns an empty list.
            ClearImageTable();
            return images;
        }

        /// <summary>Mono formats stay 8 bit grey; any other is converted to BGR colour.</summary>
        private static Bitmap Convert(ManagedImage image)
        {
            ManagedImage converted = new ManagedImage();
            PixelFormat format = image.pixelFormat;
            // Mono8, Mono12 and Mono16 all become 8-bit grey, so a Mono12 frame loses its low
            // bits; any other format, such as a Bayer pattern, becomes BGR.
            bool mono = format == PixelFormat.PixelFormatMono8 || format == PixelFormat.PixelFormatMono12 || format == PixelFormat.PixelFormatMono16;
            image.Convert(mono ? PixelFormat.PixelFormatMono8 : PixelFormat.PixelFormatBgr, converted);
            return converted.bitmap;
        }

        private void ClearImageTable()
        {
            lock (lockObject)
            {
                foreach (ManagedImage image in capturedImages)
                    image.Dispose();
                capturedImages.Clear();
            }
        }

        internal override bool IsVideoRunning()
        {
            return videoRunning;
        }

        internal override bool StartVideo()
        {
            if (!IsConnected())
                return false;
            if (videoRunning)
                return true;
            try
            {
                // Video runs with the trigger off, so frames arrive without CaptureImages firing
                // them.
                SetTrigger(false);
                camera.StartCapture();
                videoRunning = true;
            }
            catch (FC2Exception e)
            {
                using (new Report.Quiet())
                    return Report.Error(string.Format(Common.Resources.Errors.Cameras_Video_StartFail, alias, e.Message));
            }
            return true;
        }

        internal override bool StopVideo()
        {
            if (!videoRunning)
                return true;
            // Cleared before StopCapture, so a failing stop still leaves videoRunning false.
            videoRunning = false;
            try
            {
                camera.StopCapture();
            }
            catch (FC2Exception e)
            {
                using (new Report.Quiet())
                    return Report.Error(string.Format(Common.Resources.Errors.Cameras_Video_StopFail, alias, e.Message));
            }
            return true;
        }

        internal override bool CaptureVideoImage(ref Bitmap bmp)
        {
            if (!videoRunning)
                return false;
            try
            {
                // The ManagedImage is disposed after each frame; bmp gets the cloned bitmap and is
                // left unchanged if the SDK throws.
                using (ManagedImage image = new ManagedImage())
                {
                    camera.RetrieveBuffer(image);
                    bmp = ImageProcessing.CloneBitmap(Convert(image));
                }
            }
            catch (FC2Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return true;
        }

        internal override bool SupportsDataFlash()
        {
            return IsConnected() && PTGreyHelper.IsDataFlashSupported(camera);
        }

        internal override bool DataFlashWrite(IO.MemoryStream ms)
        {
            return IsConnected() && PTGreyHelper.DataFlashWrite(camera, ms);
        }

        internal override bool DataFlashRead(IO.MemoryStream ms)
        {
            return IsConnected() && PTGreyHelper.DataFlashRead(camera, ms);
        }
    }
}
