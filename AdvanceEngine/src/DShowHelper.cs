/*
 * Static helpers that list DirectShow video devices and read or set properties of an open
 * CameraControl. GetCameraList marks devices already claimed by a scanner as BUSY and test-opens
 * the others to mark them FREE. The property helpers bind the control's moniker to an IBaseFilter
 * on each call and query a COM interface on it: IAMCameraControl for exposure and
 * IAMVideoCompression for the key-frame rate. Every failure is caught and shows up as a false
 * result or is ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;

using DirectShowLib;
using Basler.Pylon;
using Camera_NET;

namespace AdvanceEngine
{
    class DShowHelper
    {
        /// <summary>
        /// Builds a Basler Pylon camera object from the given id; it is unrelated to the DirectShow
        /// calls below.
        /// </summary>
        internal static Basler.Pylon.Camera GetCamera(String cameraID)
        {
            Basler.Pylon.Camera camera = new Basler.Pylon.Camera(cameraID);
            return camera;
        }

        internal static List<CameraInformation> GetCameraList()
        {
            int numScanners = PluggableScannerBase.ScannerManager.NumScanners;
            List<String> busyCameras = new List<string>();                            
            for (int i = 0; i < numScanners; i++)
            {
                PluggableScannerBase.Scanner s = PluggableScannerBase.ScannerManager.GetScannerByIndex(i);
                // Busy names are compared with the "DShow::"+path ids built below, so a device
                // counts as busy only when a scanner reports it under that exact id.
                busyCameras.AddRange(s.GetCameraNames());
            }

            List<CameraInformation> cameraInformation = new List<CameraInformation>();

            CameraChoice cameraChoice = new CameraChoice();
            cameraChoice.UpdateDeviceList();

            List<DirectShowLib.DsDevice> devices = cameraChoice.Devices;
            for (int i = 0; i < devices.Count; i++)
            {
                CameraInformation info = new CameraInformation();
                CameraControl cameraControl = new CameraControl();
                try
                {

                    DirectShowLib.DsDevice d = devices[i];
                    info.id = "DShow::" + devices[i].DevicePath;
                    info.description = d.Name;
                    bool isBusy = (busyCameras.IndexOf(info.id) != -1);
                    if (isBusy)
                    {
                        info.status = CameraInformation.Status.BUSY;
                    }
                    else
                    {
                        // A free device is listed only if it opens; when SetCamera throws, the
                        // catch skips Add and the device is left out of the result.
                        cameraControl.SetCamera(d.Mon, null);
                        info.status = CameraInformation.Status.FREE;
                    }

                    cameraInformation.Add(info);
                }
                catch
                {
                }
                finally
                {
                    // Closes the probe control on every iteration, whether or not the device
                    // opened, so the device is not held after listing.
                    cameraControl.CloseCamera();
                }
            }

            return cameraInformation;
        }

        #region [Camera Functions...]

        internal static bool GetFrameRate(CameraControl cameraControl, out float fr)
        {
            fr = 0;
            try
            {
                object o = (object)null;
                Guid guid = typeof(IBaseFilter).GUID;
                cameraControl.Moniker.BindToObject((IBindCtx)null, (IMoniker)null, ref guid, out o);
                IBaseFilter baseFilter = (IBaseFilter)o;


                // When the filter lacks this interface, the cast yields null and the next call
                // throws, which the catch reports as false with fr at 0.
                IAMVideoCompression videoCompression = baseFilter as IAMVideoCompression;

                int frames = 0;
                videoCompression.get_KeyFrameRate(ref frames);
                fr = frames;
            }
            catch
            {
                return false;
            }

            return true;
        }


        internal static bool GetExposure(CameraControl cameraControl, out int min, out int max, out int current)
        {
            min = max = 0;
            // Starting at int.MinValue lets a caller tell a failed read apart from a real current
            // value; min and max fall back to 0.
            current = int.MinValue;
            try
            {
                object o = (object)null;
                Guid guid = typeof(IBaseFilter).GUID;
                cameraControl.Moniker.BindToObject((IBindCtx)null, (IMoniker)null, ref guid, out o);
                IBaseFilter baseFilter = (IBaseFilter)o;


                {
                    IAMCameraControl camControl = baseFilter as IAMCameraControl;
                    int steppingDelta, defaultValue;
                    CameraControlFlags controlFlags;
                    // Both the range and the current value are read from the Exposure property; a
                    // filter without IAMCameraControl makes this throw, and the method returns
                    // false.
                    camControl.GetRange(CameraControlProperty.Exposure, out min, out max, out steppingDelta, out defaultValue, out controlFlags);
                    camControl.Get(CameraControlProperty.Exposure, out current, out controlFlags);
                }

            }
            catch
            {
                return false;
            }

            return true;
        }

        internal static void SetExposure(CameraControl cameraControl,  int value)
        {                        
            try
            {
                object o = (object)null;
                Guid guid = typeof(IBaseFilter).GUID;
                cameraControl.Moniker.BindToObject((IBindCtx)null, (IMoniker)null, ref guid, out o);
                IBaseFilter baseFilter = (IBaseFilter)o;


                {
                    IAMCameraControl camControl = baseFilter as IAMCameraControl;
                    // Forces manual mode along with the new value; any failure, including an
                    // out-of-range value, is silently ignored.
                    camControl.Set(CameraControlProperty.Exposure, value, CameraControlFlags.Manual);
                }

            }
            catch
            {
            }
        }

        internal static bool GetResolution(CameraControl cameraControl, out int width, out int height)
        {
            width = height = 0;
            try
            {
                // Reads the size the CameraControl reports; if it throws, width and height stay 0
                // and false is returned.
                width = cameraControl.Resolution.Width;
                height = cameraControl.Resolution.Height;
            }
            catch 
            {
                return false;
            }

            return true;
        }


        #endregion

    }
} //- namespace...
