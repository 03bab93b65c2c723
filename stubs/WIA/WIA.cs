// Stand-in for Interop.WIA (Windows Image Acquisition automation): one camera device that connects, keeps its
// aperture and exposure time, and takes pictures that are blank JPEGs of its size. Collections count from 1, as WIA's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WIA
{
    public enum WiaSubType { UnspecifiedSubType = 0, RangeSubType = 1, ListSubType = 2, FlagSubType = 3 }
    public static class CommandID { public const string wiaCommandTakePicture = "{AF933CAC-ACAD-11D2-A093-00C04F72DC3C}"; }
    public static class FormatID { public const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}"; }
    public static class EventID { public const string wiaEventItemCreated = "{4C8F4EF5-E14F-11D2-B326-00C04F68CE61}"; }
    public delegate void _IDeviceManagerEvents_OnEventEventHandler(string EventID, string DeviceID, string ItemID);

    public class Vector : IEnumerable
    {
        readonly List<object> items;
        public Vector(IEnumerable<object> items) { this.items = new List<object>(items); }
        public object get_BinaryData() => items.ConvertAll(o => (byte)o).ToArray();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Property
    {
        object value;
        readonly int[] values;
        internal Property(int id, object value, params int[] values) { PropertyID = id; this.value = value; this.values = values; }
        public int PropertyID { get; }
        public WiaSubType SubType => values.Length > 0 ? WiaSubType.ListSubType : WiaSubType.UnspecifiedSubType;
        public Vector SubTypeValues => new Vector(Array.ConvertAll(values, v => (object)v));
        public object get_Value() => value;
        public void set_Value(ref object newValue)
        {
            if (values.Length > 0 && Array.IndexOf(values, Convert.ToInt32(newValue)) < 0) throw new ArgumentException("Value not supported");
            value = values.Length > 0 ? Convert.ToInt32(newValue) : newValue;
        }
    }

    public class Properties : IEnumerable
    {
        internal readonly List<Property> list = new List<Property>();
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class ImageFile { public Vector FileData { get; internal set; } }

    public class Item
    {
        internal int width, height;
        public string ItemID { get; internal set; }
        public object Transfer(string formatID)
        {
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Jpeg);
                return new ImageFile { FileData = new Vector(Array.ConvertAll(ms.ToArray(), b => (object)b)) };
            }
        }
    }

    public class Items : IEnumerable
    {
        internal readonly List<Item> list = new List<Item>();
        public int Count => list.Count;
        public Item this[int index] => list[index - 1];
        public void Remove(int index) { list.RemoveAt(index - 1); }
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Device
    {
        int pictures;
        public string DeviceID { get; internal set; }
        public Properties Properties { get; } = new Properties();
        public Items Items { get; } = new Items();

        /// <summary>Taking a picture stores a new item on the device and returns it.</summary>
        public Item ExecuteCommand(string commandID)
        {
            if (commandID != CommandID.wiaCommandTakePicture) throw new NotSupportedException(commandID);
            var item = new Item { ItemID = DeviceID + "\\" + (++pictures).ToString("0000"), width = 1600, height = 1200 };
            Items.list.Add(item);
            return item;
        }
    }

    public class DeviceInfo
    {
        internal Device device;
        public string DeviceID => device.DeviceID;
        public Properties Properties { get; } = new Properties();
        public Device Connect() => device;
    }

    public class DeviceInfos : IEnumerable
    {
        internal readonly List<DeviceInfo> list = new List<DeviceInfo>();
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class DeviceManagerClass
    {
        static readonly DeviceInfo camera = MakeCamera();

        static DeviceInfo MakeCamera()
        {
            const string id = "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0001";
            var device = new Device { DeviceID = id };
            device.Properties.list.Add(new Property(2, id));
            device.Properties.list.Add(new Property(2054, 80, 10000, 5000, 2500, 1250, 667, 333, 167, 80, 40, 20, 10));
            device.Properties.list.Add(new Property(2055, 560, 280, 400, 560, 800, 1100, 1600, 2200));
            var info = new DeviceInfo { device = device };
            info.Properties.list.Add(new Property(2, id));
            info.Properties.list.Add(new Property(3, "Nikon Corporation"));
            info.Properties.list.Add(new Property(4, "WIA Stand-in Camera"));
            return info;
        }

        public DeviceInfos DeviceInfos { get; } = new DeviceInfos { list = { camera } };
        public event _IDeviceManagerEvents_OnEventEventHandler OnEvent;
        /// <summary>
        /// RegisterEvent does nothing and OnEvent is never raised in this stub, so no item-created
        /// event arrives, unlike WIA when the camera stores a picture.
        /// </summary>
        public void RegisterEvent(string eventID, string deviceID = "*") { }
    }
}
