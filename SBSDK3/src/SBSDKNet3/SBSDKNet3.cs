using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;

namespace SBSDKNet3
{
    /// <summary>
    /// Represents a vector in 3D space.
    /// </summary>
    public class SBVector
    {
        /// <summary>
        /// [in] Coordinate of the vector along the x-axis. 
        /// </summary>
        public float x;
        /// <summary>
        /// [in] Coordinate of the vector along the y-axis. 
        /// </summary>
        public float y;
        /// <summary>
        /// [in] Coordinate of the vector along the z-axis. 
        /// </summary>
        public float z;

        /// <summary>
        /// [in] Constructs an SBVector object from its coordinates. 
        /// </summary>
        public SBVector(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// [in] Constructs an SBVector object with the zero vector. 
        /// </summary>
        public SBVector()
        {
            this.z = 0;
            this.y = 0;
            this.x = 0;
        }
    }

    /// <summary>
    /// Represents a texture coordinate.
    /// </summary>
    public class SBUv
    {
        /// <summary>
        /// [in] Coordinate along the u-axis. 
        /// </summary>
        public float u;
        /// <summary>
        /// [in] Coordinate along the v-axis. 
        /// </summary>
        public float v;

        /// <summary>
        /// [in] Constructs an SBUv object from its coordinates. 
        /// </summary>
        public SBUv(float u, float v)
        {
            this.u = u;
            this.v = v;
        }

        /// <summary>
        /// [in] Constructs an SBUv object with the zero coordinates. 
        /// </summary>
        public SBUv()
        {
            this.v = 0;
            this.u = 0;
        }
    }

    /// <summary>
    /// Represents an (r,g,b) color.
    /// </summary>
    public class SBColor
    {
        /// <summary>
        /// [in] The red component of the color. 
        /// </summary>
        public int r;
        /// <summary>
        /// [in] The green component of the color. 
        /// </summary>
        public int g;
        /// <summary>
        /// [in] The blue component of the color. 
        /// </summary>
        public int b;

        /// <summary>
        /// [in] Constructs an SBColor object from rgb components. 
        /// </summary>
        public SBColor(int r, int g, int b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        /// <summary>
        /// [in] Constructs an SBColor object with the black color. 
        /// </summary>
        public SBColor()
        {
            this.b = 0;
            this.g = 0;
            this.r = 0;
        }
    }

    /// <summary>
    /// Represents a triangular face of a mesh.
    /// </summary>
    public class SBFace
    {
        /// <summary>
        /// [in] The first vertex of the face. 
        /// </summary>
        public int v0;
        /// <summary>
        /// [in] The second vertex of the face. 
        /// </summary>
        public int v1;
        /// <summary>
        /// [in] The third vertex of the face. 
        /// </summary>
        public int v2;

        /// <summary>
        /// [in] Constructs an SBFace object from vertex coordinates. 
        /// </summary>
        public SBFace(int v1, int v2, int v3)
        {
            v0 = v1;
            this.v1 = v2;
            this.v2 = v3;
        }

        /// <summary>
        /// [in] Constructs an SBFace object of all-zero vertices. 
        /// </summary>
        public SBFace()
        {
            v0 = 0;
            v1 = 0;
            v2 = 0;
        }
    }

    /// <summary>
    /// Provides information about a device.
    /// </summary>
    public class SBDeviceInfo
    {
        /// <summary>
        /// [in] The device serial number. 
        /// </summary>
        public string serial;
        /// <summary>
        /// [in] The device type. 
        /// </summary>
        public int type;

        /// <summary>
        /// [in] Creates an SBDeviceInfo object. 
        /// </summary>
        public SBDeviceInfo()
        {
            this.type = 0;
        }
    }

    /// <summary>
    /// Provides parameters to control the processing of a captured image set to generate a mesh.
    /// </summary>
    public class SBProcessParams
    {
        /// <summary>
        /// [in] Determines the desired cleanup action after a triangular mesh is generated. 
        /// </summary>
        public SBScanCleanupEnums cleanup = SBScanCleanupEnums.STANDARD;
        /// <summary>
        /// [in] Determines the type of scan output to generate. 
        /// </summary>
        public SBScanTypeEnums scanType = SBScanTypeEnums.MESH;

        /// <summary>
        /// [in] Creates an SBProcessParams object. 
        /// </summary>
        public SBProcessParams()
        {
        }
    }

    /// <summary>
    /// Provides optional capture parameters to control the capture of a set of images to create a triangular mesh.
    /// </summary>
    public class SBCaptureParams
    {
        /// <summary>
        /// [in] Determines whether texture will be captured during mesh capture. 
        /// </summary>
        public bool textureEnable;
        /// <summary>
        /// [in] Determines the capture exposure of the texture camera, if enabled. 
        /// </summary>
        public double textureExposure;

        /// <summary>
        /// [in] Constructs an SBCaptureParams object. 
        /// </summary>
        public SBCaptureParams()
        {
            this.textureEnable = true;
            this.textureExposure = 0;
        }
    }

    /// <summary>
    /// Represents a FlexScan image captured by FlexScan hardware.
    /// </summary>
    public partial class SBImage : IDisposable
    {
        internal unsafe void* pSBImg;

        /// <summary>
        /// [in] Nullary constructor. 
        /// </summary>
        public unsafe SBImage()
        {
            this.pSBImg = null;
        }

        /// <summary>
        /// [in] Gets the width of the image in pixels. 
        /// </summary>
        public unsafe int width()
        {
            // GC.KeepAlive after each native call keeps this wrapper reachable until the call
            // returns, so a finalizer cannot free the native image while the call still reads it.
            uint returnValue = SBSDK3.SBImage.width((SBSDK3.SBImage*)pSBImg);
            GC.KeepAlive(this);
            return (int)returnValue;
        }

        /// <summary>
        /// [in] Gets the height of the image in pixels. 
        /// </summary>
        public unsafe int height()
        {
            uint returnValue = SBSDK3.SBImage.height((SBSDK3.SBImage*)pSBImg);
            GC.KeepAlive(this);
            return (int)returnValue;
        }

        /// <summary>
        /// [in] Gets the size of the buffer containing the image. 
        /// </summary>
        public unsafe int size()
        {
            int returnValue = (int)SBSDK3.SBImage.size((SBSDK3.SBImage*)pSBImg);
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// [in] Gets the number of bytes used per pixel of the image. 
        /// </summary>
        public unsafe int bytePerPixel()
        {
            uint returnValue = SBSDK3.SBImage.bytePerPixel((SBSDK3.SBImage*)pSBImg);
            GC.KeepAlive(this);
            return (int)returnValue;
        }

        /// <summary>
        /// [in] Gets the data buffer containing the image. 
        /// </summary>
        public unsafe byte[] data()
        {
            byte[] arr;
            // The managed copy is sized from size(), so the native buffer must hold at least that
            // many bytes; a zero size yields an empty array.
            int size = this.size();

            arr = new byte[size];

            IntPtr ptr;
            unsafe
            {
                byte* retArr = (SBSDK3.SBImage.data((SBSDK3.SBImage*)pSBImg));

                ptr = new IntPtr(retArr);
            }

            // The bytes are copied into a managed array, so the result stays valid after this
            // image is disposed.
            Marshal.Copy(ptr, arr, 0, size);
            GC.KeepAlive(this);
            return arr;
        }

        /// <summary>
        /// [in] Gets the ID of the camera that captured this image. 
        /// </summary>
        public unsafe SBCameraIDEnums CameraID()
        {
            SBSDK3.SBCameraIDEnums returnValue = SBSDK3.SBImage.CameraID((SBSDK3.SBImage*)pSBImg);
            GC.KeepAlive(this);
            return (SBCameraIDEnums)returnValue;
        }
        /// <summary>
        /// In the finalizer path only FinalizeNative runs, and it is wrapped so that a
        /// corrupted-state exception raised by native teardown can still be caught.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
               this.ReleaseNative();
            }
            else
            {
                try
                {
                    this.FinalizeNative();
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Dispose(true) releases the native image now, and SuppressFinalize stops the finalizer
        /// from releasing it a second time.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);    
        }
    }

    /// <summary>
    /// Handle type for accessing the captured images of a scan.
    /// </summary>
    public partial class SBScan : IDisposable
    {
        internal unsafe void* pSBScan;

        /// <summary>
        /// [in] Nullary constructor. 
        /// </summary>
        public SBScan()
        {
        }

        /// <summary>
        /// Same dispose pattern as SBImage: an explicit Dispose releases natively, while the
        /// finalizer path goes through FinalizeNative.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
               this.ReleaseNative();
            }
            else
            {
                try
                {
                    this.FinalizeNative();
                }
                finally
                {
                }
            }

        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);    
        }
    }

    /// <summary>
    /// Represents a rigid transformation in 3D Euclidean space.
    /// </summary>
    /// <remarks>
    /// The transformation is represented as a 4x4 row-major matrix where the upper-left 3x3 block represents the rotation and the upper-right 1x3 block represents the translation.
    /// <pre>
    /// </pre>
    /// | R11  R12  R13 | T1 |
    /// | R21  R22  R23 | T2 |
    /// | R31  R32  R33 | T3 |
    ///  |   0    0    0 |  1 |
    /// <pre>
    /// </pre>
    /// </remarks>
    public class SBTransform : IDisposable
    {
        internal unsafe void* pSBTransform;

        /// <summary>
        /// [in] Size of transformation matrix (in floats). 
        /// </summary>
        private static int MAT_SIZE = 16;

        /// <summary>
        /// The native object is destroyed in two steps, its destructor first and then its 64-byte
        /// block, which matches the declared native SBTransform size. A null pointer skips both
        /// steps.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SBSDK3.SBTransform* __this = (SBSDK3.SBTransform*)this.pSBTransform;
            if (__this != null)
            {
                SBSDK3.SBTransform.__dtor(__this);
                // The byte count passed here has to match the native struct size of 64, the same
                // as MAT_SIZE 16 floats times 4 bytes.
                NativeHeap.Delete(__this, 64uL);
                this.pSBTransform = null;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This repeats ReleaseNative step for step, so a transform is freed the same way whether
        /// it is disposed or finalized.
        /// </summary>
        private unsafe void FinalizeNative()
        {
            SBSDK3.SBTransform* __this = (SBSDK3.SBTransform*)this.pSBTransform;
            if (__this != null)
            {
                SBSDK3.SBTransform.__dtor(__this);
                NativeHeap.Delete(__this, 64uL);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// ReleaseNative clears the pointer after release, and SuppressFinalize in Dispose() keeps
        /// the finalizer from running afterwards.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseNative();
            }
            else
            {
                try
                {
                    this.FinalizeNative();
                }
                finally
                {
                }
            }

        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);    
        }
    }

    /// <summary>
    /// Represents a triangular mesh consisting of vertices, face indices, vertex colors, normals and optionally uv texture coordinates and face colors.
    /// </summary>
    public partial class SBMesh : IDisposable
    {
        internal unsafe void* pSBMesh;

        /// <summary>
        /// [in] Nullary Constructor. 
        /// </summary>
        public unsafe SBMesh()
        {
            this.pSBMesh = null;
        }

        /// <summary>
        /// [in] Gets the number of vertices in the mesh. 
        /// </summary>
        public unsafe int getNumVertices()
        {
            int returnValue = (int)SBSDK3.SBMesh.getNumVertices((SBSDK3.SBMesh*)pSBMesh);
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// [in] Gets the number of faces in the mesh. 
        /// </summary>
        public unsafe int getNumFaces()
        {
            int returnValue = (int)SBSDK3.SBMesh.getNumFaces((SBSDK3.SBMesh*)pSBMesh);
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// [in] Gets the number of vertex colors in the mesh. 
        /// </summary>
        public unsafe int getNumVertexColors()
        {
            int returnValue = (int)SBSDK3.SBMesh.getNumVertexColors((SBSDK3.SBMesh*)pSBMesh);
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// [in] Gets the number of normals in the mesh. 
        /// </summary>
        public unsafe int getNumNormals()
        {
            int returnValue = (int)SBSDK3.SBMesh.getNumNormals((SBSDK3.SBMesh*)pSBMesh);
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// [in] Gets the number of uv texture coordinates in the mesh (if any). 
        /// </summary>
        public unsafe int getNumUVs()
        {
            int returnValue = (int)SBSDK3.SBMesh.getNumUVs((SBSDK3.SBMesh*)pSBMesh);
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// [in] Applies a transformation to the mesh. 
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool applyTransform(SBTransform transform)
        {
            // The transform's native pointer goes straight to the native call. A null transform
            // argument throws NullReferenceException before any native call is made.
            SBSDK3.SBMesh* __this = (SBSDK3.SBMesh*)this.pSBMesh;
            bool returnValue;

            SBSDK3.SBTransform* param0 = (SBSDK3.SBTransform*)transform.pSBTransform;
            returnValue = SBSDK3.SBMesh.applyTransform((SBSDK3.SBMesh*)__this, (SBSDK3.SBTransform*)param0);
            // Only this mesh is kept alive here; the transform argument is not covered by a
            // KeepAlive.
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// Same dispose pattern as the other native handles: ReleaseNative when disposing,
        /// FinalizeNative from the finalizer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
               this.ReleaseNative();
            }
            else
            {
                try
                {
                    this.FinalizeNative();
                }
                finally
                {
                }
            }

        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);    
        }
    };

    public partial class SBCalib : IDisposable
    {
        internal unsafe void* pSBCalib;


        /// <summary>
        /// [in] Sets the z-filter range.
        /// </summary>
        /// <remarks>
        /// Only triangles of the final scan mesh that have a z-coordinate value within the range will be saved.
        /// </remarks>
        public unsafe void setZFilter(float zNear, float zFar)
        {
            SBSDK3.SBCalib.setZFilter((SBSDK3.SBCalib*)pSBCalib, zNear, zFar);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// [in] Sets the calibration board size to a custom value (in mm).
        /// </summary>
        public unsafe void setCalibBoardSize(float boardSize)
        {
            SBSDK3.SBCalib.setCalibBoardSize((SBSDK3.SBCalib*)pSBCalib, boardSize);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Same dispose pattern as the other native handles in this file.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
               this.ReleaseNative();
            }
            else
            {
                try
                {
                    this.FinalizeNative();
                }
                finally
                {
                }
            }

        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);    
        }
    }

    /// <summary>
    /// Represents an event triggered by the projector.
    /// </summary>
    public class SBEventMessage
    {
        /// <summary>
        /// Nullary Constructor. 
        /// </summary>
        public SBEventMessage()
        {
        }
    };

    /// <summary>
    /// Represents an error event triggered by the device.
    /// </summary>
    public class SBErrorEventMessage : SBEventMessage
    {
        /// <summary>
        /// [in] The error code (zero if no error). 
        /// </summary>
        public int errorCode;
    };
    /// <summary>
    /// Event message carrying which projector input fired; INPUT_END marks the end of the valid
    /// values rather than a real input.
    /// </summary>
    public class SBInputEventMessage : SBEventMessage
    {
        /// <summary>
        /// Represents an input event triggered by the projector.
        /// </summary>
        public enum SBInputEnums
        {
            INPUT1, 
            INPUT2,
            INPUT3,
            INPUT_END
        }

        /// <summary>
        /// [in] The projector input recieved. 
        /// </summary>
        public SBInputEnums input;
      
    };
    
    /// <summary>
    /// Represents the type of a scanner event, such as a device change or input received.
    /// </summary>
    public enum SBEventEnums
    {
      INPUT_EVENT,
      DEVICE_EVENT,
      ERROR_EVENT
    }
    /// <summary>
    /// Handler to deal with device notifications like device added or device removed.
    /// </summary>
    public interface SBEventHandler
    {
        /// <summary>
        /// [in] Event callback method that will be receive device events. 
        /// </summary>
        void onEventCalled(SBScanner scanner, SBEventEnums eventType, SBEventMessage message);
    }

    /// <summary>
    /// Represents an SBFactory object to create SBScanner from a given serial number.
    /// </summary>
    public class SBFactory
    {
        /// <summary>
        /// Nullary Constructor. 
        /// </summary>
        public SBFactory()
        {
        }
    };

    /// <summary>
    /// Provides access to a FlexScan camera system.
    /// </summary>
    /// <remarks>
    /// The SBScanner object can be obtained from an SBFactory object and given a serial number.
    /// </remarks>
    public partial class SBScanner : IDisposable
    {
        private unsafe SBSDK3.ISBScanner* scanner;

        /// <summary>
        /// Release is called on the scanner interface rather than deleting it, so native code owns
        /// the lifetime of the object.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            if (scanner != null)
            {
                SBSDK3.ISBScanner.Release(scanner);
                scanner = null;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// [in] Default parameters are used to generate a triangular mesh. 
        /// </summary>
        /// <remarks>
        /// This function triggers the projector and cameras to capture the pattern set. The resulting image set is used to process and generate a triangular mesh of the scanned object in the scanning area.
        /// </remarks>
        public unsafe SBStatus scan(out SBMesh outMesh)
        {
            SBProcessParams processParams = new SBProcessParams();
            SBCaptureParams captureParams = new SBCaptureParams();
            // The scan handle produced here is dropped without Dispose, so its native release is
            // left to finalization.
            SBScan inScan = null;
            return scan(out outMesh, out inScan, processParams, captureParams);
        }

        /// <summary>
        /// [in] Generates a triangular mesh from captured images. 
        /// </summary>
        /// <remarks>
        /// This function triggers the projector and cameras to capture the pattern set. The resulting SBScan handle is used to process the captured image set and generate a triangular mesh of the scanned object in the scanning area.
        /// </remarks>
        public unsafe SBStatus scan(out SBMesh outMesh, SBProcessParams processParams)
        {
            SBCaptureParams captureParams = new SBCaptureParams();
            SBScan inScan = null;
            return scan(out outMesh, out inScan, processParams, captureParams);
        }

        /// <summary>
        /// [in] Performs a scan and outputs the camera images. 
        /// </summary>
        public unsafe SBStatus scan(out SBMesh outMesh, SBProcessParams processParams, SBCaptureParams captureParams)
        {
            SBScan inScan = null;
            return scan(out outMesh, out inScan, processParams, captureParams);
        }

        /// <summary>
        /// [in] Performs an HDR scan using the default capture and process parameters. 
        /// </summary>
        public unsafe SBStatus scanHDR(out SBMesh outMesh, int numsteps, double interval)
        {
            SBProcessParams processParams = new SBProcessParams();
            SBCaptureParams captureParams = new SBCaptureParams();
            SBScan inScan = null;
            return scanHDR(out outMesh, out inScan, numsteps, interval, processParams, captureParams);
        }


        /// <summary>
        /// [in] Performs an HDR scan using the default capture parameters. 
        /// </summary>
        public unsafe SBStatus scanHDR(out SBMesh outMesh, int numsteps, double interval, SBProcessParams processParams)
        {
            SBCaptureParams captureParams = new SBCaptureParams();
            SBScan inScan = null;
            return scanHDR(out outMesh, out inScan, numsteps, interval, processParams, captureParams);
        }

        /// <summary>
        /// [in] Performs an HDR scan and generates a triangular mesh. 
        /// </summary>
        public unsafe SBStatus scanHDR(out SBMesh outMesh, int numsteps, double interval, SBProcessParams processParams, SBCaptureParams captureParams)
        {
            SBScan inScan = null;
            return scanHDR(out outMesh, out inScan, numsteps, interval, processParams, captureParams);
        }

        /// <summary>
        /// [in] Returns true if the device has a texture camera. 
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool hasTextureCamera()
        {
            bool returnValue = SBSDK3.ISBScanner.hasTextureCamera(this.scanner);
            GC.KeepAlive(this);
            return returnValue;
        }

        /// <summary>
        /// [in] Gets the projector type used by this scanner. 
        /// </summary>
        public unsafe GigE_ProjectorTypeEnums getProjectorType()
        {
            SBSDK3.GigE_ProjectorTypeEnums returnValue = SBSDK3.ISBScanner.getProjectorType(scanner);
            GC.KeepAlive(this);
            return (GigE_ProjectorTypeEnums)returnValue;
        }

        /// <summary>
        /// [in] Writes pattern sequence to the projector flash memory. 
        /// </summary>
        public SBStatus writeProjectPatternsToFlash(List<List<String>> patternFiles, List<uint> bitDepths, List<bool> directions)
        {
            // Both trailing flags default to false in this convenience overload.
            return writeProjectPatternsToFlash(patternFiles, bitDepths, directions, false, false);
        }

        /// <summary>
        /// Only the library can create this wrapper. It takes over the native interface pointer,
        /// which is released in ReleaseNative.
        /// </summary>
        internal unsafe SBScanner(SBSDK3.ISBScanner* scanner)
        {
            this.scanner = scanner;
        }

        /// <summary>
        /// There is no finalizer branch here, so an undisposed scanner is never released by this
        /// class.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
               this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);    
        }

        /// <summary>
        /// Managed and native handler pairs are both held by this object, so the managed handlers
        /// stay reachable while native code may still call back into them.
        /// </summary>
        SBScanHandler mCaptureHandler_m;
        SBEventHandler mEventHandler_m;
        unsafe void* 
		mCaptureHandler_um;
        unsafe void* 
		mEventHandler_um;
		
    };

    /// <summary>
    /// Represents the type of a projector color.
    /// </summary>
    public enum SBProjectorColorEnums
    {
        /// <summary>
        /// [in] The color is off. 
        /// </summary>
        OFF = 0,
        /// <summary>
        /// [in] The color is red. 
        /// </summary>
        RED = 1,
        /// <summary>
        /// [in] The color is green. 
        /// </summary>
        GREEN = 2,
        /// <summary>
        /// [in] The color is blue. 
        /// </summary>
        BLUE = 4,
        /// <summary>
        /// [in] The color is white. 
        /// </summary>
        WHITE = 7
    }

    /// <summary>
    /// Represents the type of a projector pattern.
    /// </summary>
    public enum SBProjectorPatternEnums
    {
        /// <summary>
        /// [in] The pattern is a white pattern. 
        /// </summary>
        WHITE,
        /// <summary>
        /// [in] The pattern is a black pattern. 
        /// </summary>
        BLACK,
        /// <summary>
        /// [in] The pattern is a phase pattern. 
        /// </summary>
        PHASE,
        /// <summary>
        /// [in] The pattern is a focus pattern. 
        /// </summary>
        FOCUS,
    }
    public class SBProcess
    {
        public SBProcess()
        {
        }
    }

    /// <summary>
    /// UNKNOWN is -1, so the remaining values start at 0 in declaration order. The values are cast
    /// from the native enum, so the order must match it.
    /// </summary>
    public enum GigE_ProjectorTypeEnums
    {
        UNKNOWN = -1,
        HDMI,    
        LC3010,
        LC4500,
    }

}
