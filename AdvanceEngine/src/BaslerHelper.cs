/*
 * Wraps Basler pylon camera access in static helpers, each reading or writing one group of camera
 * parameters: exposure, region size, gamma, black level, gain, white balance, binning, pixel
 * format and user sets. Every helper takes a camera the caller already holds, so the caller owns
 * its lifetime and opening. GetCameraList builds the CameraInformation entries used to pick a
 * camera, and GetCamera only constructs one. Most helpers catch exceptions, log the stack trace
 * through ApplicationTracker and return false, but the light source and white balance setters let
 * exceptions reach the caller. Several helpers write a selector parameter before touching the
 * value it selects, so those calls depend on their order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Basler.Pylon;
using Common;
using System.Diagnostics;

namespace AdvanceEngine
{
    /// <summary>
    /// Holds no state: every member is static and acts only on the camera passed in.
    /// </summary>
    class BaslerHelper
    {


        /// <summary>
        /// Builds a pylon Camera object for the given identifier without opening it; connecting and
        /// opening are left to the caller.
        /// </summary>
        internal static Basler.Pylon.Camera GetCamera(string cameraID)
        {
            Basler.Pylon.Camera camera = new Basler.Pylon.Camera(cameraID);
            return camera;
        }

        /// <summary>
        /// Enumerates every device pylon can see and turns each into a CameraInformation whose id
        /// is "Basler::" followed by the serial number, so serial 12345 gives "Basler::12345".
        /// Status is BUSY or FREE according to CameraFactory for that id, and description is the
        /// model name. The result is an empty list when no devices are found.
        /// </summary>
        internal static List<CameraInformation> GetCameraList()
        {
            List<CameraInformation> cameraList = new List<CameraInformation>();
            List<ICameraInfo> allCameras = CameraFinder.Enumerate();
            foreach (ICameraInfo device in allCameras)
            {
                // A device whose info keys cannot be read throws here and is dropped by the empty
                // catch, so it is left out of the list instead of failing the whole enumeration.
                try
                {
                    string cameraName = device[CameraInfoKey.FriendlyName];
                    // Devices whose friendly name contains this marker are left out of the list
                    // entirely.
                    if (cameraName.Contains("MelrariaUSB"))
                        continue;
                    string cameraModel = device[CameraInfoKey.ModelName];
                    string cameraSerial = device[CameraInfoKey.SerialNumber];
                    CameraInformation cameraInfo = new CameraInformation();
                    string cameraId = "Basler::" + cameraSerial;
                    cameraInfo.id = cameraId;
                    cameraInfo.status = CameraFactory.IsCameraBusy(cameraId) ? CameraInformation.Status.BUSY : CameraInformation.Status.FREE;
                    cameraInfo.description = device[CameraInfoKey.ModelName];
                    cameraList.Add(cameraInfo);
                }
                catch { }
            }
            return cameraList;
        }

        /// <summary>
        /// Returns the DeviceType string from the camera's info, which the white balance and light
        /// source helpers compare against DeviceType.GigE and DeviceType.Usb; a null camera gives
        /// an empty string, which matches neither.
        /// </summary>
        internal static string GetInterfaceType(Basler.Pylon.Camera camera)
        {
            if (camera == null) return "";
            ICameraInfo info = camera.CameraInfo;
            string deviceType = info[CameraInfoKey.DeviceType];
            return deviceType;
        }

        /// <summary>
        /// Treats a camera as color capable only when BayerRG8 is among its pixel formats; a camera
        /// offering only other Bayer layouts or only RGB formats reports false. There is no
        /// try/catch, so a read failure propagates to the caller.
        /// </summary>
        internal static bool IsColorSupport(Basler.Pylon.Camera camera)
        {
            if (camera == null) return false;
            string[] clrModes = camera.Parameters[PLCamera.PixelFormat].ToArray();
            bool clrBayerImage = clrModes.Contains(PLCamera.PixelFormat.BayerRG8);
            return (clrBayerImage);
        }

        /// <summary>
        /// Reports the exposure range and current value divided by 1000 from the camera's
        /// ExposureTime figures, so a camera maximum of 1000000 comes back as 1000. Outputs are
        /// zeroed first so they are defined when false is returned for a null camera or a failed
        /// read.
        /// </summary>
        internal static bool GetExposureInfo(Basler.Pylon.Camera camera, out double a_Min, out double a_Max, out double a_CurrentValue)
        {
            a_Min = 0;
            a_Max = 0;
            a_CurrentValue = 0;
            if (camera == null)
                return false;
            try
            {
                a_Max = (double)(camera.Parameters[PLCamera.ExposureTime].GetMaximum() / 1000);
                a_Min = (double)(camera.Parameters[PLCamera.ExposureTime].GetMinimum() / 1000);
                a_CurrentValue = (double)(camera.Parameters[PLCamera.ExposureTime].GetValue() / 1000);
                // Utility.Clamp receives a_Max by ref so the upper bound can be limited against
                // the Cameras_General_MaxExposureTime setting. The current value is clamped
                // afterwards against that adjusted maximum, so the two calls must stay in this
                // order.
                Utility.Clamp<double>(a_Min, ref a_Max, Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);
                // Apply new clampings
                Utility.Clamp<double>(a_Min, ref a_CurrentValue, a_Max);
                return true;
            }//try
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Takes the exposure in the same scaled units GetExposureInfo reports and multiplies it by
        /// 1000 before writing, so 20 becomes 20000. No range pinning is done here, and the
        /// TrySetValue result is not checked, so true means only that nothing threw. A null camera
        /// throws inside the try and yields false.
        /// </summary>
        internal static bool SetExposure(Basler.Pylon.Camera camera, double a_Value)
        {
            try 
            {
                // Auto exposure is switched off first so the manual time written below is not
                // taken over by the camera's auto function.
                if (camera.Parameters[PLCamera.ExposureAuto].GetValue() != PLCamera.ExposureAuto.Off)
                {
                    camera.Parameters[PLCamera.ExposureAuto].TrySetValue(PLCamera.ExposureAuto.Off);
                }
                camera.Parameters[PLCamera.ExposureTime].TrySetValue(a_Value * 1000);
                return true;
            }//try
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes the region offsets X then Y. The TrySetValue results are ignored, so true means
        /// no exception was thrown, not that the camera accepted the offsets.
        /// </summary>
        internal static bool SetOffsetXY(Basler.Pylon.Camera camera, int offsetX, int offsetY)
        {
            try
            {
                camera.Parameters[PLCamera.OffsetX].TrySetValue(offsetX);
                camera.Parameters[PLCamera.OffsetY].TrySetValue(offsetY);
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.Message);
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the width range and current value as ints; all three outputs are zero when false
        /// is returned.
        /// </summary>
        internal static bool GetWidth(Basler.Pylon.Camera camera, out int min, out int current, out int max)
        {
            current = 0;
            min = 0;
            max = 0;
            try
            {
                min = (int)camera.Parameters[PLCamera.Width].GetMinimum();
                current = (int)camera.Parameters[PLCamera.Width].GetValue();
                max = (int)camera.Parameters[PLCamera.Width].GetMaximum();
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pins the requested width into the camera's current range before writing: with min 64 and
        /// max 2048, a request of 5000 writes 2048 and a request of 10 writes 64. CenterX is then
        /// enabled so the camera centres the narrowed region horizontally.
        /// </summary>
        internal static bool SetWidth(Basler.Pylon.Camera camera, int value)
        {
            try
            {
                int min = (int)camera.Parameters[PLCamera.Width].GetMinimum();
                int max = (int)camera.Parameters[PLCamera.Width].GetMaximum();
                if (value <= min)
                    value = min;
                else if (value >= max)
                    value = max;
                camera.Parameters[PLCamera.Width].TrySetValue(value);
                camera.Parameters[PLCamera.CenterX].TrySetValue(true);
                return true;
            }
            catch (Exception e)
            {
                ApplicationTracker.Log(e.Message);
                ApplicationTracker.Log(e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Height counterpart of GetWidth, with the same zeroed outputs on failure.
        /// </summary>
        internal static bool GetHeight(Basler.Pylon.Camera camera, out int min, out int current, out int max)
        {
            current = 0;
            min = 0;
            max = 0;
            try
            {
                min = (int)camera.Parameters[PLCamera.Height].GetMinimum();
                current = (int)camera.Parameters[PLCamera.Height].GetValue();
                max = (int)camera.Parameters[PLCamera.Height].GetMaximum();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Same pinning as SetWidth but for height, followed by CenterY so the camera centres the
        /// region vertically.
        /// </summary>
        internal static bool SetHeight(Basler.Pylon.Camera camera, int value)
        {
            try
            {
                int min = (int)camera.Parameters[PLCamera.Height].GetMinimum();
                int max = (int)camera.Parameters[PLCamera.Height].GetMaximum();
                if (value <= min)
                    value = min;
                else if (value >= max)
                    value = max;
                camera.Parameters[PLCamera.Height].TrySetValue(value);
                camera.Parameters[PLCamera.CenterY].TrySetValue(true);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Reads the gamma range and current value; all three outputs are zero when false is
        /// returned.
        /// </summary>
        internal static bool GetGamma(Basler.Pylon.Camera camera, out double min, out double current, out double max)
        {
            min = current = max = 0;
            try
            {
                min = (double)camera.Parameters[PLCamera.Gamma].GetMinimum();
                current = (double)camera.Parameters[PLCamera.Gamma].GetValue();
                max = (double)camera.Parameters[PLCamera.Gamma].GetMaximum();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Pins the requested gamma into the range read from the camera before writing. The lower
        /// bound is tested first, so a request below the minimum is written as the minimum.
        /// </summary>
        internal static bool SetGamma(Basler.Pylon.Camera camera, double value)
        {
            try
            {
                double min = (int)camera.Parameters[PLCamera.Gamma].GetMinimum();
                double max = (int)camera.Parameters[PLCamera.Gamma].GetMaximum();
                if (value <= min)
                    value = min;
                else if (value >= max)
                    value = max;
                camera.Parameters[PLCamera.Gamma].TrySetValue(value);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Brightness is read from the BlackLevel parameter, so min, current and max are black
        /// level values; all three are zero on failure.
        /// </summary>
        internal static bool GetBrightness(Basler.Pylon.Camera camera, out double min, out double current, out double max)
        {
            min = current = max = 0;
            try
            {
                min = (double)camera.Parameters[PLCamera.BlackLevel].GetMinimum();
                current = (double)camera.Parameters[PLCamera.BlackLevel].GetValue();
                max = (double)camera.Parameters[PLCamera.BlackLevel].GetMaximum();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes brightness as BlackLevel after pinning it into the camera's range, with the lower
        /// bound checked first.
        /// </summary>
        internal static bool SetBrightness(Basler.Pylon.Camera camera, double value)
        {
            try
            {
                double min = (int)camera.Parameters[PLCamera.BlackLevel].GetMinimum();
                double max = (int)camera.Parameters[PLCamera.BlackLevel].GetMaximum();
                if (value <= min)
                    value = min;
                else if (value >= max)
                    value = max;
                camera.Parameters[PLCamera.BlackLevel].TrySetValue(value);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Turns GainAuto off when it is writable so the fixed gain written below is kept. It then
        /// pins the value into the Gain range: with min 0 and max 24, a request of 30 writes 24.
        /// GainAuto uses SetValue, so a failed write throws and lands in the catch.
        /// </summary>
        internal static bool SetGain(Basler.Pylon.Camera camera, double value)
        {
            try
            {
                if (camera.Parameters[PLCamera.GainAuto].IsWritable)
                {
                    camera.Parameters[PLCamera.GainAuto].SetValue(PLCamera.GainAuto.Off);
                }
                double min = (double)camera.Parameters[PLCamera.Gain].GetMinimum();
                double max = (double)camera.Parameters[PLCamera.Gain].GetMaximum();
                if (value <= min)
                    value = min;
                else if (value >= max)
                    value = max;
                camera.Parameters[PLCamera.Gain].TrySetValue(value);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Passes the mode string, such as a PLCamera.GainAuto value, straight to GainAuto. Returns
        /// false for a null camera or when GainAuto is not writable.
        /// </summary>
        internal static bool SetGainAuto(Basler.Pylon.Camera camera, string enable)
        {
            if (camera == null)
                return false;
            try
            {
                if (!camera.Parameters[PLCamera.GainAuto].IsWritable)
                {
                   return false;
                }
                camera.Parameters[PLCamera.GainAuto].TrySetValue(enable);
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the light source through LightSourceSelector for GigE cameras and through
        /// LightSourcePreset for USB cameras. Other interface types write nothing but still return
        /// true, and nothing here catches exceptions, so SetValue failures reach the caller.
        /// </summary>
        internal static bool SetLightSource(Basler.Pylon.Camera camera, string lightSource)
        {
            if (!camera.Parameters[PLCamera.LightSourcePreset].IsWritable)
            {
                return false;
            }
            string interfaceType = GetInterfaceType(camera);
            if (interfaceType.Equals(DeviceType.GigE))
            {
                camera.Parameters[PLCamera.LightSourceSelector].SetValue(lightSource);
            }
            else if (interfaceType.Equals(DeviceType.Usb))
            {
                camera.Parameters[PLCamera.LightSourcePreset].SetValue(lightSource);
            }
            return true;
        }

        /// <summary>
        /// BalanceRatioSelector chooses which colour channel the ratio parameter applies to, so
        /// each selector write must come directly before its ratio write. GigE cameras take the
        /// value in BalanceRatioAbs and USB cameras in BalanceRatio. Other interface types change
        /// nothing yet return true, and exceptions are not caught here.
        /// </summary>
        internal static bool SetWhiteBalance(Basler.Pylon.Camera camera, double red, double green, double blue)
        {
            if (!camera.Parameters[PLCamera.BalanceRatio].IsWritable)
            {
                return false;
            }
            string interfaceType = GetInterfaceType(camera);
            if (interfaceType.Equals(DeviceType.GigE))
            {
                camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Blue);
                camera.Parameters[PLCamera.BalanceRatioAbs].TrySetValue(blue);
                camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Green);
                camera.Parameters[PLCamera.BalanceRatioAbs].TrySetValue(green);
                camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Red);
                camera.Parameters[PLCamera.BalanceRatioAbs].TrySetValue(red);
            }
            else if (interfaceType.Equals(DeviceType.Usb))
            {
                camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Blue);
                camera.Parameters[PLCamera.BalanceRatio].TrySetValue(blue);
                camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Green);
                camera.Parameters[PLCamera.BalanceRatio].TrySetValue(green);
                camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Red);
                camera.Parameters[PLCamera.BalanceRatio].TrySetValue(red);
            }
            return true;
        }

        /// <summary>
        /// Reads the red, green and blue ratios in the same selector-then-value order as
        /// SetWhiteBalance, which leaves the selector on Blue afterwards. Outputs stay zero when
        /// the selector is not writable or the interface type is neither GigE nor USB (the latter
        /// still returns true). On an exception, channels read before the failure keep their
        /// values, and the message also goes to Report.Error.
        /// </summary>
        internal static bool GetWhiteBalance(Basler.Pylon.Camera camera, out double red, out double green, out double blue)
        {
            red = blue = green = 0;
            if (!camera.Parameters[PLCamera.BalanceRatioSelector].IsWritable)
            {
                return false;
            }
            string interfaceType = GetInterfaceType(camera);
            try
            {
                if (interfaceType.Equals(DeviceType.GigE))
                {
                    camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Red);
                    red = camera.Parameters[PLCamera.BalanceRatioAbs].GetValue();
                    camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Green);
                    green = camera.Parameters[PLCamera.BalanceRatioAbs].GetValue();
                    camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Blue);
                    blue = camera.Parameters[PLCamera.BalanceRatioAbs].GetValue();
                }
                else if (interfaceType.Equals(DeviceType.Usb))
                {
                    camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Red);
                    red = camera.Parameters[PLCamera.BalanceRatio].GetValue();
                    camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Green);
                    green = camera.Parameters[PLCamera.BalanceRatio].GetValue();
                    camera.Parameters[PLCamera.BalanceRatioSelector].SetValue(PLCamera.BalanceRatioSelector.Blue);
                    blue = camera.Parameters[PLCamera.BalanceRatio].GetValue();
                }
            }
            catch (Exception e)
            {
                Report.Error(e.Message);
                ApplicationTracker.Log(e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Selects auto function ROI1 before enabling its use for white balance, so the enable
        /// lands on ROI1; only then is the BalanceWhiteAuto mode written. Returns false for a null
        /// camera or when BalanceWhiteAuto is not writable, and failures in the three writes
        /// propagate.
        /// </summary>
        internal static bool SetAutoWhiteBalance(Basler.Pylon.Camera camera, string value)
        {
            if (camera == null)
                return false;

            if (!camera.Parameters[PLCamera.BalanceWhiteAuto].IsWritable)
            {
                return false;
            }
            camera.Parameters[PLCamera.AutoFunctionROISelector].SetValue(PLCamera.AutoFunctionROISelector.ROI1);
            camera.Parameters[PLCamera.AutoFunctionROIUseWhiteBalance].SetValue(true);
            camera.Parameters[PLCamera.BalanceWhiteAuto].SetValue(value);
            return true;
        }

        /// <summary>
        /// Starts a one-shot auto white balance, then polls BalanceWhiteAuto in a tight loop until
        /// it reads Off or 15000 ms have passed. The method returns the same way in both cases, so
        /// callers cannot tell a finished balance from a timeout, and the calling thread stays busy
        /// for the whole wait.
        /// </summary>
        internal static void AutoCalculateWhiteBalance(Basler.Pylon.Camera camera)
        {
            if (camera == null)
                return;

            if (!camera.Parameters[PLCamera.BalanceWhiteAuto].IsWritable)
            {
                return;
            }
            SetAutoWhiteBalance(camera, PLCamera.BalanceWhiteAuto.Once);
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
            } while (!camera.Parameters[PLCamera.BalanceWhiteAuto].GetValue().Equals(PLCamera.BalanceWhiteAuto.Off) && sw.ElapsedMilliseconds < 15000);
            sw.Stop();
        }

        /// <summary>
        /// Writes the AcquisitionMode string unchanged; true means no exception was thrown, not
        /// that the value was accepted.
        /// </summary>
        internal static bool SetAcquisitionMode(Basler.Pylon.Camera camera, string mode)
        {
            try
            {
                camera.Parameters[PLCamera.AcquisitionMode].TrySetValue(mode);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Pins the frame count into the camera's AcquisitionFrameCount range, so with min 1 a
        /// request of 0 writes 1.
        /// </summary>
        internal static bool SetAcquisitionFrameCount(Basler.Pylon.Camera camera, int value)
        {
            try
            {
                int min = (int)camera.Parameters[PLCamera.AcquisitionFrameCount].GetMinimum();
                int max = (int)camera.Parameters[PLCamera.AcquisitionFrameCount].GetMaximum();
                if (value <= min)
                    value = min;
                else if (value >= max)
                    value = max;
                camera.Parameters[PLCamera.AcquisitionFrameCount].TrySetValue(value);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes the ExposureAuto mode string unchanged; SetExposure switches this same parameter
        /// to Off.
        /// </summary>
        internal static bool SetExposureAuto(Basler.Pylon.Camera camera, string value)
        {
            try
            {
                camera.Parameters[PLCamera.ExposureAuto].TrySetValue(value);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// The trigger source is written before the trigger mode, and both TrySetValue results are
        /// left unchecked.
        /// </summary>
        internal static bool SetTriggerMode(Basler.Pylon.Camera camera, string source, string mode)
        {
            try
            {
                camera.Parameters[PLCamera.TriggerSource].TrySetValue(source);
                camera.Parameters[PLCamera.TriggerMode].TrySetValue(mode);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Returns the current Width and Height as a Size; resolution stays Size.Empty when false
        /// is returned.
        /// </summary>
        internal static bool GetResolution(Basler.Pylon.Camera camera, out Size resolution)
        {
            resolution = Size.Empty;
            if (camera == null)
                return false;
            try
            {
                int width = (int)camera.Parameters[PLCamera.Width].GetValue();
                int height = (int)camera.Parameters[PLCamera.Height].GetValue();
                resolution.Width = width;
                resolution.Height = height;
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Lists the size the current region would have at each binning factor from 1 up to the
        /// BinningHorizontal maximum, using integer division. For example, 1920x1080 with maximum 4
        /// gives 1920x1080, 960x540, 640x360 and 480x270. The horizontal maximum is used for both
        /// axes. A null camera yields an empty list, but a read failure yields null, so callers
        /// must handle both.
        /// </summary>
        internal static List<Size> GetResolutionList(Basler.Pylon.Camera camera)
        {
            List<Size> resolutionList = new List<Size>();
            if (camera == null)
                return resolutionList;
            try
            {
                int maxBinning = (int)camera.Parameters[PLCamera.BinningHorizontal].GetMaximum();
                int width = (int)camera.Parameters[PLCamera.Width].GetValue();
                int height = (int)camera.Parameters[PLCamera.Height].GetValue();
                for (int binningIndex = 1; binningIndex <= maxBinning; binningIndex++)
                {
                    resolutionList.Add(new Size(width / binningIndex, height / binningIndex));
                }
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return null;
            }
            return resolutionList;
        }

        /// <summary>
        /// Reads horizontal and vertical binning and, when they differ, calls SetBinning with the
        /// horizontal factor so both become equal before it is returned: factors of 2 and 1 become
        /// 2 and 2. This getter can therefore change the camera. If that SetBinning call fails,
        /// value stays 0 and false is returned.
        /// </summary>
        internal static bool GetBinning(Basler.Pylon.Camera camera, out int value)
        {
            value = 0;
            if (camera == null)
                return false;
            try
            {
                int binningH = (int)camera.Parameters[PLCamera.BinningHorizontal].GetValue();
                int binningV = (int)camera.Parameters[PLCamera.BinningVertical].GetValue();
                if (binningH != binningV)
                {
                    if (!SetBinning(camera, binningH))
                        return false;
                }
                value = binningH;
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sets averaging mode on each axis before its factor, then writes the same factor
        /// horizontally and vertically so the two stay equal, as GetBinning expects. The
        /// TrySetValue results are not checked.
        /// </summary>
        internal static bool SetBinning(Basler.Pylon.Camera camera, int value)
        {
            if (camera == null)
                return false;
            try 
            {
                camera.Parameters[PLCamera.BinningHorizontalMode].TrySetValue(PLCamera.BinningHorizontalMode.Average);
                camera.Parameters[PLCamera.BinningHorizontal].TrySetValue(value);
                camera.Parameters[PLCamera.BinningVerticalMode].TrySetValue(PLCamera.BinningVerticalMode.Average);
                camera.Parameters[PLCamera.BinningVertical].TrySetValue(value);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes the pixel format name unchanged. SetMonochromeMode and SetColorMode go through
        /// SetBestMode instead, which first checks the format is offered.
        /// </summary>
        internal static bool SetPixelFormat(Basler.Pylon.Camera camera, string format)
        {
            if (camera == null)
                return false;
            try
            {
                camera.Parameters[PLCamera.PixelFormat].TrySetValue(format);
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Reads ResultingFrameRate, the rate the camera derives from its current settings, so it
        /// can change after the other setters run; frameRate is 0.0 on failure.
        /// </summary>
        internal static bool GetFrameRate(Basler.Pylon.Camera camera, out double frameRate)
        {
            frameRate = 0.0;
            if (camera == null)
                return false;
            try
            {
                frameRate = camera.Parameters[PLCamera.ResultingFrameRate].GetValue();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Selects UserSet1 and then executes UserSetSave to store the current parameters; the
        /// selector must be written first because the save acts on whichever set is selected.
        /// </summary>
        internal static bool SaveCameraSettings(Basler.Pylon.Camera camera)
        {
            if (camera == null)
                return false;
            try
            {
                camera.Parameters[PLCamera.UserSetSelector].TrySetValue(PLCamera.UserSetSelector.UserSet1);
                camera.Parameters[PLCamera.UserSetSave].Execute();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Loads UserSet1 back into the active parameters, the counterpart of SaveCameraSettings
        /// with the same select-then-execute order.
        /// </summary>
        internal static bool LoadCameraSettings(Basler.Pylon.Camera camera)
        {
            if (camera == null)
                return false;
            try
            {
                camera.Parameters[PLCamera.UserSetSelector].TrySetValue(PLCamera.UserSetSelector.UserSet1);
                camera.Parameters[PLCamera.UserSetLoad].Execute();
                return true;
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Prefers Mono8 and falls back to BayerRG8 when the camera does not offer Mono8.
        /// </summary>
        internal static bool SetMonochromeMode(Basler.Pylon.Camera camera)
        {
            string[] modes = { PLCamera.PixelFormat.Mono8, PLCamera.PixelFormat.BayerRG8 };

            return SetBestMode(camera, modes);
        }

        /// <summary>
        /// Refuses cameras for which IsColorSupport is false, then prefers RGB8 with BayerRG8 as
        /// the fallback. IsColorSupport already found BayerRG8 in the format list, so the fallback
        /// is expected to match.
        /// </summary>
        internal static bool SetColorMode(Basler.Pylon.Camera camera)
        {
            if (!IsColorSupport(camera))
                return false;
            string[] modes = { PLCamera.PixelFormat.RGB8, PLCamera.PixelFormat.BayerRG8 };
            GetInterfaceType(camera);

            return SetBestMode(camera, modes);
        }

        /// <summary>
        /// Walks the candidate formats in order and writes the first one found in the camera's
        /// pixel format list, returning true. Earlier entries take priority, so a camera offering
        /// both Mono8 and BayerRG8 gets Mono8. Returns false when none match, for a null camera, or
        /// when reading or writing throws.
        /// </summary>
        private static bool SetBestMode(Basler.Pylon.Camera camera, string[] modes)
        {
            if (camera == null)
                return false;
            try
            {
                string[] Modes = camera.Parameters[PLCamera.PixelFormat].ToArray();
                for (int i = 0; i < modes.Length; i++)
                {
                    if (Modes.Contains(modes[i]))
                    {
                        camera.Parameters[PLCamera.PixelFormat].TrySetValue(modes[i]);
                        return true;
                    }
                }
            }
            catch { return false; }//Sending wrong value

            return false;
        }
    }
}
