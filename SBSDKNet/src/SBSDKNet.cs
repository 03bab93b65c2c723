/*
 * Wraps a native scanner object and defines plain data holders for faces, device and file info,
 * resolutions, images and callback messages. SB allocates a block of unmanaged memory, hands it to
 * SBSDK.SB.Create and keeps the returned pointer. Most public methods forward straight through
 * that pointer, casting enums between the managed and native types. Dispose or the finalizer
 * destroys the native object and frees the block, so every forwarding call must happen before
 * disposal because each one dereferences sb.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace SBSDKNet
{
    /// <summary>
    /// Holds the three vertex indices of a triangle; the parameterless constructor leaves all three
    /// at zero.
    /// </summary>
    public class SBFace
    {
        public int[] vertices;

        public SBFace(int v1, int v2, int v3)
        {
            vertices = new[] { v1, v2, v3 };
        }

        public SBFace()
        {
            vertices = new int[3];
        }
    }

    public class SBDeviceInfo
    {
        public int serial;
        public string ip;
        public SBScannerType type;
    }

    public class SBFileInfo
    {
        public string name;
        public int size;
    }

    public class SBResolution
    {
        public int width;
        public int height;
    }

    public class SBImage
    {
        /// <summary>
        /// Number of pixels in width of the image
        /// </summary>
        public int width;
        /// <summary>
        /// Number of pixels in height of the image
        /// </summary>
        public int height;
        /// <summary>
        /// Bits per pixel of the image data
        /// </summary>
        public int bpp;
        public int camID;
        /// <summary>
        /// Number of bytes in data
        /// </summary>
        public int size;
        /// <summary>
        /// An image of mono, bayer or color pixel data depending on the connected device.
        /// </summary>
        public byte[] data;
        /// <summary>
        /// Max gray level in image
        /// </summary>
        public int maxData;
        /// <summary>
        /// Min gray level in image
        /// </summary>
        public int minData;

        /// <summary>
        /// Returns a copy with its own data array, so changing the copy's pixels leaves this image
        /// unchanged; all scalar fields are copied except size, which is recomputed.
        /// </summary>
        public SBImage deepCopy()
        {
            var img = new SBImage();

            img.width = width;
            img.height = height;

            // Byte count is computed from bpp, width and height rather than taken from size, rounding
            // bpp up to whole bytes first. For example, bpp 8 at 640x480 gives 1 * 480 * 640 =
            // 307200 bytes; bpp 12 gives 2 bytes per pixel, because (12 + 7) / 8 is 2.
            var dataBytes = (bpp + 7) / 8 * height * width;

            img.data = new byte[dataBytes];
            img.bpp = bpp;
            img.camID = camID;
            // size is set from the computed byte count, not copied, so the copy's size can differ
            // from the source's.
            img.size = dataBytes;

            // Array.CopyTo throws if data is longer than dataBytes and fails if data is null; a
            // shorter data leaves the remaining bytes zero.
            data.CopyTo(img.data, 0);

            img.maxData = maxData;
            img.minData = minData;

            return img;
        }
    }

    /// <summary>
    /// Pairs the SB wrapper that raised a message with the message type.
    /// </summary>
    public class SBCallbackMessage
    {
        public SB device;
        public SBMessageTypes type;

        public SBCallbackMessage(SB pDevice, SBMessageTypes type)
        {
            device = pDevice;
            this.type = type;
        }
    }

    public partial class SB : IDisposable
    {
        /// <summary>
        /// Signature for the native callback, which receives a pointer to a native message struct.
        /// </summary>
        private unsafe delegate void UnmanagedCallback(SBSDK.SBCallbackMessage* msg);

        /// <summary>
        /// Points into memory this object allocates with AllocHGlobal and must free itself; null
        /// means creation failed or the object was disposed.
        /// </summary>
        private unsafe SBSDK.SB* sb;
        private SBCallback mManagedCallback;
        private UnmanagedCallback mUnmanagedCallback;

        public unsafe SB()
        {
            // The raw block is sized to the native struct and exists before Create runs, so it
            // must be freed here if creation does not succeed.
            var pSB = (SBSDK.SB*)Marshal.AllocHGlobal(sizeof(SBSDK.SB)).ToPointer();

            try
            {
                sb = SBSDK.SB.Create(pSB);

            }
            finally
            {
                //if exception
                if (sb == null)
                {
                    Marshal.FreeHGlobal((IntPtr)pSB);
                }
            }

            // Keeping the delegate in a field keeps it reachable for as long as this object is.
            mUnmanagedCallback = unmanagedCallback;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both branches release the same way; the null check makes repeated Dispose calls
                // and a later finalizer run do nothing.
                if (sb != null)
                {
                    var pSB = sb;
                    // Destroy is given the block before it is freed, so this order must stay.
                    SBSDK.SB.Destroy(pSB);
                    Marshal.FreeHGlobal((IntPtr)pSB);
                    // Clearing the pointer prevents a second Destroy and FreeHGlobal on the same
                    // block.
                    sb = null;
                }
            }
            else
            {

                if (sb != null)
                {
                    var pSB = sb;
                    SBSDK.SB.Destroy(pSB);
                    Marshal.FreeHGlobal((IntPtr)pSB);
                    sb = null;
                }
            }
        }

        /// <summary>
        /// Releases the native object if Dispose was never called.
        /// </summary>
        ~SB()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The native memory is already released, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool connectDevice(int serial)
        {
            // Returns the native result; the return value is marked for marshaling as a one-byte
            // bool.
            return sb->connectDevice(serial);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool disconnect()
        {
            return sb->disconnect();
        }

        public unsafe int getStatus()
        {
            return sb->getStatus();
        }

        public unsafe int reInit()
        {
            return sb->reInit();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isConnected()
        {
            return sb->isConnected();
        }

        public unsafe SBScannerModel getScannerModel()
        {
            // The native value is cast without range checking, so an unknown code becomes an
            // undefined enum value.
            return (SBScannerModel)sb->getScannerModel();
        }

        public unsafe SBScannerType getScannerType()
        {
            return (SBScannerType)sb->getScannerType();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool isColor()
        {
            return sb->isColor();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool setCameraExposure(double exposureTime)
        {
            return sb->setCameraExposure(exposureTime);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool autoExposure(int xMin, int yMin, int xMax, int yMax,
            double minExposure, double maxExposure, int numSteps,
            [MarshalAs(UnmanagedType.U1)] bool autoProjectorBrightness)
        {
            return sb->autoExposure(xMin, yMin, xMax, yMax, minExposure, maxExposure, numSteps, autoProjectorBrightness);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool autoExposureCompactC()
        {
            return sb->autoExposureCompactC();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool setCameraGain(double val)
        {
            return sb->setCameraGain(val);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool setWhiteBalance(double red, double green, double blue)
        {
            return sb->setWhiteBalance(red, green, blue);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool autoWhiteBalance()
        {
            return sb->autoWhiteBalance();
        }
        
        public unsafe SBPixelFormat getHHTextureFormat()
        {
            return (SBPixelFormat)sb->getHHTextureFormat();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool setProjectorDelay(int delay)
        {
            return sb->setProjectorDelay(delay);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool setProjectorBrightness(double brightness)
        {
            return sb->setProjectorBrightness(brightness);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool setProjectorPattern(int pattern)
        {
            return sb->setProjectorPattern(pattern);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool setProjectorColor(int color)
        {
            return sb->setProjectorColor(color);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool getIsProjectorMultichannel()
        {
            return sb->getIsProjectorMultichannel();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool enableScannerEvent(SBScannerEventTypes scannerEvent,
            [MarshalAs(UnmanagedType.U1)] bool enable)
        {
            // Converting through int maps the managed enum to the native one by number, so both
            // must keep the same numbering.
            return sb->enableScannerEvent((SBSDK.SBScannerEventTypes)(int)scannerEvent, enable);
        }

        /// <summary>
        /// calibration data must be read from hand held
        /// </summary>
        public unsafe int getCalibrationSize()
        {
            // Gives the byte count to pass to readCalibration and the minimum length of its data
            // array.
            return sb->getCalibrationSize();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool readCalibration(byte[] data, int size)
        {
            // Temporary unmanaged buffer of size bytes, filled by the native read and then copied
            // into data.
            var p = (byte*)Marshal.AllocHGlobal(new IntPtr(size)).ToPointer();
            var retVal = sb->readCalibration(p, size);
            // Only a successful read is copied out; on failure data is left untouched.
            if (retVal)
            {
                var buf = new IntPtr(p);

                Marshal.Copy(buf, data, 0, size);
            }

            // The temporary buffer is freed whether the read succeeded or not.
            Marshal.FreeHGlobal((IntPtr)p);

            return retVal;
        }
    }
}
