/*
 * Abstract base for camera devices. Subclasses supply identity, connection, exposure limits and
 * scan capture. The base gives defaults for optional features, converts exposure between a float
 * in milliseconds and display text, and builds a list of exposure choices from the subclass's
 * range and the projector refresh rate.
 */
using Common;
using Common.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using AdvanceEngine.Properties;

namespace AdvanceEngine
{
    internal abstract class Camera
    {
        internal string cameraID { get; private set; }
        internal string alias { get; set; }
        internal Camera(string _cameraID)
        {
            // alias starts equal to the ID; later code can change alias while cameraID stays
            // fixed.
            cameraID = alias = _cameraID;
        }

        internal virtual bool IsColor()
        {
            return false;
        }

        internal virtual bool PreCaptureScanImage()
        {
            return true;
        }

        internal virtual bool PostCaptureScanImage()
        {
            return true;
        }

        /// <summary>
        /// Default leaves whiteBalance unchanged and reports success.
        /// </summary>
        internal virtual bool UpdateWhiteBalance(ref uint whiteBalance)
        {
            return true;
        }

        internal virtual bool SupportsVideo()
        {
            return true;
        }

        internal virtual bool StartVideo()
        {
            return true;
        }

        internal virtual bool StopVideo()
        {
            return true;
        }

        internal virtual bool IsVideoRunning()
        {
            return false;
        }

        internal virtual bool SupportsDataFlash()
        {
            return false;
        }

        /// <summary>
        /// Default ignores the stream and returns true, while SupportsDataFlash returns false.
        /// </summary>
        internal virtual bool DataFlashWrite(System.IO.MemoryStream ms)
        {
            return true;
        }

        internal virtual bool DataFlashRead(System.IO.MemoryStream ms)
        {
            return true;
        }

        internal virtual string GetExposure()
        {
            // An exposureTime of 12.5 gives "12.50" followed by the millisecond unit text,
            // formatted in the current culture.
            return $"{exposureTime.ToString("0.00")}{Messages.Unit_Millisecond}";
        }

        internal virtual bool SetExposure(string value)
        {
            // TrimEnd removes any trailing characters found in the unit text, in any order, not
            // just the exact suffix. This lets GetExposure's output parse back.
            value = value.TrimEnd(Messages.Unit_Millisecond.ToCharArray());

            float f;
            // On a parse failure, exposureTime is unchanged. A parsed value is stored without
            // checking it against the min or max exposure.
            if (float.TryParse(value, out f))
            {
                exposureTime = f;
                return true;
            }

            return false;
        }

        internal virtual List<string> GetValidTextureExposures()
        {
            double min = 0;
            double max = 0;
            double current = 0;

            // If the subclass cannot report its range, the result is an empty list rather than
            // null.
            if (!GetExposureInfo(ref min, ref current, ref max))
            {
                return new List<string>();
            }

            List<double> exposures = Utility.GetExposureSteps(min, max, Settings.Default.Projectors_RefreshRate);
            List<string> exposuresAsStrings = new List<string>();
            foreach (var exposure in exposures)
            {
                // Uses the same format as GetExposure, so each entry parses back through
                // SetExposure.
                exposuresAsStrings.Add($"{exposure.ToString("0.00")}{Messages.Unit_Millisecond}");
            }
            return exposuresAsStrings;
        }

        internal abstract string makeName { get; }

        internal abstract string model { get; }

        internal abstract string serial { get; }

        internal abstract System.Drawing.Size resolution { get; }

        internal abstract bool Connect();

        internal abstract bool Disconnect();

        internal abstract bool IsConnected();

        internal abstract bool AreSettingsEqual(Camera camera);

        internal abstract bool CopySettingsTo(Camera camera);

        internal abstract float minExposureTime { get; }
        internal abstract float maxExposureTime { get; }

        internal abstract float exposureTime { get; set; }

        internal abstract bool GetExposureInfo(ref double min, ref double current, ref double max);

        internal abstract bool EnterScanMode(int numImages);

        internal abstract bool CaptureImages();

        /// <summary>
        /// A call with no arguments binds to the parameterless overload above, so this overload's
        /// default value applies only when the argument is given explicitly.
        /// </summary>
        internal abstract bool CaptureImages(bool color = false);

        internal abstract bool LeaveScanMode();

        internal abstract List<Image> GetImages();

        internal abstract bool CaptureVideoImage(ref Bitmap bmp);
    }
}
