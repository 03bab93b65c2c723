/*
 * Gives managed byte-array access to a locked GDI+ bitmap. The Lock extension or a constructor
 * locks the whole image in its own pixel format. The 8bpp and 24bpp subclasses copy the locked
 * bytes into Values. Dispose copies the array back for writable modes and then unlocks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;


namespace Common {
  public static class BitmapExtensions {
    public static BitmapAccessor Lock(this Bitmap bmp, ImageLockMode mode) {
      return new BitmapAccessor(bmp, mode);
    }
  }

  public abstract class Disposable:IDisposable {
    bool _Disposed;

    /// <summary>
    /// The finalizer passes false, which skips OnDisposing. Bits are therefore unlocked and written
    /// back only by an explicit Dispose.
    /// </summary>
    ~Disposable() {
      this.Dispose(false);
    }

    public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

    protected void Dispose(bool disposing) {
      // _Disposed makes repeated Dispose calls harmless.
      if(!_Disposed) {
        if(disposing) {
          this.OnDisposing();
        }
        _Disposed = true;
      }
    }

    protected abstract void OnDisposing();
  }

  public class BitmapAccessor:Disposable {
    protected Bitmap Bmp;
    protected readonly ImageLockMode Mode;

    public readonly BitmapData BmpData;

    /// <summary>
    /// Number of total bytes in the bitmap.
    /// </summary>
    public readonly int NumBytes;
    /// <summary>
    /// the number of bytes that compise a row.
    /// </summary>
    public readonly int Stride;

    public BitmapAccessor(Bitmap bmp, ImageLockMode mode) {
      Bmp = bmp;
      Mode = mode;

      BmpData = Bmp.LockBits(new Rectangle(0, 0, Bmp.Width, Bmp.Height), Mode, Bmp.PixelFormat);

      // Stride is negative for bottom-up bitmaps, so its absolute value is used. Example: a 24bpp
      // bitmap 10 pixels wide needs 30 bytes per row, padded to a stride of 32. At height 5 that
      // gives NumBytes of 160.
      Stride = Math.Abs(BmpData.Stride);
      NumBytes = Stride * Bmp.Height;
    }

    protected override void OnDisposing() {
      this.Bmp.UnlockBits(this.BmpData);
    }
  }

  public class BitmapAccessor8bpp:BitmapAccessor {
    public byte[] Values;
    public bool AutoCopy = true;

    public BitmapAccessor8bpp(Bitmap bmp, ImageLockMode mode) : base(bmp, mode) {
      if(bmp.PixelFormat != PixelFormat.Format8bppIndexed) {
        throw new Exception();
      }

      Values = new byte[this.NumBytes];
      Marshal.Copy(BmpData.Scan0, this.Values, 0, NumBytes);
    }

    /// <summary>
    /// The copy back has to happen before base.OnDisposing unlocks, because Scan0 is only valid
    /// while the bits are locked.
    /// </summary>
    protected override void OnDisposing() {
      if(AutoCopy) {
        if(Mode == ImageLockMode.ReadWrite || Mode == ImageLockMode.WriteOnly) {
          if(Values != null) {
            Marshal.Copy(Values, 0, BmpData.Scan0, NumBytes);
          }
        }
      }
      base.OnDisposing();
    }

    public byte GetPixel(int logicalIndex) {
      // Bytes-per-item is 1 because each 8bpp pixel is a single palette index.
      int index = ImageProcessing.GetByteIndexFromLogical(logicalIndex, Bmp.Width, Bmp.Height, Stride, 1);
      return Values[index];
    }

    public void SetPixel(int logicalIndex, byte val) {
      int index = ImageProcessing.GetByteIndexFromLogical(logicalIndex, Bmp.Width, Bmp.Height, Stride, 1);
      Values[index] = val;
    }

    /// <summary>
    /// Uses only its arguments, not this instance's stride.
    /// </summary>
    public int GetByteIndex(int x, int y, int stride, int bytesPerItem) {
      return (y * stride) + (x * bytesPerItem);
    }

    public byte GetPixel(int x, int y) {
      // Row padding means rows start at multiples of Stride, not of the width. Example: with
      // stride 12, pixel (3,2) is at 27.
      int index = (y * this.Stride) + x;
      return Values[index];
    }

    public void SetPixel(int x, int y, byte val) {
      int index = (y * this.Stride) + x;
      Values[index] = val;
    }
  }

  public class BitmapAccessorRGB:BitmapAccessor {
    public byte[] Values;
    public bool AutoCopy = true;

    public BitmapAccessorRGB(Bitmap bmp, ImageLockMode mode) : base(bmp, mode) {
      if(bmp.PixelFormat != PixelFormat.Format24bppRgb) {
        throw new Exception();
      }

      Values = new byte[this.NumBytes];
      Marshal.Copy(BmpData.Scan0, this.Values, 0, NumBytes);
    }

    protected override void OnDisposing() {
      if(AutoCopy) {
        if(Mode == ImageLockMode.ReadWrite || Mode == ImageLockMode.WriteOnly) {
          if(Values != null) {
            Marshal.Copy(Values, 0, BmpData.Scan0, NumBytes);
          }
        }
      }
      base.OnDisposing();
    }

    public int GetByteIndex(int x, int y, int stride, int bytesPerItem) {
      return (y * stride) + (x * bytesPerItem);
    }

    public Color GetPixel(int x, int y) {
      // Example: with stride 32, pixel (2,1) starts at 38. Format24bppRgb stores bytes as blue,
      // green, red, so R is read from 40. FromArgb with three arguments gives an opaque colour.
      int index = (y * this.Stride) + (x * 3);

      return Color.FromArgb(Values[index + 2], Values[index + 1], Values[index + 0]);
    }

    public void SetPixel(int x, int y, Color val) {
      int index = (y * this.Stride) + (x * 3);

      // The byte order here must mirror GetPixel. Alpha in val is discarded.
      Values[index + 0] = val.B;
      Values[index + 1] = val.G;
      Values[index + 2] = val.R;
    }
  }
}
