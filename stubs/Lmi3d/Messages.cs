// Stand-in for Lmi3d.GoSdk.Messages (the 3D sensor vendor's .NET SDK): the data messages a sensor hands its data
// handler, each holding a blank (zeroed) native buffer of its size; Clone copies the buffer, Dispose frees it.
using System;
using System.Runtime.InteropServices;
using Lmi3d.Zen;

namespace Lmi3d.GoSdk.Messages
{
    public enum GoDataMessageType { Video, UniformSurface, PointCloud, SurfaceIntensity, ExposureCal }

    public class GoDataMsg : KObject
    {
        int size;
        public IntPtr Data { get; private set; }
        public GoDataMessageType MessageType { get; }

        internal GoDataMsg(GoDataMessageType type, long bytes)
        {
            MessageType = type;
            size = (int)bytes;
            Data = Marshal.AllocHGlobal(Math.Max(size, 1));
            Marshal.Copy(new byte[size], 0, Data, size);
        }

        protected override KObject Copy()
        {
            var copy = (GoDataMsg)base.Copy();
            var bytes = new byte[size];
            Marshal.Copy(Data, bytes, 0, size);
            copy.Data = Marshal.AllocHGlobal(Math.Max(size, 1));
            Marshal.Copy(bytes, 0, copy.Data, size);
            return copy;
        }

        public override void Dispose()
        {
            if (Data != IntPtr.Zero) Marshal.FreeHGlobal(Data);
            Data = IntPtr.Zero;
        }
    }

    public class GoVideoMsg : GoDataMsg
    {
        internal GoVideoMsg(int camera, int width, int height) : base(GoDataMessageType.Video, (long)width * height)
        {
            CameraIndex = camera; Width = width; Height = height;
        }
        public int CameraIndex { get; }
        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// Always Mono8 in this stub, whereas the SDK reports the pixel type of the frame the
        /// sensor actually sent.
        /// </summary>
        public GoPixelType PixelType { get { return GoPixelType.GoPixelTypeMono8; } }
        public IntPtr RowAt(int row) { return Data + row * Width; }
    }

    public class GoSurfaceIntensityMsg : GoDataMsg
    {
        internal GoSurfaceIntensityMsg(long width, long length) : base(GoDataMessageType.SurfaceIntensity, width * length)
        {
            Width = width; Length = length;
        }
        public long Width { get; }
        public long Length { get; }
    }

    // A surface of Width x Length 16-bit heights; offsets are in micrometres, resolutions in nanometres.
    public abstract class GoSurfaceMsg : GoDataMsg
    {
        internal GoSurfaceMsg(GoDataMessageType type, long width, long length, double spacing) : base(type, width * length * 2)
        {
            Width = width; Length = length;
            XResolution = YResolution = (int)Math.Round(spacing * 1000000);
            ZResolution = 1000;
            XOffset = -(int)(width * spacing * 500);
            YOffset = -(int)(length * spacing * 500);
        }
        public long Width { get; }
        public long Length { get; }
        public int XOffset { get; }
        public int YOffset { get; }
        /// <summary>
        /// ZOffset is never assigned here, so it always reads 0, while the SDK reports the Z offset
        /// the sensor gives for the surface.
        /// </summary>
        public int ZOffset { get; }
        public int XResolution { get; }
        public int YResolution { get; }
        public int ZResolution { get; }
    }

    public class GoUniformSurfaceMsg : GoSurfaceMsg
    {
        internal GoUniformSurfaceMsg(long width, long length, double spacing) : base(GoDataMessageType.UniformSurface, width, length, spacing) { }
    }

    public class GoSurfacePointCloudMsg : GoSurfaceMsg
    {
        internal GoSurfacePointCloudMsg(long width, long length, double spacing) : base(GoDataMessageType.PointCloud, width, length, spacing) { }
    }

    public class GoExposureCalMsg : GoDataMsg
    {
        internal GoExposureCalMsg(GoAlgorithmStatus status, double exposure) : base(GoDataMessageType.ExposureCal, 0)
        {
            Status = status; Exposure = exposure;
        }
        public GoAlgorithmStatus Status { get; }
        public double Exposure { get; }
    }
}
