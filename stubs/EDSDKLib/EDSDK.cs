// Stand-in for EDSDKLib's EDSDK class (the Canon camera SDK): one camera body behind handles. It opens sessions,
// keeps the property values it is given, and each picture taken or live-view frame is a blank JPEG of its size.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace EDSDKLib
{
    public static class EDSDK
    {
        public const uint EDS_ERR_OK = 0, EDS_ERR_INVALID_HANDLE = 0x61, EDS_ERR_SESSION_NOT_OPEN = 0x2003,
            EDS_ERR_OBJECT_NOTREADY = 0xA102, EDS_ERR_PROPERTIES_UNAVAILABLE = 0x50;
        public const uint PropID_ProductName = 0x2, PropID_BodyIDEx = 0x15, PropID_SaveTo = 0xb, PropID_ImageQuality = 0x100,
            PropID_WhiteBalance = 0x106, PropID_ISOSpeed = 0x402, PropID_Av = 0x405, PropID_Tv = 0x406, PropID_Evf_OutputDevice = 0x500;
        public const uint EvfOutputDevice_PC = 2, CameraCommand_TakePicture = 0, CameraState_UIUnLock = 1;
        public const uint ObjectEvent_All = 0x200, ObjectEvent_DirItemCreated = 0x204, ObjectEvent_DirItemRequestTransfer = 0x208;
        public const uint PropertyEvent_All = 0x100, PropertyEvent_PropertyDescChanged = 0x102;
        public const uint StateEvent_All = 0x300, StateEvent_Shutdown = 0x301;

        public delegate uint EdsObjectEventHandler(uint inEvent, IntPtr inRef, IntPtr inContext);
        public delegate uint EdsStateEventHandler(uint inEvent, uint inParameter, IntPtr inContext);
        public delegate uint EdsPropertyEventHandler(uint inEvent, uint inPropertyID, uint inParameter, IntPtr inContext);

        [StructLayout(LayoutKind.Sequential)]
        public struct EdsDirectoryItemInfo { public uint Size; public int isFolder; public uint GroupID; public uint Option; public string szFileName; }
        [StructLayout(LayoutKind.Sequential)]
        public struct EdsCapacity { public int NumberOfFreeClusters; public int BytesPerSector; public int Reset; }
        [StructLayout(LayoutKind.Sequential)]
        public struct EdsPropertyDesc { public int Form; public uint Access; public int NumElements; public int[] PropDesc; }

        /// <summary>The stand-in body: its properties, the values each one may take, and its session.</summary>
        class Body
        {
            internal readonly Dictionary<uint, object> props = new Dictionary<uint, object>
            {
                { PropID_ProductName, "Canon Stand-in Camera" }, { PropID_BodyIDEx, "083012345678" }, { PropID_SaveTo, 1u },
                { PropID_Tv, 0x68u }, { PropID_Av, 0x30u }, { PropID_ISOSpeed, 0x48u }, { PropID_ImageQuality, 0u },
                { PropID_WhiteBalance, 0u }, { PropID_Evf_OutputDevice, 0u }
            };
            internal readonly Dictionary<uint, int[]> usable = new Dictionary<uint, int[]>
            {
                { PropID_Tv, Steps(0x10, 0xA0) }, { PropID_Av, Steps(0x18, 0x50) }, { PropID_ISOSpeed, Steps(0x48, 0x70) },
                { PropID_ImageQuality, new[] { 0, 1, 2 } }, { PropID_WhiteBalance, new[] { 0, 1, 2, 3, 4, 5 } }
            };
            internal bool session;
            internal EdsObjectEventHandler objectHandler;
            internal IntPtr objectContext;
            internal const int Width = 1600, Height = 1200;
            static int[] Steps(int from, int to) { var l = new List<int>(); for (int c = from; c <= to; c += 8) l.Add(c); return l.ToArray(); }
        }
        class CameraList { }
        class Item { internal byte[] data; }
        class MemStream { internal byte[] data = new byte[0]; internal IntPtr pointer; }
        class EvfImage { internal MemStream stream; }

        static readonly Body body = new Body();
        static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
        static int nextHandle = 0x1000;
        static bool initialized;

        static IntPtr NewHandle(object o) { lock (handles) { IntPtr h = new IntPtr(nextHandle++); handles[h] = o; return h; } }
        static T Get<T>(IntPtr h) where T : class { lock (handles) return handles.TryGetValue(h, out object o) ? o as T : null; }

        static byte[] BlankJpeg(int width, int height)
        {
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        public static uint EdsInitializeSDK() { initialized = true; return EDS_ERR_OK; }
        public static uint EdsTerminateSDK() { initialized = false; return EDS_ERR_OK; }

        public static uint EdsGetCameraList(out IntPtr outCameraListRef)
        {
            outCameraListRef = initialized ? NewHandle(new CameraList()) : IntPtr.Zero;
            return initialized ? EDS_ERR_OK : EDS_ERR_INVALID_HANDLE;
        }

        public static uint EdsGetChildCount(IntPtr inRef, out int outCount)
        {
            outCount = Get<CameraList>(inRef) != null ? 1 : 0;
            return Get<object>(inRef) != null ? EDS_ERR_OK : EDS_ERR_INVALID_HANDLE;
        }

        public static uint EdsGetChildAtIndex(IntPtr inRef, int inIndex, ref IntPtr outRef)
        {
            if (Get<CameraList>(inRef) == null || inIndex != 0) return EDS_ERR_INVALID_HANDLE;
            outRef = NewHandle(body);
            return EDS_ERR_OK;
        }

        public static uint EdsRelease(IntPtr inRef)
        {
            lock (handles)
            {
                if (!handles.TryGetValue(inRef, out object o)) return EDS_ERR_INVALID_HANDLE;
                if (o is MemStream s && s.pointer != IntPtr.Zero) { Marshal.FreeHGlobal(s.pointer); s.pointer = IntPtr.Zero; }
                handles.Remove(inRef);
            }
            return EDS_ERR_OK;
        }

        public static uint EdsOpenSession(IntPtr inCameraRef)
        {
            if (Get<Body>(inCameraRef) == null) return EDS_ERR_INVALID_HANDLE;
            body.session = true;
            return EDS_ERR_OK;
        }

        public static uint EdsCloseSession(IntPtr inCameraRef)
        {
            if (Get<Body>(inCameraRef) == null) return EDS_ERR_INVALID_HANDLE;
            body.session = false;
            return EDS_ERR_OK;
        }

        static uint GetProp(IntPtr inRef, uint inPropertyID, out object value)
        {
            value = null;
            if (Get<Body>(inRef) == null) return EDS_ERR_INVALID_HANDLE;
            if (!body.session) return EDS_ERR_SESSION_NOT_OPEN;
            return body.props.TryGetValue(inPropertyID, out value) ? EDS_ERR_OK : EDS_ERR_PROPERTIES_UNAVAILABLE;
        }

        public static uint EdsGetPropertyData(IntPtr inRef, uint inPropertyID, int inParam, out string outPropertyData)
        {
            uint err = GetProp(inRef, inPropertyID, out object v);
            outPropertyData = v as string;
            return err == EDS_ERR_OK && outPropertyData == null ? EDS_ERR_PROPERTIES_UNAVAILABLE : err;
        }

        public static uint EdsGetPropertyData(IntPtr inRef, uint inPropertyID, int inParam, out uint outPropertyData)
        {
            uint err = GetProp(inRef, inPropertyID, out object v);
            outPropertyData = v is uint u ? u : 0;
            return err == EDS_ERR_OK && !(v is uint) ? EDS_ERR_PROPERTIES_UNAVAILABLE : err;
        }

        public static uint EdsSetPropertyData(IntPtr inRef, uint inPropertyID, int inParam, int inPropertySize, object inPropertyData)
        {
            uint err = GetProp(inRef, inPropertyID, out object old);
            if (err != EDS_ERR_OK) return err;
            body.props[inPropertyID] = inPropertyData is int i ? (uint)i : inPropertyData;
            return EDS_ERR_OK;
        }

        public static uint EdsGetPropertyDesc(IntPtr inRef, uint inPropertyID, out EdsPropertyDesc outPropertyDesc)
        {
            outPropertyDesc = new EdsPropertyDesc { PropDesc = new int[0] };
            uint err = GetProp(inRef, inPropertyID, out object v);
            if (err != EDS_ERR_OK) return err;
            if (body.usable.TryGetValue(inPropertyID, out int[] values))
                outPropertyDesc = new EdsPropertyDesc { Form = 3, NumElements = values.Length, PropDesc = values };
            return EDS_ERR_OK;
        }

        public static uint EdsSendStatusCommand(IntPtr inCameraRef, uint inCommand, int inParam) => Get<Body>(inCameraRef) != null ? EDS_ERR_OK : EDS_ERR_INVALID_HANDLE;
        public static uint EdsSetCapacity(IntPtr inCameraRef, EdsCapacity inCapacity) => Get<Body>(inCameraRef) != null ? EDS_ERR_OK : EDS_ERR_INVALID_HANDLE;

        /// <summary>Taking a picture hands a new blank JPEG to the object event handler, for transfer to the host.</summary>
        public static uint EdsSendCommand(IntPtr inCameraRef, uint inCommand, int inParam)
        {
            if (Get<Body>(inCameraRef) == null) return EDS_ERR_INVALID_HANDLE;
            if (!body.session) return EDS_ERR_SESSION_NOT_OPEN;
            if (inCommand == CameraCommand_TakePicture && body.objectHandler != null)
                body.objectHandler(ObjectEvent_DirItemRequestTransfer, NewHandle(new Item { data = BlankJpeg(Body.Width, Body.Height) }), body.objectContext);
            return EDS_ERR_OK;
        }

        public static uint EdsSetObjectEventHandler(IntPtr inCameraRef, uint inEvent, EdsObjectEventHandler inObjectEventHandler, IntPtr inContext)
        {
            if (Get<Body>(inCameraRef) == null) return EDS_ERR_INVALID_HANDLE;
            body.objectHandler = inObjectEventHandler;
            body.objectContext = inContext;
            return EDS_ERR_OK;
        }

        public static uint EdsSetCameraStateEventHandler(IntPtr inCameraRef, uint inEvent, EdsStateEventHandler inStateEventHandler, IntPtr inContext)
            => Get<Body>(inCameraRef) != null ? EDS_ERR_OK : EDS_ERR_INVALID_HANDLE;
        public static uint EdsSetPropertyEventHandler(IntPtr inCameraRef, uint inEvent, EdsPropertyEventHandler inPropertyEventHandler, IntPtr inContext)
            => Get<Body>(inCameraRef) != null ? EDS_ERR_OK : EDS_ERR_INVALID_HANDLE;

        public static uint EdsGetDirectoryItemInfo(IntPtr inDirItemRef, ref EdsDirectoryItemInfo outDirItemInfo)
        {
            Item item = Get<Item>(inDirItemRef);
            if (item == null) return EDS_ERR_INVALID_HANDLE;
            outDirItemInfo.Size = (uint)item.data.Length;
            outDirItemInfo.isFolder = 0;
            outDirItemInfo.szFileName = "IMG_0001.JPG";
            return EDS_ERR_OK;
        }

        public static uint EdsCreateMemoryStream(uint inBufferSize, ref IntPtr outStream)
        {
            outStream = NewHandle(new MemStream());
            return EDS_ERR_OK;
        }

        public static uint EdsDownload(IntPtr inDirItemRef, uint inReadSize, IntPtr outStream)
        {
            Item item = Get<Item>(inDirItemRef);
            MemStream stream = Get<MemStream>(outStream);
            if (item == null || stream == null) return EDS_ERR_INVALID_HANDLE;
            stream.data = item.data;
            return EDS_ERR_OK;
        }

        public static uint EdsDownloadComplete(IntPtr inDirItemRef) => Get<Item>(inDirItemRef) != null ? EDS_ERR_OK : EDS_ERR_INVALID_HANDLE;

        public static uint EdsCreateEvfImageRef(IntPtr inStreamRef, ref IntPtr outEvfImageRef)
        {
            MemStream stream = Get<MemStream>(inStreamRef);
            if (stream == null) return EDS_ERR_INVALID_HANDLE;
            outEvfImageRef = NewHandle(new EvfImage { stream = stream });
            return EDS_ERR_OK;
        }

        /// <summary>A live-view frame, only while the viewfinder output goes to the PC.</summary>
        public static uint EdsDownloadEvfImage(IntPtr inCameraRef, IntPtr inEvfImageRef)
        {
            EvfImage image = Get<EvfImage>(inEvfImageRef);
            if (Get<Body>(inCameraRef) == null || image == null) return EDS_ERR_INVALID_HANDLE;
            if (!body.session) return EDS_ERR_SESSION_NOT_OPEN;
            if (((uint)body.props[PropID_Evf_OutputDevice] & EvfOutputDevice_PC) == 0) return EDS_ERR_OBJECT_NOTREADY;
            image.stream.data = BlankJpeg(960, 640);
            return EDS_ERR_OK;
        }

        public static uint EdsGetPointer(IntPtr inStreamRef, out IntPtr outPointer)
        {
            outPointer = IntPtr.Zero;
            MemStream stream = Get<MemStream>(inStreamRef);
            if (stream == null) return EDS_ERR_INVALID_HANDLE;
            if (stream.pointer != IntPtr.Zero) Marshal.FreeHGlobal(stream.pointer);
            stream.pointer = Marshal.AllocHGlobal(Math.Max(1, stream.data.Length));
            Marshal.Copy(stream.data, 0, stream.pointer, stream.data.Length);
            outPointer = stream.pointer;
            return EDS_ERR_OK;
        }

        public static uint EdsGetLength(IntPtr inStreamRef, ref uint outLength)
        {
            MemStream stream = Get<MemStream>(inStreamRef);
            if (stream == null) return EDS_ERR_INVALID_HANDLE;
            outLength = (uint)stream.data.Length;
            return EDS_ERR_OK;
        }
    }
}
