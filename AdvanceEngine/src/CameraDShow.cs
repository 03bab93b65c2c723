/*
 * Wraps one DirectShow video device, found by its device path, behind the engine's Camera
 * interface. Connect hands device enumeration to EngineHandler.InvokeIfRequired and blocks on an
 * event until that delegate has run, so the CameraControl field is set before the result is read.
 * Scan mode keeps a list of snapshot bitmaps: CaptureImages fills it, GetImages hands the bitmaps
 * out, and ClearImageTable disposes them, with lockObject guarding the list. Video mode is only a
 * Running/Stopped flag, and CaptureVideoImage takes one fresh snapshot per call. Exposure,
 * resolution and frame rate are read and written through DShowHelper, so Connect must succeed
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Common;
using Common.Resources;

using DirectShowLib;
using Camera_NET;
using System.Threading;


namespace AdvanceEngine
{
    internal class CameraDShow : Camera
    {
        internal const String _makeName = "DShow";
        /// <summary>
        /// Null whenever no device is open; IsConnected, and most members below, treat null as
        /// disconnected.
        /// </summary>
        internal CameraControl camera;

        /// <summary>
        /// Holds the second token of the camera id and also serves as the serial; it stays null
        /// when the id does not split into exactly two tokens.
        /// </summary>
        String _devicePath;
        internal bool isColor = false;

        LiveVideoState liveState = LiveVideoState.Stopped;
        enum LiveVideoState { Stopped, Running };

        /// <summary>
        /// Guards capturedImages, videoImage and the transitions of liveState between the video and
        /// scan calls.
        /// </summary>
        readonly object lockObject = new object ();
        Bitmap videoImage = null;
        /// <summary>
        /// Non-null only between EnterScanMode and ClearImageTable; while it is null, CaptureImages
        /// disposes each snapshot instead of keeping it.
        /// </summary>
        List<Bitmap> capturedImages = null;

    
        #region [constructor, destructor, and properties...]

        internal CameraDShow(String id)
            : base(id)
        {
            // Ids built by DShowHelper.GetCameraList have the form "DShow::" followed by the
            // device path, so tokens[1] is the path used to find the device again in Connect.
            String[] tokens = Common.PluginUtils.tokenizeID(id);
            if (tokens.Length == 2) {
                _devicePath = tokens[1];
            }
        }

        ~CameraDShow()
        {
            // Exceptions are swallowed because an exception escaping a finalizer would end the
            // process.
            try
            {
                Disconnect();
            }
            catch
            {
            }
        }


        internal override string makeName { get { return _makeName; } }
        internal override string serial { get { return _devicePath; } }
        internal override string model 
        {
            get
            {
                if (camera == null)
                    return String.Empty;
                return camera.ProductName;
            }
        }
        #endregion

        #region [Connect/Disconnect...]

        internal override bool IsConnected()
        {
            // Only checks that a CameraControl object exists; the device itself is not queried.
            if (camera == null)
                return false;

            return true;
        }

        internal override bool Connect()
        {
            if (String.IsNullOrWhiteSpace(cameraID))
                return false;

            if (String.IsNullOrWhiteSpace(serial))
                return false;

            if (IsConnected())
                return true;

            // Created signaled and then reset, so Wait below blocks until the enumeration delegate
            // calls Set.
            ManualResetEventSlim connectEvent = new ManualResetEventSlim(true);
            connectEvent.Reset();

            EngineHandler.InvokeIfRequired(() =>
            {
                CameraChoice cameraChoice = new CameraChoice();
                cameraChoice.UpdateDeviceList();

                List<DirectShowLib.DsDevice> devices = cameraChoice.Devices;
                // Only the first device whose path matches is opened: non-matching devices hit
                // continue, and break runs after the first match whether or not SetCamera
                // succeeded.
                for (int i = 0; i < devices.Count; i++)
                {
                    try
                    {
                        DirectShowLib.DsDevice d = devices[i];
                        if (!d.DevicePath.Equals(_devicePath))
                            continue;

                        camera = new CameraControl();
                        camera.SetCamera(d.Mon, null);
                    }
                    catch (Exception)
                    {
                        // A failed SetCamera closes the partly opened control and leaves camera
                        // null, so Connect returns false.
                        if (camera != null)
                            camera.CloseCamera();
                        camera = null;
                    }
                    break;
                }

                // Must run on every path through the delegate, including when no device matches,
                // or connectEvent.Wait would block forever.
                connectEvent.Set();
            });


            connectEvent.Wait();
            return camera != null;

        }


        internal override bool Disconnect()
        {
            if (camera != null)
            {
                camera.CloseCamera();
                camera = null;
            }
            return true;
        }
        #endregion

        #region [Settings Functions...]

        internal override bool AreSettingsEqual(Camera _camera)
        {
            // Settings count as equal only for another DShow camera with the same product name and
            // the same current resolution.
            CameraDShow otherCamera = _camera as CameraDShow;
            if (otherCamera == null)
                return false;

            if (!model.Equals(otherCamera.model))
                return false;

            if (!resolution.Equals(otherCamera.resolution))
                return false;


            return true;
        }

        internal override bool CopySettingsTo(Camera _camera)
        {
            CameraDShow otherCamera = _camera as CameraDShow;
            if (otherCamera == null)
                return false;

            // The running states are captured first so that the finally block restarts exactly the
            // cameras that were playing, even when stopping one of them throws.
            bool thisCamIsPlaying = IsVideoRunning();
            bool otherCamIsPlaying = otherCamera.IsVideoRunning();

            try
            {
                if (thisCamIsPlaying)
                    StopVideo();

                if (otherCamIsPlaying)
                    otherCamera.StopVideo();

            }
            catch (Exception e)
            {
                Common.ApplicationTracker.Log(e.StackTrace);
                return false;
            }
            finally
            {
                if (thisCamIsPlaying)
                    StartVideo();

                if (otherCamIsPlaying)
                    otherCamera.StartVideo();
            }

            return true;
        }



        internal override bool IsColor()
        {
            if (camera == null)
                return false;

            // Reports false while disconnected; otherwise returns the isColor field, which starts
            // as false.
            return isColor;
        }

        #endregion

        #region [Image Capture Functions...]

        internal override bool EnterScanMode(int numImages)
        {
            if (camera == null || numImages <= 0)
                return false;

            // Scan capture is refused while live video runs, and the value of Report.Error is
            // returned.
            if (IsVideoRunning())
                return Report.Error(
                    string.Format(Errors.CameraScanVideoFail, this.alias),
                    new object[0]);

            // A table left from an earlier scan is disposed before the new empty list replaces it;
            // numImages is only checked to be positive.
            if (capturedImages != null)
                ClearImageTable();

            capturedImages = new List<Bitmap>();

            Properties.Settings settings = Properties.Settings.Default;

            return true;                        
        }

        /// <summary>
        /// Busy-waits on a stopwatch, keeping the calling thread occupied for the whole interval;
        /// zero or negative values return at once.
        /// </summary>
        internal void wait(int waitTimeMilliSeconds)
        {
            if (waitTimeMilliSeconds <= 0)
                return;

            System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            do
            { 
            }while (stopWatch.ElapsedMilliseconds < waitTimeMilliSeconds);
        }

        internal override bool PreCaptureScanImage()
        {
            if (camera == null)
                return false;

            return true;
        }

        internal override bool CaptureImages()
        {
            if (camera == null)
                return false;

            try
            {
                Bitmap image = camera.SnapshotSourceImage();
                // The snapshot is kept only in scan mode; otherwise it is disposed here, because
                // nothing else holds a reference to it.
                if (capturedImages != null)
                    capturedImages.Add(image);
                else
                    image.Dispose(); 
            }
            catch (Exception e)
            {
                using (new Report.Quiet())
                    return Report.Error(String.Format(Errors.Cameras_PTGrey_TriggerFail, this.alias, e.Message));
            }

            return true;
        }


        /// <summary>
        /// The color flag is ignored; both overloads take the same snapshot.
        /// </summary>
        internal override bool CaptureImages(bool color = false)
        {
            return CaptureImages();
        }

        internal override bool PostCaptureScanImage()
        {
            return true;
        }

        internal override bool LeaveScanMode()
        {
            // Runs before the null check so that stored bitmaps are disposed even after a
            // disconnect.
            ClearImageTable();
    
            if (camera == null)
                return false;

            return true;
        }

        internal override List<System.Drawing.Image> GetImages()
        {
            // The returned list is new, but its Bitmap objects are the stored ones;
            // ClearImageTable and LeaveScanMode dispose them, so callers must finish with them
            // before either runs. Outside scan mode the list is empty.
            List<System.Drawing.Image> images = new List<System.Drawing.Image>();

            lock (lockObject)
            {
                if (capturedImages != null)
                {
                    try
                    {
                        foreach (Bitmap b in capturedImages)
                            images.Add(b);
                    }
                    catch (Exception e)
                    {
                        ApplicationTracker.Log(e.StackTrace);
                        throw e;
                    }                    
                }
            }

            return images;
        }

        #endregion

        #region [Video Capture Functions...]

        internal override bool IsVideoRunning()
        {
            return (liveState != LiveVideoState.Stopped);
        }


        internal override bool StartVideo()
        {
            if (!IsConnected())
                return false;

            // Calling it again while running changes nothing and still reports success.
            if (IsVideoRunning())
                return true;
            
            lock (lockObject)
            {                    
                try
                {
                    // Disposes any frame left over from an earlier session before the state flips
                    // to Running.
                    if (videoImage != null)
                    {
                        videoImage.Dispose();
                        videoImage = null;
                    }
                }
                catch (Exception ex)
                {
                    liveState = LiveVideoState.Stopped;
                    using (new Report.Quiet())
                        return Report.Error(
                             String.Format(Errors.Cameras_Video_StartFail, this.alias, ex.Message));
                }

                liveState = LiveVideoState.Running;
            }
            return true;
        }

        internal override bool StopVideo()
        {
            lock (lockObject)
            {
                // Stopping an already stopped camera is a successful no-op; the state is flipped
                // inside the lock so concurrent callers see the stop only once.
                if (liveState != LiveVideoState.Running)
                    return true;

                liveState = LiveVideoState.Stopped;

            } // lock lockObject...

            if (!IsConnected())
                return true;

            if (camera != null)
            {
                try
                {
                    // The leftover frame is disposed outside the lock, after the state has already
                    // been set to Stopped.
                    if (videoImage != null)
                    {
                        videoImage.Dispose();
                        videoImage = null;
                    }
                }
                catch (Exception ex)
                {
                    using (new Report.Quiet())
                        return Report.Error(String.Format(Errors.Cameras_Video_StopFail, this.alias, ex.Message));
                }
            }

            return true;
        }

        internal override bool CaptureVideoImage(ref Bitmap bmp)
        {
            // Frames are returned only while video runs; scan captures go through CaptureImages
            // instead.
            if (liveState != LiveVideoState.Running)
                return false;

            try
            {
                lock (lockObject)
                {
                    // The caller receives and owns a newly taken snapshot; if the snapshot throws,
                    // the message goes to the console and bmp keeps its previous value.
                    bmp = camera.SnapshotSourceImage();
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
            return true;
        }

        #endregion [Video Capture Functions]

        #region Exposure Time [...]

        internal override float minExposureTime
        {
            get
            {
                int min = 0, max = 0, current = 0;
                DShowHelper.GetExposure(camera, out min, out max, out current);
                return 0;
            }
        }

        internal override float maxExposureTime
        {
            get
            {
                int min = 0, max = 0, current = 0;
                DShowHelper.GetExposure(camera, out min, out max, out current);
                return 0;
            }
        }

        internal override float exposureTime
        {
            get
            {
                if (!IsConnected())
                    return 0;

                int min = 0, max = 0, current = 0;
                DShowHelper.GetExposure(camera, out min, out max, out current);
                return 0;
            }
            set
            {
                // The float is truncated to an int, so 12.7 is sent as 12, and the helper sets the
                // device to manual exposure mode.
                DShowHelper.SetExposure(camera, (int)(value));
            }
        }


        internal override bool GetExposureInfo(ref double min, ref double current, ref double max)
        {
            int minInt = 0, maxInt = 0, currentInt = 0;
            // On failure the helper leaves min and max at 0 and current at int.MinValue, so the
            // doubles come out as 0, 0 and -2147483648.
            bool success = DShowHelper.GetExposure(camera, out minInt, out maxInt, out currentInt);
            min = minInt;
            max = maxInt;
            current = currentInt;

            return success;
        }

        internal override Size resolution
        {
            get
            {
                // A disconnected camera reports Size.Empty; if the helper fails, w and h stay 0
                // and the result is 0×0.
                if (camera == null || !IsConnected())
                    return Size.Empty;

                int w = 0, h = 0;
                DShowHelper.GetResolution(camera, out w, out h);
                return new Size(w, h);
            }
        }

        #endregion


        #region [Image Table Cleanup Functions...]

        void ClearImageTable()
        {
            lock (lockObject)
            {
                if (capturedImages == null)
                    return;

                // Each stored bitmap is disposed before the list is dropped; setting the list to
                // null also makes later CaptureImages calls dispose their snapshots instead of
                // storing them.
                foreach (Bitmap b in capturedImages)
                {
                    if (b != null)
                        b.Dispose();

                }

                capturedImages.Clear();
                capturedImages = null;
            }
        }

        internal override bool SupportsDataFlash()
        {
            return false;
        }

        internal override bool DataFlashWrite(System.IO.MemoryStream ms)
        {
            return false;
        }

        internal override bool DataFlashRead(System.IO.MemoryStream ms)
        {
            return false;
        }

        #endregion [Functions...]

        #region [Work Functions...]


        /// <summary>
        /// Runs a full scan cycle as a trial: for numCaptures 3 it calls EnterScanMode(4), takes
        /// three snapshots, and the finally block disposes all of them. With 0 it enters scan mode,
        /// captures nothing and returns true; with a negative count EnterScanMode receives a value
        /// of 0 or less and the method returns false.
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
                // Always runs, so captured bitmaps are released even after an early return or an
                // exception; LeaveScanMode then finds the table already null.
                ClearImageTable();
                LeaveScanMode();

            }
            return true;

        } //- function...

        #endregion [Work Functions...]

        #region [Camera Specific functions...]

        internal void OpenSettingTab()
        {
            if (camera == null)
                return ;

            // The device's property page is shown through the engine's invoke helper, using the
            // control's moniker and handle.
            Common.EngineHandler.InvokeIfRequired(() =>
            {
                Camera_NET.Camera.DisplayPropertyPage_Device(camera.Moniker, camera.Handle);
            });
        }


        internal float GetFrameRate()
        {
            if (camera == null)
                return 0;

            float fr = 0;
            // The result stays 0 when the helper fails, the same as for a disconnected camera.
            DShowHelper.GetFrameRate(camera, out fr);

            return fr;
        }
        #endregion

    } //- class...
} //- namespace...
