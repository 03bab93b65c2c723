/*
 * Managed wrappers for a 3D scanner SDK: plain data classes for faces, devices, images and
 * settings, a small dense matrix type, and two classes that own native objects. SB keeps a native
 * SB pointer and SBMesh a native mesh pointer, and their methods pass that pointer with their
 * arguments to functions on Module1 and return the result. SB builds its native object in its
 * constructor, and Dispose or the finalizer destroys and deletes it, leaving the pointer null.
 * SBImage can copy itself or turn its raw bytes into a System.Drawing bitmap.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace SBSDKNet
{
	/// <summary>
	/// Holds three vertex indices in a fixed-length array; the parameterless constructor leaves all
	/// three at zero.
	/// </summary>
	public class SBFace
	{
		public int[] vertices;

		public SBFace(int v1, int v2, int v3)
		{
			// The field and the local get the same new array, so the three writes below fill
			// vertices.
			int[] array = (vertices = new int[3]);
			array[0] = v1;
			array[1] = v2;
			array[2] = v3;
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

	/// <summary>
	/// Dense matrix of doubles kept in a rectangular array of rows by cols; the arithmetic methods
	/// return new matrices, and the put methods overwrite this one.
	/// </summary>
	public class SBMatrix
	{
		public int rows;

		public int cols;

		public double[,] m_val;

		public SBMatrix(int row, int col)
		{
			rows = row;
			cols = col;
			m_val = new double[row, col];
		}

		/// <summary>
		/// Returns a reference into m_val, so a caller can assign through it, e.g. m.ElementRef(0,
		/// 1) = 2.5; an index outside rows or cols throws IndexOutOfRangeException.
		/// </summary>
		public ref double ElementRef(int row, int col)
		{
			return ref m_val[row, col];
		}

		/// <summary>
		/// The result takes this matrix's shape, and each entry sums m_val[row,k] *
		/// matrix.m_val[k,col] for k from 0 to cols-1. For [[1,2],[3,4]] times the 2x2 identity,
		/// entry [1,0] is 3*1 + 4*0 = 3. The argument must have at least cols rows and cols
		/// columns, or indexing throws.
		/// </summary>
		public SBMatrix multiply(SBMatrix matrix)
		{
			checked
			{
				SBMatrix sBMatrix = new SBMatrix(rows, cols);
				int row = 0;
				int rowCount = rows;
				int col;
				double sum;
				while (row < rowCount)
				{
					col = 0;
					int colCount = cols;
					while (col < colCount)
					{
						sum = 0.0;
						int k = 0;
						int kCount = cols;
						while (k < kCount)
						{
							sum = m_val[row, k] * matrix.m_val[k, col] + sum;
							k++;
							kCount = cols;
						}
						sBMatrix.m_val[row, col] = sum;
						col++;
						colCount = cols;
					}
					row++;
					rowCount = rows;
				}
				return sBMatrix;
			}
		}

		/// <summary>
		/// Element-wise sum in this matrix's shape; the argument must be at least rows by cols or
		/// indexing throws, and subtract below follows the same rule.
		/// </summary>
		public SBMatrix add(SBMatrix matrix)
		{
			checked
			{
				SBMatrix sBMatrix = new SBMatrix(rows, cols);
				int row = 0;
				int rowCount = rows;
				while (row < rowCount)
				{
					int col = 0;
					int colCount = cols;
					while (col < colCount)
					{
						sBMatrix.m_val[row, col] = m_val[row, col] + matrix.m_val[row, col];
						col++;
						colCount = cols;
					}
					row++;
					rowCount = rows;
				}
				return sBMatrix;
			}
		}

		public SBMatrix subtract(SBMatrix matrix)
		{
			checked
			{
				SBMatrix sBMatrix = new SBMatrix(rows, cols);
				int row = 0;
				int rowCount = rows;
				while (row < rowCount)
				{
					int col = 0;
					int colCount = cols;
					while (col < colCount)
					{
						sBMatrix.m_val[row, col] = m_val[row, col] - matrix.m_val[row, col];
						col++;
						colCount = cols;
					}
					row++;
					rowCount = rows;
				}
				return sBMatrix;
			}
		}

		/// <summary>
		/// Zeroes every element first, so no old value survives off the diagonal, then writes 1.0
		/// along the diagonal up to the shorter side; a 3x4 matrix gets ones at [0,0], [1,1] and
		/// [2,2] only.
		/// </summary>
		public void putIdentity()
		{
			putZero();
			int i = 0;
			int shorter;
			checked
			{
				int diagonalLength;
				do
				{
					int rowCount = rows;
					int colCount = cols;
					if (rowCount < colCount)
					{
						shorter = rowCount;
					}
					else
					{
						shorter = colCount;
					}
					diagonalLength = shorter;
					if (i >= diagonalLength)
					{
						break;
					}
					m_val[i, i] = 1.0;
					i++;
				}
				while (true);
			}
		}

		public void putZero()
		{
			checked
			{
				int row = 0;
				int rowCount = rows;
				int col;
				while (row < rowCount)
				{
					col = 0;
					int colCount = cols;
					while (col < colCount)
					{
						m_val[row, col] = 0.0;
						col++;
						colCount = cols;
					}
					row++;
					rowCount = rows;
				}
			}
		}

		/// <summary>
		/// Overwrites this matrix with matrix.m_val[col,row] for each element, so the argument must
		/// have at least cols rows and rows columns.
		/// </summary>
		public void putTranspose(SBMatrix matrix)
		{
			checked
			{
				int row = 0;
				int rowCount = rows;
				while (row < rowCount)
				{
					int col = 0;
					int colCount = cols;
					while (col < colCount)
					{
						m_val[row, col] = matrix.m_val[col, row];
						col++;
						colCount = cols;
					}
					row++;
					rowCount = rows;
				}
			}
		}
	}

	/// <summary>
	/// 4x4 matrix that starts as identity, because the base constructor only allocates zeros.
	/// </summary>
	public class SBTransform : SBMatrix
	{
		public SBTransform()
			: base(4, 4)
		{
			putIdentity();
		}
	}

	public class SBCameraCalibration
	{
		public double reprojectionError;

		public int imageHeight;

		public int imageWidth;

		public SBMatrix R;

		public SBMatrix T;

		public SBMatrix intCam1;

		public SBMatrix intCam2;

		public SBMatrix distCam1;

		public SBMatrix distCam2;

		public SBMatrix intCamB1;

		public SBMatrix intCamB2;

		public SBMatrix distCamB1;

		public SBMatrix distCamB2;

		public SBMatrix R1;

		public SBMatrix R2;

		public SBMatrix P1;

		public SBMatrix P2;

		public SBMatrix Q;

		/// <summary>
		/// Each matrix is allocated zero-filled in a fixed shape: 3x3 for R, R1, R2 and the four
		/// int matrices, 3x1 for T, 1x5 for the four dist matrices, 3x4 for P1 and P2, and 4x4 for
		/// Q.
		/// </summary>
		public SBCameraCalibration()
		{
			reprojectionError = 0.0;
			imageHeight = 0;
			imageWidth = 0;
			R = new SBMatrix(3, 3);
			T = new SBMatrix(3, 1);
			intCam1 = new SBMatrix(3, 3);
			intCam2 = new SBMatrix(3, 3);
			distCam1 = new SBMatrix(1, 5);
			distCam2 = new SBMatrix(1, 5);
			intCamB1 = new SBMatrix(3, 3);
			intCamB2 = new SBMatrix(3, 3);
			distCamB1 = new SBMatrix(1, 5);
			distCamB2 = new SBMatrix(1, 5);
			R1 = new SBMatrix(3, 3);
			R2 = new SBMatrix(3, 3);
			P1 = new SBMatrix(3, 4);
			P2 = new SBMatrix(3, 4);
			Q = new SBMatrix(4, 4);
		}
	}

	public class SBCalibrationInfo : IDisposable
	{
		public double minScanDepth;

		public double maxScanDepth;

		public double scaleFactorX;

		public double scaleFactorY;

		public double scaleFactorZ;

		public int boardWidth;

		public int boardHeight;

		public double boardPointDistance;

		public SBCameraCalibration cameraCalibration;

		/// <summary>
		/// The scale factors default to 1.0 and every other number to 0, and a fresh
		/// SBCameraCalibration is created for each instance.
		/// </summary>
		public SBCalibrationInfo()
		{
			cameraCalibration = new SBCameraCalibration();
			minScanDepth = 0.0;
			maxScanDepth = 0.0;
			scaleFactorX = 1.0;
			scaleFactorY = 1.0;
			scaleFactorZ = 1.0;
			boardWidth = 0;
			boardHeight = 0;
			boardPointDistance = 0.0;
		}

		private void releaseCalibration()
		{
			cameraCalibration = null;
		}

		/// <summary>
		/// Disposing only drops the reference, so cameraCalibration is null afterwards and later
		/// readers must check it; with disposing false nothing happens.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				releaseCalibration();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	public class SBExposure
	{
		public double cameraExposure;

		public double projectorBrightness;

		public SBExposure(double exp, double brightness)
		{
			cameraExposure = exp;
			projectorBrightness = brightness;
		}
	}

	public class SBScanParams
	{
		public float textureExposure;

		public bool reducedPattern;

		public float contrastTolerance;

		public float confidenceTolerance;

		public float degenerateCorrStepTol;

		public int snapDistanceOffset;

		public bool hotPixelCorrection;

		public int smoothing;

		public int erosion;

		public float smallComponentTol;

		public float degenerateTriTol;

		public float decimateOnScan;

		public bool pointsFiltered;

		public bool applyColorToVertex;

		public bool keepScanImages;

		public bool saveDebugBinary;

		public string debugImagePath;

		/// <summary>
		/// Every field gets an explicit default here, so a caller who changes a few fields keeps
		/// these values for the rest.
		/// </summary>
		public SBScanParams()
		{
			textureExposure = 0f;
			reducedPattern = false;
			contrastTolerance = 5f;
			confidenceTolerance = 0f;
			degenerateCorrStepTol = 2.1f;
			snapDistanceOffset = 1;
			hotPixelCorrection = true;
			smoothing = 1;
			erosion = 1;
			smallComponentTol = 0.0008f;
			degenerateTriTol = 2.3f;
			decimateOnScan = 100f;
			pointsFiltered = true;
			applyColorToVertex = false;
			keepScanImages = false;
			saveDebugBinary = false;
			debugImagePath = "";
		}
	}

	public class SBMarkerParams
	{
		public double markerCannyThreshold1;

		public double markerCannyThreshold2;

		public int markerCannyApertureSize;

		public bool markerApplyToneMapping;

		public double markerSizeThreshold;

		public SBMarkerParams()
		{
			markerCannyThreshold1 = 0.0;
			markerCannyThreshold2 = 2000.0;
			markerCannyApertureSize = 1;
			markerApplyToneMapping = true;
			markerSizeThreshold = 1.0;
		}
	}

	/// <summary>
	/// Raw camera image: data holds the pixel bytes, and deepCopy sets size to the byte count it
	/// allocates.
	/// </summary>
	public class SBImage
	{
		public int width;

		public int height;

		public int bpp;

		public int camID;

		public int size;

		public byte[] data;

		public int maxData;

		public int minData;

		public SBImage deepCopy()
		{
			checked
			{
				SBImage sBImage = new SBImage();
				sBImage.width = width;
				sBImage.height = height;
				byte[] array = null;
				// The byte count is bytes per pixel, bpp rounded up to whole bytes, times height times
				// width. For example, 24 bpp at 640x480 gives 3*480*640 = 921600, and 12 bpp gives 2
				// bytes per pixel. The product is unchecked, so a huge image wraps instead of throwing.
				int byteCount = unchecked(((bpp + 7) / 8 * height) * width);
				array = new byte[byteCount];
				sBImage.data = array;
				sBImage.bpp = bpp;
				sBImage.camID = camID;
				sBImage.size = byteCount;
				// CopyTo throws ArgumentException when data is longer than array, so data must not
				// hold more bytes than bpp, height and width imply.
				data.CopyTo(array, 0);
				sBImage.maxData = maxData;
				sBImage.minData = minData;
				return sBImage;
			}
		}

		/// <summary>
		/// 8 bpp gives a grey-scale indexed bitmap, 24 bpp an RGB one; rows are copied from data.
		/// </summary>
		public System.Drawing.Bitmap toBitmap()
		{
			// Any bpp other than 24 is treated as 8-bit indexed, one byte per pixel.
			System.Drawing.Imaging.PixelFormat format = bpp == 24 ? System.Drawing.Imaging.PixelFormat.Format24bppRgb : System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, format);
			if (bpp != 24)
			{
				// Entry i is set to grey level i, so each byte value shows as that brightness.
				System.Drawing.Imaging.ColorPalette palette = bitmap.Palette;
				for (int i = 0; i < 256; i++)
					palette.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
				bitmap.Palette = palette;
			}
			System.Drawing.Imaging.BitmapData bits = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, format);
			// row is the packed byte count of one line in data. Copying line by line lets each
			// line start at Scan0 + y*Stride, because Stride can be padded past it; at width 5 and
			// 24 bpp a line packs 15 bytes. Format24bppRgb stores bytes blue, green, red, and they
			// are copied unchanged.
			int row = width * (bpp == 24 ? 3 : 1);
			for (int y = 0; y < height; y++)
				Marshal.Copy(data, y * row, bits.Scan0 + y * bits.Stride, row);
			bitmap.UnlockBits(bits);
			return bitmap;
		}
	}

	/// <summary>
	/// Owns a native mesh through meshInstance; the finalizer and Dispose both release it through
	/// removeMesh.
	/// </summary>
	public class SBMesh : IDisposable
	{
		public IntPtr meshInstance;

		~SBMesh()
		{
			removeMesh();
		}

		/// <summary>
		/// Only a nonzero pointer is passed to the native remove, and the field is then zeroed, so
		/// repeat calls pass nothing further.
		/// </summary>
		private void removeMesh()
		{
			unsafe
			{
				if (meshInstance != IntPtr.Zero)
				{
					Module1.removeMesh((SBSDK.SBMesh*)(void*)meshInstance);
				}
				meshInstance = IntPtr.Zero;
			}
		}

		/// <summary>
		/// The count getters pass meshInstance unchanged to the native call, with no zero check
		/// here.
		/// </summary>
		public int getNumVertices()
		{
			unsafe
			{
				return Module1.getNumVertices((SBSDK.SBMesh*)(IntPtr)meshInstance);
			}
		}

		public int getNumNormals()
		{
			unsafe
			{
				return Module1.getNumNormals((SBSDK.SBMesh*)(IntPtr)meshInstance);
			}
		}

		public int getNumFaces()
		{
			unsafe
			{
				return Module1.getNumFaces((SBSDK.SBMesh*)(IntPtr)meshInstance);
			}
		}

		public int getNumVertexColors()
		{
			unsafe
			{
				return Module1.getNumVertexColors((SBSDK.SBMesh*)(IntPtr)meshInstance);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool clone(SBMesh dst)
		{
			unsafe
			{
				SBSDK.SBMesh* ptr = (SBSDK.SBMesh*)(IntPtr)meshInstance;
				return Module1.clone((SBSDK.SBMesh*)(IntPtr)dst.meshInstance, ptr);
			}
		}

		public IntPtr getIFS()
		{
			unsafe
			{
				IntPtr intPtr = (IntPtr)Module1.getIFS((SBSDK.SBMesh*)(IntPtr)meshInstance);
				return intPtr;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool create()
		{
			unsafe
			{
				return Module1.addMesh((SBSDK.SBMesh*)(IntPtr)meshInstance);
			}
		}

		/// <summary>
		/// Both branches call removeMesh, so disposing and finalizing release the mesh the same
		/// way.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				removeMesh();
				return;
			}
			removeMesh();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Pairs the SB wrapper that a message concerns with the message type.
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
		/// Native SB object owned by this wrapper; it is null when allocation returned null, and
		/// after destroySB or destroy.
		/// </summary>
		private unsafe SBSDK.SB* sb;

		private SBCallback mManagedCallback;

		private UnmanagedCallback mUnmanagedCallback;

		public SB()
		{
			unsafe
			{
				// Allocates 8 bytes with the native new, then constructs in place through
				// Module1.SB. num becomes 1 only after construction returns or when the pointer is
				// null, so if Module1.SB throws, finally deletes the raw allocation; otherwise sb
				// takes ownership.
				SBSDK.SB* ptr = (SBSDK.SB*)Module1.@new(8uL);
				int num = 0;
				try
				{
					if ((ulong)ptr != 0)
					{
						SBSDK.SB* result = Module1.SB(ptr);
						num = 1;
						sb = result;
					}
					else
					{
						sb = null;
						num = 1;
					}
				}
				finally
				{
					if (num == 0)
					{
						Module1.delete(ptr);
					}
				}
				// Holding the delegate in a field keeps it reachable for as long as this object
				// lives.
				mUnmanagedCallback = unmanagedCallback;
			}
		}

		~SB()
		{
			destroySB();
		}

		/// <summary>
		/// Destroys and then deletes the native object and nulls sb, so a second call finds null
		/// and does nothing; destroy below runs the same steps.
		/// </summary>
		private void destroySB()
		{
			unsafe
			{
				SBSDK.SB* ptr = sb;
				if ((ulong)ptr != 0)
				{
					SBSDK.SB* ptr2 = ptr;
					Module1.destroySB(ptr2);
					Module1.delete((void*)ptr2);
					sb = null;
				}
			}
		}

		private void destroy()
		{
			unsafe
			{
				SBSDK.SB* ptr = sb;
				if ((ulong)ptr != 0)
				{
					SBSDK.SB* ptr2 = ptr;
					Module1.destroySB(ptr2);
					Module1.delete((void*)ptr2);
					sb = null;
				}
			}
		}

		/// <summary>
		/// Most SB methods below pass sb with their arguments and return the native result; U1
		/// marshals each bool as a single byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool connectDevice(int serial)
		{
			unsafe
			{
				return Module1.connectDevice(sb, serial);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool disconnect()
		{
			unsafe
			{
				return Module1.disconnect(sb);
			}
		}

		public int getStatus()
		{
			unsafe
			{
				return Module1.getStatus(sb);
			}
		}

		public int reInit()
		{
			unsafe
			{
				return Module1.reInit(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool isConnected()
		{
			unsafe
			{
				return Module1.isConnected(sb);
			}
		}

		public SBScannerModel getScannerModel()
		{
			unsafe
			{
				// The native integer is cast to the managed enum by numeric value; a value with no
				// named member still converts.
				return (SBScannerModel)Module1.getScannerModel(sb);
			}
		}

		public SBScannerType getScannerType()
		{
			unsafe
			{
				return (SBScannerType)Module1.getScannerType(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool isColor()
		{
			unsafe
			{
				return Module1.isColor(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setCameraExposure(double exposureTime)
		{
			unsafe
			{
				return Module1.setCameraExposure(sb, exposureTime);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool autoExposure(int xMin, int yMin, int xMax, int yMax, double minExposure, double maxExposure, int numSteps, [MarshalAs(UnmanagedType.U1)] bool autoProjectorBrightness)
		{
			unsafe
			{
				return Module1.autoExposure(sb, xMin, yMin, xMax, yMax, minExposure, maxExposure, numSteps, autoProjectorBrightness);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool autoExposureCompactC()
		{
			unsafe
			{
				return Module1.autoExposureCompactC(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setCameraGain(double val)
		{
			unsafe
			{
				return Module1.setCameraGain(sb, val);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setWhiteBalance(double red, double green, double blue)
		{
			unsafe
			{
				return Module1.setWhiteBalance(sb, red, green, blue);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool autoWhiteBalance()
		{
			unsafe
			{
				return Module1.autoWhiteBalance(sb);
			}
		}

		public SBPixelFormat getHHTextureFormat()
		{
			unsafe
			{
				return (SBPixelFormat)Module1.getHHTextureFormat(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setProjectorDelay(int delay)
		{
			unsafe
			{
				return Module1.setProjectorDelay(sb, delay);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setProjectorBrightness(double brightness)
		{
			unsafe
			{
				return Module1.setProjectorBrightness(sb, brightness);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setProjectorPattern(int pattern)
		{
			unsafe
			{
				return Module1.setProjectorPattern(sb, pattern);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setProjectorColor(int color)
		{
			unsafe
			{
				return Module1.setProjectorColor(sb, color);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool getIsProjectorMultichannel()
		{
			unsafe
			{
				return Module1.getIsProjectorMultichannel(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool enableScannerEvent(SBScannerEventTypes scannerEvent, [MarshalAs(UnmanagedType.U1)] bool enable)
		{
			unsafe
			{
				// The managed enum is cast to the SDK enum by numeric value, so both must use the
				// same numbers.
				return Module1.enableScannerEvent(sb, (SBSDK.SBScannerEventTypes)scannerEvent, enable);
			}
		}

		public int getCalibrationSize()
		{
			unsafe
			{
				return Module1.getCalibrationSize(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool readCalibration(byte[] data, int size)
		{
			// Reads into a native buffer of size bytes, copies it into data only when the read
			// succeeds, and frees the buffer on both paths; data must hold at least size bytes, or
			// Marshal.Copy throws.
			unsafe
			{
				byte* ptr = (byte*)Module1.newArray((ulong)size);
				bool result = Module1.readCalibration(sb, ptr, size);
				if (result)
				{
					IntPtr destination = new IntPtr(ptr);
					Marshal.Copy(destination, data, 0, size);
				}
				Module1.delete(ptr);
				return result;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool refreshLocalCalibration()
		{
			unsafe
			{
				return Module1.refreshLocalCalibration(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool pauseScanStream()
		{
			unsafe
			{
				return Module1.pauseScanStream(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool resumeScanStream()
		{
			unsafe
			{
				return Module1.resumeScanStream(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool stopScanStream()
		{
			unsafe
			{
				return Module1.stopScanStream(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setZFilter(double zNear, double zFar)
		{
			unsafe
			{
				return Module1.setZFilter(sb, zNear, zFar);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setScaleFactor(double x, double y, double z)
		{
			unsafe
			{
				return Module1.setScaleFactor(sb, x, y, z);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool startLocalSystem()
		{
			unsafe
			{
				return Module1.startLocalSystem();
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool terminateLocalSystem()
		{
			unsafe
			{
				return Module1.terminateLocalSystem();
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool isSupportScanStream()
		{
			unsafe
			{
				return Module1.isSupportScanStream(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setScanStreamFPS(int framePerSecond)
		{
			unsafe
			{
				return Module1.setScanStreamFPS(sb, framePerSecond);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool getHandheldFeatureAvailable()
		{
			unsafe
			{
				return Module1.getHandheldFeatureAvailable(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool getHandheldFeatureEnable()
		{
			unsafe
			{
				return Module1.getHandheldFeatureEnable(sb);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setHandheldFeatureEnable([MarshalAs(UnmanagedType.U1)] bool enable)
		{
			unsafe
			{
				return Module1.setHandheldFeatureEnable(sb, enable);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool setHandheldFullTextureMode([MarshalAs(UnmanagedType.U1)] bool enable)
		{
			unsafe
			{
				return Module1.setHandheldFullTextureMode(sb, enable);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool enableFlickerReduction([MarshalAs(UnmanagedType.U1)] bool enable)
		{
			unsafe
			{
				return Module1.enableFlickerReduction(sb, enable);
			}
		}

		/// <summary>
		/// disposing true calls destroySB and false calls destroy, which run the same release
		/// steps; Dispose() then calls GC.SuppressFinalize, so ~SB does not run again.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				destroySB();
			}
			else
			{
				destroy();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Signature of a callback taking a pointer to an SDK message; mUnmanagedCallback holds an
		/// instance of it.
		/// </summary>
		private unsafe delegate void UnmanagedCallback(SBSDK.SBCallbackMessage* msg);
	}
}
