/*
 * Wraps the SBSDKNet3 scanner API behind static methods keyed by device serial string. Connect
 * enumerates devices, creates and connects a scanner, and stores it in a shared dictionary. Every
 * other call looks the serial up there and returns false, -1 or an empty result when it is absent.
 * Many device calls pass through a per-scanner gate (Wait then Release), which lets one caller at
 * a time use that scanner. Captured images go to per-camera callbacks, and ConvertImage copies an
 * SBImage into a GDI+ Bitmap.
 */
using Common;
using SBSDKNet3;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

namespace AdvanceEngine
{
    /// <summary>
    /// Receives the images captured for one callback slot; the capture methods decide which slot
    /// gets which images.
    /// </summary>
    public delegate void CameraCaptureCallback(List<SBImage> images);

    /// <summary>
    /// Holds one connected scanner together with its gate, its locally stored texture exposure and
    /// its three callback slots.
    /// </summary>
    internal class SBWrapper
    {
        /// <summary>
        /// Created in the signaled state, so the first Wait passes at once; after that, each Wait
        /// closes the gate until Release opens it.
        /// </summary>
        private readonly ManualResetEvent wait = new ManualResetEvent(true);
        public SBScanner scanner;
        /// <summary>
        /// Held only in this wrapper and never sent to the device by a setter. CaptureTextureImage
        /// and AutoWhiteBalance read it, and 0 means it was never set, because SetTextureExposure
        /// rejects 0.
        /// </summary>
        public double textureExposure = 0;
        /// <summary>
        /// Three slots: the live view fills slots by image position, a scan fills 0 and 1, and the
        /// texture preview fills 2 or 0. A camID outside 0..2 throws IndexOutOfRangeException at
        /// registration.
        /// </summary>
        public CameraCaptureCallback[] mCallback = new CameraCaptureCallback[3];

        /// <summary>
        /// The lock lets only one thread at a time wait on the event. After the event is set, or
        /// after 10000 ms if it never is, the caller resets it and goes on, so later callers block
        /// until Release.
        /// </summary>
        public void Wait()
        {
            lock (wait)
            {
                wait.WaitOne(10000);
                wait.Reset();
            }
        }

        /// <summary>
        /// Opens the gate for the next Wait; it must be called after each Wait, including on
        /// early-return paths.
        /// </summary>
        public void Release()
        {
            wait.Set();
        }
    }

    internal class SBManager
    {
        /// <summary>
        /// Holds the enum names as strings, so SetProjectorPattern can parse them back into
        /// SBProjectorPatternEnums values.
        /// </summary>
        private static List<string> PatternList = new List<string>() {
            SBProjectorPatternEnums.SB_GIGE_PROJECTORPATTERN_BLACK.ToString(),
            SBProjectorPatternEnums.SB_GIGE_PROJECTORPATTERN_WHITE.ToString(),
            SBProjectorPatternEnums.SB_GIGE_PROJECTORPATTERN_LINES.ToString(),
            SBProjectorPatternEnums.SB_GIGE_PROJECTORPATTERN_HORIZONTAL_HD_LINES.ToString()
        };

        /// <summary>
        /// Maps a requested serial to its connected wrapper and is shared by all methods. Only
        /// Connect adds entries; IsConnected and Disconnect remove them.
        /// </summary>
        private static Dictionary<string, SBWrapper> SBList = new Dictionary<string, SBWrapper>();
        #region SBManager

        /// <summary>
        /// Lists the serials the factory enumerates, then adds the serial of each connected
        /// scanner. Duplicates are not removed, so a serial can appear twice.
        /// </summary>
        internal static List<string> GetDeviceList()
        {
            List<SBDeviceInfo> deviceList = SBFactory.getDevices();

            List<string> res = new List<string>();
            for (int i = 0; i < deviceList.Count; i++)
            {
                res.Add(deviceList[i].serial.ToString());
            }

            //连接的设备
            foreach (var key in SBList.Values)
            {
                string serial = key.scanner.getSerial();
                res.Add(serial);
            }
            return res;
        }

        /// <summary>
        /// Returns null for serials that were never connected or have since been dropped from
        /// SBList.
        /// </summary>
        private static SBWrapper GetScanner(string serial)
        {
            SBWrapper scanner;
            if (!SBList.TryGetValue(serial, out scanner))
            {
                return null;
            }
            return scanner;
        }

        /// <summary>
        /// Queries the device through the gate. A false answer or any exception removes the entry,
        /// so every later call for this serial fails until Connect is called again.
        /// </summary>
        internal static bool IsConnected(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            bool res = false;
            try
            {
                scanner.Wait();
                //当设备已经连接
                res = scanner.scanner.isConnected();
                scanner.Release();
                if (res == false)
                {
                    SBList.Remove(serial);
                }
            }
            catch (System.Exception)
            {
                SBList.Remove(serial);
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Returns true at once when a stored scanner still reports connected. Otherwise it needs
        /// the serial among the enumerated devices and checks that the connected device reports the
        /// same serial before storing it.
        /// </summary>
        internal static bool Connect(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner != null && scanner.scanner.isConnected())
            {
                return true;
            }

            SBDeviceInfo deviceInfo = null;
            List<SBDeviceInfo> deviceList = SBFactory.getDevices();

            foreach (var device in deviceList)
            {
                if (device.serial == serial)
                {
                    deviceInfo = device;
                    break;
                }
            }
            if (deviceInfo == null)
            {
                return false;
            }

            // The new wrapper is stored only on success, and then it replaces any stale entry for
            // this serial.
            scanner = new SBWrapper();
            {
                SBScanner tmp = SBFactory.createDevice(deviceInfo);
                scanner.scanner = tmp;

                // Unless connect succeeds, device_serial keeps this initial value, and the
                // comparison below checks it against the requested serial.
                string device_serial = "0";
                if (scanner.scanner.connect() == SBStatus.SB_STATUS_OK)
                {
                    device_serial = tmp.getSerial();
                }

                if (device_serial != serial)
                {
                    tmp.disconnect();
                    return false;
                }
                SBList[serial] = scanner;
                return true;
            }
        }

        /// <summary>
        /// An unknown serial counts as already disconnected. Otherwise the entry is removed
        /// whatever status disconnect returns, and only the return value shows a failed disconnect.
        /// </summary>
        internal static bool Disconnect(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return true;
            }
            SBScanner tmp = scanner.scanner;
            SBStatus statusCode = tmp.disconnect();

            SBList.Remove(serial);

            return statusCode == SBStatus.SB_STATUS_OK;
        }

        /// <summary>
        /// Returns -1 when not connected; otherwise it returns the SDK model enum cast to int.
        /// </summary>
        internal static int GetScannerModel(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return -1;
            }
            return (int)scanner.scanner.getScannerModel();
        }

        internal static bool IsColor(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            return scanner.scanner.isColorSupported();
        }

        internal static bool HasTextureCamera(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            return scanner.scanner.hasTextureCamera();
        }

        internal static bool IsHDMIProjector(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            return scanner.scanner.getProjectorType() == GigE_ProjectorTypeEnums.SB_GIGE_PROJECTOR_TYPE_HDMI;
        }

        /// <summary>
        /// The callback stays in the wrapper and is lost when the entry is removed, so it must be
        /// registered again after reconnecting.
        /// </summary>
        internal static bool RegisterCameraCaptureCallback(string serial, int camID, CameraCaptureCallback callback)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            scanner.mCallback[camID] = callback;
            return true;
        }

        /// <summary>
        /// Each live-view image goes, alone in its own list, to the callback whose slot matches the
        /// image's position. Slots without a callback are skipped, and the gate is released on both
        /// the failure and success paths.
        /// </summary>
        internal static bool CaptureVideoImage(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            scanner.Wait();
            List<SBImage> images = new List<SBImage>();
            SBStatus saveCode = scanner.scanner.captureLiveViewImages(ref images);
            if (saveCode != SBStatus.SB_STATUS_OK)
            {
                scanner.Release();
                return false;
            }

            for (int i = 0; i < images.Count; i++)
            {
                if (scanner.mCallback[i] != null)
                {
                    List<SBImage> images1 = new List<SBImage>();
                    images1.Add(images[i]);
                    scanner.mCallback[i](images1);
                }
            }
            scanner.Release();
            return true;
        }

        /// <summary>
        /// Captures with the locally stored texture exposure and hands the single image to slot 2
        /// when the scanner has a texture camera, otherwise to slot 0.
        /// </summary>
        internal static bool CaptureTextureImage(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            scanner.Wait();
            List<SBImage> images = new List<SBImage>();
            SBImage image;
            SBStatus captureCode = scanner.scanner.captureTexturePreview(out image, scanner.textureExposure);
            if (captureCode != SBStatus.SB_STATUS_OK)
            {
                scanner.Release();
                return false;
            }
            images.Add(image);

            if (scanner.scanner.hasTextureCamera())
            {
                scanner.mCallback[2](images);
            }
            else
            {
                scanner.mCallback[0](images);
            }

            scanner.Release();
            return true;
        }

        /// <summary>
        /// Captures a scan with texture disabled and delivers camera 0's images to slot 0 and
        /// camera 1's to slot 1; both callbacks are invoked.
        /// </summary>
        internal static bool CaptureScanImage(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            scanner.Wait();
            SBScan scan = new SBScan();
            SBCaptureParams captureParams = new SBCaptureParams();
            captureParams.textureEnable = false;

            SBStatus captureCode = scanner.scanner.captureScanImages(ref scan, captureParams);
            if (captureCode != SBStatus.SB_STATUS_OK)
            {
                scanner.Release();
                return false;
            }

            for (int i = 0; i < 2; i++)
            {
                List<SBImage> images = scan.getCameraImages(i);
                scanner.mCallback[i](images);
            }
            scanner.Release();
            return true;
        }
        #endregion

        #region Exposure and texture
        /// <summary>
        /// Gets the exposure range from GetExposureInfo and asks Utility.GetExposureSteps for steps
        /// between min and max, with 200 as the third argument. It returns an empty list when the
        /// range cannot be read.
        /// </summary>
        public static List<double> GetValidScanExposures(string serial)
        {
            double min, max, current;
            if (!GetExposureInfo(serial, out min, out max, out current))
            {
                return new List<double>();
            }
            return Utility.GetExposureSteps(min, max, 200);
        }

        /// <summary>
        /// Returns the first step at or above exp less a 0.01 tolerance, or the last step if none
        /// qualifies, or 0 if there are no steps. For example, with steps [1, 2, 4] an exp of 2.005
        /// becomes 1.995 and returns 2, while an exp of 5 returns 4.
        /// </summary>
        internal static double GetValidExposure(string serial, double exp)
        {
            var expList = GetValidScanExposures(serial);
            if (expList.Count == 0)
            {
                return 0;
            }
            exp = exp - 0.01;
            for (int i = 0; i < expList.Count; i++)
            {
                if (expList[i] >= exp)
                {
                    return expList[i];
                }
            }
            return expList[expList.Count - 1];
        }

        /// <summary>
        /// Rejects an exposure of 0 before touching the device, and sets the camera exposure
        /// through the gate.
        /// </summary>
        internal static bool SetExposure(string serial, double exp)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null || exp == 0)
            {
                return false;
            }
            scanner.Wait();
            bool res = scanner.scanner.setCameraExposure(exp) == SBStatus.SB_STATUS_OK;
            scanner.Release();
            return res;
        }

        /// <summary>
        /// All three outputs start at 0, so on failure callers still get defined values.
        /// </summary>
        internal static bool GetExposureInfo(string serial, out double min, out double max, out double current)
        {
            min = max = current = 0;
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            scanner.Wait();

            SBStatus res = scanner.scanner.getCameraExposure(ref current);
            // Both status codes are combined into one value, and that combined value decides the
            // method's result.
            res |= scanner.scanner.getCameraExposureMinMax(ref min, ref max);
            scanner.Release();
            // Passes max by reference with min and the configured maximum exposure time, so the
            // reported upper bound may be changed here. current is not passed to this call.
            Utility.Clamp<double>(min, ref max, (double)Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);
            return res == SBStatus.SB_STATUS_OK;
        }


        /// <summary>
        /// Stores the value only in the wrapper for later texture captures and white balance;
        /// nothing is sent to the device here.
        /// </summary>
        internal static bool SetTextureExposure(string serial, double exp)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null || exp == 0)
            {
                return false;
            }
            scanner.Wait();
            scanner.textureExposure = exp;
            scanner.Release();
            return true;
        }

        internal static bool GetTextureExposure(string serial, out double current)
        {
            current = 0;
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            scanner.Wait();
            current = scanner.textureExposure;
            scanner.Release();
            return true;
        }
        #endregion

        #region Resolution


        internal static bool GetCameraResolution(string serial, out Size res)
        {
            res = Size.Empty;
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            int width;
            int height;
            scanner.scanner.getCameraResolution(out width, out height);
            res.Width = width; res.Height = height;
            return true;
        }

        internal static bool GetTextureResolution(string serial, out Size res)
        {
            res = Size.Empty;
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            int width;
            int height;
            scanner.scanner.getTextureResolution(out width, out height);
            res.Width = width; res.Height = height;
            return true;
        }
        #endregion

        #region WhiteBalance
        internal static bool SetWhiteBalance(string serial, double red, double green, double blue)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            SBStatus statusCode = scanner.scanner.setWhiteBalance((float)red, (float)green, (float)blue);
            return statusCode == SBStatus.SB_STATUS_OK;
        }

        /// <summary>
        /// Runs auto white balance with the stored texture exposure, which is 0 if never set. It
        /// then sleeps one second whatever the status before reporting the result.
        /// </summary>
        internal static bool AutoWhiteBalance(string serial)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            double exp = 0;
            GetTextureExposure(serial, out exp);
            SBStatus statusCode = scanner.scanner.autoWhiteBalance(exp);
            System.Threading.Thread.Sleep(1000);
            return statusCode == SBStatus.SB_STATUS_OK;
        }

        /// <summary>
        /// The SDK works with floats, so the values go through float locals (starting at 0) and are
        /// widened back to double only on success.
        /// </summary>
        internal static bool GetWhiteBalance(string serial, out double red, out double green, out double blue)
        {
            red = green = blue = 0;
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            float redt = (float)red;
            float greent = (float)green;
            float bluet = (float)blue;
            if (scanner.scanner.getWhiteBalance(ref redt, ref greent, ref bluet) != SBStatus.SB_STATUS_OK)
            {
                return false;
            }

            red = redt;
            green = greent;
            blue = bluet;
            return true;
        }

        internal static bool SetExternalFlashForTexturePreview(string serial, bool enable)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            SBStatus statusCode = scanner.scanner.setExternalFlashForTexturePreview(enable);
            return statusCode == SBStatus.SB_STATUS_OK;
        }
        #endregion

        #region Projector

        /// <summary>
        /// Returns the shared static list itself, not a copy, so a caller that changes it changes
        /// it for every later caller.
        /// </summary>
        internal static List<string> GetPatternNames()
        {
            return PatternList;
        }

        /// <summary>
        /// Always gives an empty list and reports false; no device is queried.
        /// </summary>
        internal static bool GetProjectorResolutionList(string serial, out List<string> resList)
        {
            resList = new List<string>();
            return false;
        }

        internal static bool SetProjectorBrightness(string serial, double value)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            scanner.Wait();
            bool res = scanner.scanner.setProjectorBrightness(value) == SBStatus.SB_STATUS_OK;
            scanner.Release();
            return res;
        }

        /// <summary>
        /// The ID is parsed case-insensitively into the enum. Enum.TryParse also accepts numeric
        /// strings, and an ID that cannot be parsed returns false before the gate is taken.
        /// </summary>
        internal static bool SetProjectorPattern(string serial, string patternID)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            SBProjectorPatternEnums pEnum = SBProjectorPatternEnums.SB_GIGE_PROJECTORPATTERN_BLACK;
            if (!System.Enum.TryParse(patternID, true, out pEnum))
            {
                return false;
            }

            scanner.Wait();
            bool res = scanner.scanner.setProjectorPattern(pEnum) == SBStatus.SB_STATUS_OK;
            scanner.Release();
            return res;
        }

        /// <summary>
        /// On success the pattern comes back as its enum name, the same form GetPatternNames uses;
        /// on failure patternID stays an empty string.
        /// </summary>
        internal static bool GetProjectorPattern(string serial, out string patternID)
        {
            patternID = "";
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            SBProjectorPatternEnums pEnum = SBProjectorPatternEnums.SB_GIGE_PROJECTORPATTERN_BLACK;
            scanner.Wait();
            SBStatus statusCode = scanner.scanner.getProjectorPattern(ref pEnum);
            scanner.Release();
            if (statusCode == SBStatus.SB_STATUS_OK) patternID = pEnum.ToString();
            return statusCode == SBStatus.SB_STATUS_OK;
        }

        #endregion

        #region Calibration
        /// <summary>
        /// Sends a raw calibration buffer together with its size, as given by the caller, straight
        /// to the scanner.
        /// </summary>
        internal static bool writeCalibration(string serial, int size, byte[] data)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }
            return scanner.scanner.setCalibration(data, size) == SBStatus.SB_STATUS_OK;
        }

        /// <summary>
        /// Builds an SBCalib from the text, the near/far Z filter and the calibration-board point
        /// distance, then sends it to the scanner.
        /// </summary>
        internal static bool writeCalibration(string serial, string calibText, float zNear, float zFar, float boardPointDistance)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            SBCalib calib = new SBCalib();
            calib.setText(calibText);
            calib.setZFilter(zNear, zFar);
            calib.setCalibBoardSize(boardPointDistance);

            var res = scanner.scanner.setCalibration(calib);
            return res == SBStatus.SB_STATUS_OK;
        }

        /// <summary>
        /// Same as the text overload but without a Z filter, and it goes to the texture
        /// calibration.
        /// </summary>
        internal static bool writeTextureCalibration(string serial, string calibText, float boardPointDistance)
        {
            SBWrapper scanner = GetScanner(serial);
            if (scanner == null)
            {
                return false;
            }

            SBCalib calib = new SBCalib();
            calib.setText(calibText);
            calib.setCalibBoardSize(boardPointDistance);

            var res = scanner.scanner.setTextureCalibration(calib);
            return res == SBStatus.SB_STATUS_OK;
        }
        #endregion

        /// <summary>
        /// The accessor's runtime type picks the copy path: exact BitmapAccessor8bpp uses the 8-bit
        /// copy, and any other type is cast to BitmapAccessorRGB. The image and the bitmap must
        /// have matching dimensions and layout.
        /// </summary>
        private static bool FillBitmap(BitmapAccessor bmpAccessor, SBImage image)
        {
            if (bmpAccessor == null || image == null)
            {
                return false;
            }

            int width = image.width();
            int height = image.height();
            byte[] data = image.data();

            if (bmpAccessor.GetType() == typeof(BitmapAccessor8bpp))
            {
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        // The same index is used to read the source data and to write the bitmap,
                        // so source rows are read at the bitmap's stride. For example, with stride
                        // 648, pixel (col 5, row 2) is index 1301.
                        int index = row * bmpAccessor.Stride + col;
                        byte val = data[index];
                        ((BitmapAccessor8bpp)bmpAccessor).Values[index] = val;
                    }
                }
            }
            else
            {
                for (int row = 0; row < height; row++)
                {
                    for (int col = 0; col < width; col++)
                    {
                        // Each pixel takes three consecutive bytes read as red, green, blue. For
                        // example, with stride 1920, pixel (col 2, row 1) reads bytes 1926 to
                        // 1928.
                        int index = row * bmpAccessor.Stride + col * 3;
                        Color color = Color.FromArgb((int)data[index], (int)(data[index + 1]),
                                                (int)data[index + 2]);
                        ((BitmapAccessorRGB)bmpAccessor).SetPixel(col, row, color);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// A single byte per pixel gives an 8-bit indexed greyscale bitmap; anything else gives a
        /// 24-bit RGB bitmap. Any exception is swallowed, so the result may be null, or a bitmap
        /// that was created but not fully filled.
        /// </summary>
        internal static Bitmap ConvertImage(SBImage image)
        {
            Bitmap bmp = null;
            try
            {
                int width = image.width();
                int height = image.height();

                if (image.bytePerPixel() == 1)
                {
                    if (bmp == null)
                    {
                        bmp = (ImageProcessing.InitGreyscaleImage(width, height, PixelFormat.Format8bppIndexed));
                    }
                    // The accessor is disposed before the bitmap is returned, and the bitmap
                    // itself is given to the caller.
                    using (BitmapAccessor8bpp bmpAccessor8Bpp = new BitmapAccessor8bpp(bmp, ImageLockMode.WriteOnly))
                    {
                        FillBitmap(bmpAccessor8Bpp, image);
                    }
                }
                else
                {
                    if (bmp == null)
                    {
                        bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                    }
                    using (BitmapAccessorRGB bmpAccessorRGB = new BitmapAccessorRGB(bmp, ImageLockMode.WriteOnly))
                    {
                        FillBitmap(bmpAccessorRGB, image);
                    }
                }
            }
            catch
            {

            }
            return bmp;
        }
    }
}
