// Stand-in for SlimDX's Direct3D 9 classes (a renderer): a plain device that keeps the state it is given (viewport,
// material, vertex declaration, texture) and textures that hold a bitmap which GDI can draw on. It renders nothing.
using System;
using System.Drawing;
using System.IO;

namespace SlimDX
{
    public struct Vector4
    {
        public float X, Y, Z, W;
        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
    }
}

namespace SlimDX.Direct3D9
{
    public enum DeviceType { Hardware = 1, Reference = 2, Software = 3 }
    [Flags] public enum CreateFlags { None = 0, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
    public enum PresentInterval { Default = 0, One = 1, Immediate = int.MinValue }
    public enum SwapEffect { Discard = 1, Flip = 2, Copy = 3 }
    [Flags] public enum Usage { None = 0, RenderTarget = 1, Dynamic = 0x200 }
    public enum Format { Unknown = 0, R8G8B8 = 20, A8R8G8B8 = 21, X8R8G8B8 = 22 }
    public enum Pool { Default = 0, Managed = 1, SystemMemory = 2 }
    [Flags] public enum Filter { Default = -1, None = 1, Point = 2, Linear = 3 }
    [Flags] public enum VertexFormat { None = 0, PositionRhw = 4, Diffuse = 0x40, Texture1 = 0x100 }
    public enum PrimitiveType { PointList = 1, LineList = 2, LineStrip = 3, TriangleList = 4, TriangleStrip = 5, TriangleFan = 6 }
    public enum DeclarationType { Float1 = 0, Float2 = 1, Float3 = 2, Float4 = 3, Color = 4, Unused = 17 }
    public enum DeclarationMethod { Default = 0 }
    public enum DeclarationUsage { Position = 0, TextureCoordinate = 5, PositionTransformed = 9, Color = 10 }
    public enum ResultCode { Success = 0, DeviceLost = -2005530520, DeviceNotReset = -2005530519, DeviceHung = -2005530508, DeviceRemoved = -2005530512 }

    public class Direct3D9Exception : Exception
    {
        public Direct3D9Exception(ResultCode code) : base(code.ToString()) { ResultCode = code; }
        public ResultCode ResultCode { get; }
    }

    public class PresentParameters
    {
        public bool Windowed;
        public PresentInterval PresentationInterval;
        public SwapEffect SwapEffect;
        public int BackBufferWidth, BackBufferHeight;
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public Viewport(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
    }

    public struct Material { public Color Diffuse, Ambient, Specular; }

    public struct VertexElement
    {
        public short Stream, Offset;
        public DeclarationType Type;
        public DeclarationMethod Method;
        public DeclarationUsage Usage;
        public byte UsageIndex;
        public VertexElement(short stream, short offset, DeclarationType type, DeclarationMethod method, DeclarationUsage usage, byte usageIndex)
        { Stream = stream; Offset = offset; Type = type; Method = method; Usage = usage; UsageIndex = usageIndex; }
        public static readonly VertexElement VertexDeclarationEnd = new VertexElement(255, 0, DeclarationType.Unused, DeclarationMethod.Default, DeclarationUsage.Position, 0);
    }

    public class Direct3D : IDisposable { public void Dispose() { } }

    public class VertexDeclaration : IDisposable
    {
        readonly VertexElement[] elements;
        public VertexDeclaration(Device device, VertexElement[] elements) { this.elements = elements; }
        public void Dispose() { }
    }

    public struct SurfaceDescription { public int Width, Height; public Format Format; }

    /// <summary>A texture level: a bitmap that GDI draws on through GetDC.</summary>
    public class Surface : IDisposable
    {
        internal Bitmap bitmap;
        Graphics graphics;
        public SurfaceDescription Description => new SurfaceDescription { Width = bitmap.Width, Height = bitmap.Height, Format = Format.R8G8B8 };
        public IntPtr GetDC() { graphics = Graphics.FromImage(bitmap); return graphics.GetHdc(); }
        public void ReleaseDC(IntPtr hdc) { graphics.ReleaseHdc(hdc); graphics.Dispose(); graphics = null; }
        public void Dispose() { }
    }

    public class Texture : IDisposable
    {
        readonly Surface surface;
        Texture(Bitmap bitmap) { surface = new Surface { bitmap = bitmap }; }

        /// <summary>
        /// Only width and height are used: levelCount, usage, format, pool, both filters and
        /// colorKey are ignored, and the result is always a single 24-bit RGB level, whereas SlimDX
        /// builds the requested mip levels in the given format and applies the colour key.
        /// </summary>
        public static Texture FromStream(Device device, Stream stream, int width, int height, int levelCount, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            using (var image = Image.FromStream(stream))
            {
                var bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (var g = Graphics.FromImage(bitmap)) g.DrawImage(image, 0, 0, width, height);
                return new Texture(bitmap);
            }
        }

        /// <summary>
        /// The level argument is ignored, so every level returns the same surface.
        /// </summary>
        public Surface GetSurfaceLevel(int level) => surface;
        public void Dispose() { surface.bitmap.Dispose(); }
    }

    /// <summary>The device keeps what is set on it; drawing and presenting change nothing.</summary>
    public class Device : IDisposable
    {
        bool inScene;
        Texture texture;
        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, PresentParameters presentParameters)
        {
            if (direct3D == null || presentParameters == null) throw new ArgumentNullException();
        }
        public Viewport Viewport { get; set; }
        public Material Material { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public VertexFormat VertexFormat { get; set; }
        public void SetTexture(int sampler, Texture texture) { this.texture = texture; }
        public void BeginScene() { inScene = true; }
        public void EndScene() { inScene = false; }
        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, int primitiveCount, T[] data) where T : struct
        {
            if (!inScene || data == null) throw new InvalidOperationException("DrawUserPrimitives outside a scene");
        }
        /// <summary>
        /// Present never throws in this stub, whereas SlimDX throws a Direct3D9Exception when a
        /// real device is lost, so DeviceLost never shows up here.
        /// </summary>
        public void Present() { }
        public void Dispose() { }
    }
}
