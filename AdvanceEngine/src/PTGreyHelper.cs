/*
 * Wraps FlyCapture2 register and property access for white balance, exposure and frame rate,
 * camera enumeration, and a length-prefixed data blob kept in the camera's data flash.
 * White-balance methods stop video and switch to a color Format7 pixel format inside a CameraState
 * scope. That scope's Dispose restores the captured video mode, Format7 settings and running
 * state. The flash helpers share one layout: the base address is derived from
 * REGISTER_DATA_FLASH_OFFSET, word 0 holds FLASH_ID, word 1 holds the payload byte count, and the
 * payload starts at byte offset 8. Enumeration walks CameraPTGrey.busManager by index, connecting
 * a temporary ManagedCamera for each one.
 */
namespace AdvanceEngine
{
    using Common;
    using FlyCapture2Managed;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Holds no instance state; every member is static apart from the nested CameraState type.
    /// </summary>
    internal class PTGreyHelper
    {
        /// <summary>
        /// Data flash control register, decoded here as follows: bit 31 flags support, bits 12-23
        /// hold the page-size exponent and bits 0-11 hold the page-count exponent.
        /// </summary>
        internal const uint REGISTER_DATA_FLASH = 0x1240;
        /// <summary>
        /// Holds the flash base as a word offset; every caller multiplies it by 4 and adds
        /// 0xf0000000 to get the byte address.
        /// </summary>
        internal const uint REGISTER_DATA_FLASH_OFFSET = 0x1244;
        /// <summary>
        /// Written as word 0 of a stored blob; readers treat any other value there as "no data".
        /// </summary>
        private const uint FLASH_ID = 0xbeefbead;
        internal const uint REGISTER_SOFTWARE_TRIGGER = 0x62c;
        internal const uint REGISTER_CAMERA_POWER = 0x610;
        internal const uint REGISTER_WHITE_BALANCE = 0x80c;
        internal const uint REGISTER_IMAGE_RETRANSMIT = 0x634;
        internal const uint REGISTER_ONE_SHOT = 0x61c;
        internal const uint REGISTER_ISO = 0x614;

        internal static void SetWhiteBalance(CameraPTGrey camera, uint red, uint blue)
        {
            if (camera != null)
            {
                // Only the low 12 bits of each gain are kept, with blue shifted to bits 12-23 and
                // red in bits 0-11. For example, red 0x200 and blue 0x100 give 0x82000000 |
                // 0x100000 | 0x200 = 0x82100200.
                uint registerValue = 0x82000000;
                registerValue |= (blue & 0xfff) << 12;
                registerValue |= (uint)(red & 0xfff);
                SetWhiteBalance(camera, registerValue);
            }
        }

        internal static void SetWhiteBalance(CameraPTGrey camera, uint registerValue)
        {
            if (camera != null)
            {
                // StopVideo and the pixel-format switch are undone when this scope ends, so the
                // caller's video mode and capture state come back afterwards.
                using (new CameraState(camera))
                {
                    camera.StopVideo();
                    SetColorF7Mode(camera.camera);
                    camera.camera.WriteRegister(REGISTER_WHITE_BALANCE, registerValue);
                    // Passes the value just written to the wrapper so its cached white balance
                    // matches the register.
                    camera.UpdateWhiteBalance(ref registerValue);
                }
            }
        }

        internal static uint GetWhiteBalance(CameraPTGrey camera)
        {
            // Returns 0 for a null or non-color camera, so callers cannot tell that case apart
            // from a register that actually reads 0.
            if ((camera != null) && camera.IsColor())
            {
                uint whiteBalance;
                using (new CameraState(camera))
                {
                    camera.StopVideo();
                    SetColorF7Mode(camera.camera);
                    whiteBalance = camera.camera.ReadRegister(REGISTER_WHITE_BALANCE);
                }
                return whiteBalance;
            }
            return 0;
        }

        internal static uint GetWhiteBalance(CameraPTGrey camera, out uint red, out uint blue)
        {
            uint whiteBalance = 0;
            red = blue = whiteBalance;
            // A zero result leaves both outputs at 0. Otherwise the fields are split the same way
            // SetWhiteBalance packs them: 0x82100200 gives red 0x200 and blue 0x100.
            if ((whiteBalance = GetWhiteBalance(camera)) == 0)
            {
                return 0;
            }
            red = whiteBalance & 0xfff;
            blue = (whiteBalance >> 12) & 0xfff;
            return whiteBalance;
        }

        /// <summary>
        /// Expects a non-null camera. Video runs during the calculation so the camera has frames to
        /// work from, and CameraState restores the prior mode afterwards. Any exception inside the
        /// try is caught, which leaves the register as it was last written.
        /// </summary>
        internal static void AutoCalculateWhiteBalance(CameraPTGrey camera)
        {
            using (new CameraState(camera))
            {
                uint whiteBalance;
                camera.StopVideo();
                SetColorF7Mode(camera.camera);
                camera.StartVideo();
                try
                {
                    whiteBalance = camera.camera.ReadRegister(REGISTER_WHITE_BALANCE);
                    // When both 12-bit gain fields are zero, it seeds them with 0x1ff in each
                    // field and keeps the top byte.
                    if ((whiteBalance & 0xffffff) == 0)
                    {
                        whiteBalance = 0x1ff1ff | (whiteBalance & 0xff000000);
                    }
                    // Sets bits 0x6000000; the loop below then waits for bit 0x4000000 to read
                    // back clear.
                    whiteBalance |= 0x6000000;
                    camera.camera.WriteRegister(REGISTER_WHITE_BALANCE, whiteBalance);
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    int resetTime = AdvanceEngine.Properties.Settings.Default.Cameras_PointGrey_WhiteBalanceResetTime;
                    // Polls every 500 ms and stops at the first read with bit 0x4000000 clear, or
                    // once the configured reset time in milliseconds has passed. A reset time of 0
                    // or less skips polling entirely.
                    while (stopwatch.Elapsed.TotalMilliseconds < resetTime)
                    {
                        whiteBalance = camera.camera.ReadRegister(REGISTER_WHITE_BALANCE);
                        if ((whiteBalance & 0x4000000) == 0)
                        {
                            break;
                        }
                        Thread.Sleep(500);
                    }
                    stopwatch.Stop();
                    // Re-reads the register because the loop may have exited on timeout without a
                    // fresh value. It then clears bit 0x4000000 before writing back and caching
                    // the result.
                    whiteBalance = camera.camera.ReadRegister(REGISTER_WHITE_BALANCE);
                    whiteBalance &= 0xfbffffff;
                    camera.camera.WriteRegister(REGISTER_WHITE_BALANCE, whiteBalance);
                    camera.UpdateWhiteBalance(ref whiteBalance);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Lists only cameras whose data flash holds a valid blob. The description is "PTGrey::"
        /// plus the serial, and id and status are not set. An exception from any camera propagates
        /// after that camera is disconnected.
        /// </summary>
        internal static List<CameraInformation> GetCameraListWithCalibration()
        {
            List<CameraInformation> list = new List<CameraInformation>();
            // The camera count is re-queried on each pass of the loop.
            for (uint i = 0; i < CameraPTGrey.busManager.GetNumOfCameras(); i++)
            {
                ManagedCamera cam = new ManagedCamera();
                try
                {
                    cam.Connect(CameraPTGrey.busManager.GetCameraFromIndex(i));
                    if (!CameraContainsCalibration(cam))
                    {
                        // The finally block still disconnects and disposes the camera on this
                        // early skip.
                        continue;
                    }
                    CameraInfo cameraInfo = cam.GetCameraInfo();
                    CameraInformation item = new CameraInformation();
                    item.serial = cameraInfo.serialNumber.ToString();
                    item.description = string.Format("{0}::{1}", "PTGrey", item.serial);
                    list.Add(item);
                }
                finally
                {
                    cam.Disconnect();
                    cam.Dispose();
                }
            }
            return list;
        }

        private static bool CameraContainsCalibration(ManagedCamera cam)
        {
            // Uses the same header check as DataFlashRead but returns false, without reporting, on
            // any failure.
            if (!IsDataFlashSupported(cam))
            {
                return false;
            }
            uint flashOffset = 0;
            try
            {
                flashOffset = cam.ReadRegister(REGISTER_DATA_FLASH_OFFSET);
            }
            catch
            {
                return false;
            }
            // A word offset of 0x100 gives the byte address 0xf0000000 + 0x400 = 0xf0000400.
            uint address = (uint)(0xf0000000 + (flashOffset * 4));
            uint[] registerValue = new uint[2];
            try
            {
                cam.ReadRegisterBlock(0xffff, address, registerValue);
            }
            catch
            {
                return false;
            }
            // A valid blob needs the marker in word 0 and a non-zero byte count in word 1.
            if ((registerValue[0] != FLASH_ID) || (registerValue[1] == 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any exception for one camera is swallowed, so that camera is simply missing from the
        /// result, and the list may be empty.
        /// </summary>
        internal static List<CameraInformation> GetCameraList()
        {
            List<CameraInformation> list = new List<CameraInformation>();
            for (uint i = 0; i < CameraPTGrey.busManager.GetNumOfCameras(); i++)
            {
                ManagedCamera cam = new ManagedCamera();
                try
                {
                    cam.Connect(CameraPTGrey.busManager.GetCameraFromIndex(i));
                    CameraInfo cameraInfo = cam.GetCameraInfo();
                    CameraInformation item = new CameraInformation {
                        serial = cameraInfo.serialNumber.ToString()
                    };
                    string str = "PTGrey::" + item.serial;
                    item.id = str;
                    // Busy state is looked up by the same "PTGrey::serial" id stored in item.id.
                    CameraInformation.Status status = CameraFactory.IsCameraBusy(str) ? CameraInformation.Status.BUSY : CameraInformation.Status.FREE;
                    item.status = status;
                    item.description = cameraInfo.modelName;
                    list.Add(item);
                }
                catch
                {
                }
                finally
                {
                    cam.Disconnect();
                    cam.Dispose();
                }
            }
            return list;
        }

        internal static float GetMinExposureTime(ManagedCamera camera)
        {
            if (camera == null)
            {
                // The fallback is one projector frame in milliseconds: a 60 Hz refresh rate gives
                // 1000 / 60 ≈ 16.67.
                return ((float)(1000.0 / AdvanceEngine.Properties.Settings.Default.Projectors_RefreshRate));
            }
            double min;
            double max;
            double current;
            if (!GetExposureInfo(camera, out min, out max, out current))
            {
                return ((float)(1000.0 / AdvanceEngine.Properties.Settings.Default.Projectors_RefreshRate));
            }
            return (float)min;
        }

        internal static float GetMaxExposureTime(ManagedCamera camera)
        {
            if (camera == null)
            {
                return Common.Properties.Settings.Default.Cameras_General_MaxExposureTime;
            }
            double min;
            double max;
            double current;
            if (!GetExposureInfo(camera, out min, out max, out current))
            {
                return Common.Properties.Settings.Default.Cameras_General_MaxExposureTime;
            }
            // Passes max through Common.Utility.Clamp with min and the configured general maximum
            // exposure as bounds. GetExposureInfo has already applied the same bounds.
            Common.Utility.Clamp<double>(min, ref max, (double)Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);
            return (float)max;
        }

        internal static bool GetExposureInfo(ManagedCamera camera, out double a_Min, out double a_Max, out double a_CurrentValue)
        {
            a_Min = 0.0;
            a_Max = 0.0;
            a_CurrentValue = 0.0;
            if (camera == null)
            {
                return false;
            }
            // Reads the shutter limits and current value in absolute units. Exceptions from these
            // calls are not caught here.
            CameraPropertyInfo propertyInfo = camera.GetPropertyInfo(PropertyType.Shutter);
            CameraProperty property = camera.GetProperty(PropertyType.Shutter);
            a_Min = propertyInfo.absMin;
            a_Max = propertyInfo.absMax;
            // Bounds max first, so the current value is then bounded by the already limited
            // maximum.
            Common.Utility.Clamp<double>(a_Min, ref a_Max, (double)Common.Properties.Settings.Default.Cameras_General_MaxExposureTime);
            a_CurrentValue = property.absValue;
            Common.Utility.Clamp<double>(a_Min, ref a_CurrentValue, a_Max);
            return true;
        }

        /// <summary>
        /// Returns false when the shutter property is absent or any call throws. It switches off
        /// auto mode and uses absolute control so that absValue takes effect.
        /// </summary>
        internal static bool SetExposure(ManagedCamera camera, double a_Value)
        {
            try
            {
                CameraProperty property = camera.GetProperty(PropertyType.Shutter);
                if (!property.present)
                {
                    return false;
                }
                property.autoManualMode = false;
                property.absControl = true;
                property.absValue = (float)a_Value;
                camera.SetProperty(property);
            }
            catch
            {
                return false;
            }
            return true;
        }

        internal static bool SetFrameRate(ManagedCamera camera, double a_Value)
        {
            try
            {
                CameraProperty property = camera.GetProperty(PropertyType.FrameRate);
                if (!property.present)
                {
                    return false;
                }
                property.autoManualMode = false;
                // Unlike exposure, frame rate also sets onOff so the written rate is applied.
                property.onOff = true;
                property.absControl = true;
                property.absValue = (float)a_Value;
                camera.SetProperty(property);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Has no null check and no exception handling. Whenever it returns, the result is true.
        /// </summary>
        internal static bool GetFrameRateInformation(ManagedCamera camera, out double a_Min, out double a_Max, out double a_CurrentValue)
        {
            a_Min = 0.0;
            a_Max = 0.0;
            a_CurrentValue = 0.0;
            CameraPropertyInfo propertyInfo = camera.GetPropertyInfo(PropertyType.FrameRate);
            CameraProperty property = camera.GetProperty(PropertyType.FrameRate);
            a_Min = propertyInfo.absMin;
            a_Max = propertyInfo.absMax;
            a_CurrentValue = property.absValue;
            return true;
        }

        internal static bool IsDataFlashSupported(ManagedCamera cam)
        {
            if (cam != null)
            {
                try
                {
                    uint flashControl = cam.ReadRegister(REGISTER_DATA_FLASH);
                    // Support is reported by bit 31 of the control register; null input or a
                    // failed read gives false.
                    return ((flashControl & 0x80000000) != 0);
                }
                catch
                {
                }
            }
            return false;
        }

        internal static uint GetDataFlashSize(ManagedCamera cam)
        {
            // The result is 0 if either read fails. A page-size exponent of 8 and a page-count
            // exponent of 4 give 256 × 16 = 4096 bytes.
            return (GetDataPageSize(cam) * GetDataNumPages(cam));
        }

        private static uint GetDataPageSize(ManagedCamera cam)
        {
            if (cam == null)
            {
                return 0;
            }
            uint flashControl = 0;
            try
            {
                flashControl = cam.ReadRegister(REGISTER_DATA_FLASH);
            }
            catch (FC2Exception exception)
            {
                Report.Error(Common.Resources.Errors.Cameras_PTGrey_DataReadError, new object[] { exception.Message });
                return 0;
            }
            // Bits 12-23 are the exponent of the page size in bytes: a field value of 8 gives 2^8
            // = 256.
            double registerValue = Convert.ToDouble((flashControl & 0xfff000) >> 12);
            return (uint)Math.Pow(2.0, registerValue);
        }

        private static uint GetDataNumPages(ManagedCamera cam)
        {
            if (cam == null)
            {
                return 0;
            }
            uint flashControl = 0;
            try
            {
                flashControl = cam.ReadRegister(REGISTER_DATA_FLASH);
            }
            catch (FC2Exception exception)
            {
                Report.Error(Common.Resources.Errors.Cameras_PTGrey_DataReadError + exception.Message, new object[0]);
                return 0;
            }
            // Bits 0-11 are the exponent of the page count: a field value of 4 gives 16 pages.
            double registerValue = Convert.ToDouble(flashControl & 0xfff);
            return (uint)Math.Pow(2.0, registerValue);
        }

        internal static bool ClearFlash(ManagedCamera cam)
        {
            if (cam == null)
            {
                return false;
            }
            uint flashOffset = 0;
            try
            {
                flashOffset = cam.ReadRegister(REGISTER_DATA_FLASH_OFFSET);
            }
            catch (FC2Exception exception)
            {
                Report.Error(Common.Resources.Errors.Cameras_PTGrey_RegisterReadError, new object[] { exception.Message });
                return false;
            }
            uint address = 0xf0000000 + (flashOffset * 4);
            uint dataPageSize = GetDataPageSize(cam);
            uint dataNumPages = GetDataNumPages(cam);
            // Each page is filled with all-ones words. A 256-byte page needs 64 words.
            uint[] registerValue = new uint[dataPageSize / 4];
            for (uint i = 0; i < registerValue.Length; i++)
            {
                registerValue[i] = uint.MaxValue;
            }
            try
            {
                for (uint j = 0; j < dataNumPages; j++)
                {
                    cam.WriteRegisterBlock(0xffff, address, registerValue);
                    // Pages are written back to back, so the address moves forward by one page
                    // size in bytes each time.
                    address += dataPageSize;
                }
            }
            catch (FC2Exception exception2)
            {
                Report.Error(Common.Resources.Errors.Cameras_PTGrey_RegisterWriteError, new object[] { exception2.Message });
                return false;
            }
            return true;
        }

        internal static bool DataFlashRead(ManagedCamera cam, MemoryStream ms)
        {
            uint size;
            if ((cam == null) || (ms == null))
            {
                return false;
            }
            uint flashOffset = 0;
            try
            {
                flashOffset = cam.ReadRegister(REGISTER_DATA_FLASH_OFFSET);
            }
            catch (FC2Exception exception)
            {
                return Report.Error(Common.Resources.Errors.Cameras_PTGrey_RegisterReadError + exception.Message, new object[0]);
            }
            uint address = (uint)(0xf0000000 + (flashOffset * 4));
            uint[] registerValue = new uint[2];
            try
            {
                cam.ReadRegisterBlock(0xffff, address, registerValue);
            }
            catch
            {
                return false;
            }
            if ((registerValue[0] != FLASH_ID) || (registerValue[1] == 0))
            {
                return false;
            }
            // Rejects a stored byte count that does not fit within the flash size reported by the
            // control register.
            if ((size = registerValue[1]) > (GetDataFlashSize(cam) - 2))
            {
                return Report.Error(Common.Resources.Errors.Cameras_PTGrey_DataCorrupted, new object[0]);
            }
            // Rounds up to whole words. For example, a size of 10 reads 3 words (12 bytes)
            // starting just past the two header words, and only the first 10 bytes are copied into
            // the stream.
            int wordCount = (int)((size + 3) / 4);
            uint[] buffer = new uint[wordCount];
            try
            {
                cam.ReadRegisterBlock(0xffff, (uint)(address + 8), buffer);
            }
            catch (Exception exception2)
            {
                return Report.Error(Common.Resources.Errors.Cameras_PTGrey_DataCalibrationReadError + exception2.Message, new object[0]);
            }
            byte[] sourceArray = new byte[size];
            Buffer.BlockCopy(buffer, 0, sourceArray, 0, (int)size);
            ms.Write(sourceArray, 0, sourceArray.Length);
            return true;
        }

        internal static bool DataFlashWrite(ManagedCamera cam, MemoryStream ms)
        {
            // Empty streams and streams too large for the 32-bit length header are refused without
            // any report.
            if (((cam == null) || (ms == null)) || ((ms.Length == 0) || (ms.Length >= 0xffffffff)))
            {
                return false;
            }
            uint flashOffset = 0;
            try
            {
                flashOffset = cam.ReadRegister(REGISTER_DATA_FLASH_OFFSET);
            }
            catch (FC2Exception exception)
            {
                return Report.Error(Common.Resources.Errors.Cameras_PTGrey_RegisterReadError + exception.Message, new object[0]);
            }
            // The 8 bytes are the two header words, and the total must fit in the flash. A 10-byte
            // stream needs 18 bytes, which rounds up to 5 words.
            uint byteCount = (uint)(ms.Length + 8);
            if (byteCount > GetDataFlashSize(cam))
            {
                return Report.Error(Common.Resources.Errors.Cameras_PTGrey_InsufficientMemory, new object[0]);
            }
            uint wordCount = (byteCount + 3) / 4;
            uint address = (uint)(0xf0000000 + (flashOffset * 4));
            byte[] buffer = ms.GetBuffer();
            uint[] registerValue = new uint[wordCount];
            registerValue[0] = FLASH_ID;
            registerValue[1] = Convert.ToUInt32(ms.Length);
            // The payload is copied in after the header; the destination offset 8 is in bytes, so
            // it lands at word index 2.
            Buffer.BlockCopy(buffer, 0, registerValue, 8, (int)ms.Length);
            try
            {
                cam.WriteRegisterBlock(0xffff, address, registerValue);
            }
            catch (FC2Exception exception2)
            {
                return Report.Error(Common.Resources.Errors.Cameras_PTGrey_RegisterWriteError + exception2.Message, new object[0]);
            }
            // After the block write, bit 0x2000000 is set in the control register by
            // read-modify-write.
            uint flashControl = cam.ReadRegister(REGISTER_DATA_FLASH);
            flashControl |= 0x2000000;
            cam.WriteRegister(REGISTER_DATA_FLASH, flashControl);
            return true;
        }

        internal static bool SetMonochroneF7Mode(ManagedCamera camera)
        {
            // The array order is the preference: the first format the camera supports wins.
            PixelFormat[] modes = new PixelFormat[] { PixelFormat.PixelFormatMono8, PixelFormat.PixelFormatMono16, PixelFormat.PixelFormatMono12 };
            return SetBestF7Mode(camera, modes);
        }

        /// <summary>
        /// Used by the white-balance methods before they touch the register.
        /// </summary>
        internal static bool SetColorF7Mode(ManagedCamera camera)
        {
            PixelFormat[] modes = new PixelFormat[] { PixelFormat.PixelFormatBgr, PixelFormat.PixelFormatRgb8, PixelFormat.PixelFormatRgb, PixelFormat.PixelFormatRaw8, PixelFormat.PixelFormatRaw16 };
            return SetBestF7Mode(camera, modes);
        }

        private static bool SetBestF7Mode(ManagedCamera camera, PixelFormat[] modes)
        {
            if (camera == null)
            {
                return false;
            }
            // The sentinel values are overwritten by GetVideoModeAndFrameRate. Only a camera
            // already in Format7 with Mode0 supported is changed.
            VideoMode customVideoMode = VideoMode.NumberOfVideoModes;
            FrameRate customFrameRate = FrameRate.NumberOfFrameRates;
            camera.GetVideoModeAndFrameRate(ref customVideoMode, ref customFrameRate);
            if (customVideoMode != VideoMode.VideoModeFormat7)
            {
                return false;
            }
            bool pSupported = false;
            Format7Info format7Info = camera.GetFormat7Info(Mode.Mode0, ref pSupported);
            if (!pSupported)
            {
                return false;
            }
            for (int i = 0; i < modes.Length; i++)
            {
                // A format counts as supported only when all of its bits are set in the Mode0
                // pixel format mask.
                if ((format7Info.pixelFormatBitField & ((uint)modes[i])) == ((uint)modes[i]))
                {
                    return SetF7Mode(camera, modes[i]);
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the current Format7 image settings and packet percentage and changes only the
        /// pixel format. The result is true whenever the configuration read succeeds, because an
        /// exception from the set call is caught.
        /// </summary>
        internal static bool SetF7Mode(ManagedCamera camera, PixelFormat mode)
        {
            Format7ImageSettings imageSettings = new Format7ImageSettings();
            uint pPacketSize = 0;
            float pPercentage = 0.0f;
            camera.GetFormat7Configuration(imageSettings, ref pPacketSize, ref pPercentage);
            imageSettings.pixelFormat = mode;
            try
            {
                camera.SetFormat7Configuration(imageSettings, pPercentage);
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Snapshots a camera's video state when constructed, for use in a using block. Its Dispose
        /// writes that state back, so code inside the block can stop video and change the pixel
        /// format. A null camera makes both steps do nothing.
        /// </summary>
        protected internal class CameraState : IDisposable
        {
            private readonly CameraPTGrey camera;
            private readonly bool isVideoRunning;
            private readonly VideoMode mode;
            private readonly FrameRate frameRate;
            private readonly Format7ImageSettings imageSettings;
            private readonly float percentSpeed;
            private readonly uint packetSize;

            public CameraState(CameraPTGrey _camera)
            {
                this.camera = _camera;
                if (this.camera != null)
                {
                    this.isVideoRunning = this.camera.IsVideoRunning();
                    // These are only initial values for the by-ref call, which replaces them with
                    // the camera's actual mode and frame rate.
                    this.mode = VideoMode.VideoModeFormat7;
                    this.frameRate = FrameRate.FrameRateFormat7;
                    this.camera.camera.GetVideoModeAndFrameRate(ref this.mode, ref this.frameRate);
                    this.imageSettings = new Format7ImageSettings();
                    if (this.mode == VideoMode.VideoModeFormat7)
                    {
                        // Format7 settings are captured only in Format7. In other modes the mode
                        // and frame rate alone are enough to restore.
                        this.camera.camera.GetFormat7Configuration(this.imageSettings, ref this.packetSize, ref this.percentSpeed);
                    }
                }
            }

            public void Dispose()
            {
                if (this.camera != null)
                {
                    // Video is stopped before any configuration is restored, and it is restarted
                    // only if it was running when the snapshot was taken.
                    this.camera.StopVideo();
                    if (this.mode == VideoMode.VideoModeFormat7)
                    {
                        this.camera.camera.SetFormat7Configuration(this.imageSettings, this.percentSpeed);
                    }
                    else
                    {
                        this.camera.camera.SetVideoModeAndFrameRate(this.mode, this.frameRate);
                    }
                    if (this.isVideoRunning)
                    {
                        this.camera.StartVideo();
                    }
                }
            }
        }
    }
}
