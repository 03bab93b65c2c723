// Stand-in for SpinnakerNET.GenApi (the GenICam node maps of the Spinnaker camera SDK): a plain node map that
// keeps every value it is given, with the ranges of one stand-in camera; the data flash pages are kept in memory. The user set,
// which the device keeps in non-volatile memory, is a small file of the stand-in's own per camera serial (in the local application
// data folder, "SpinnakerNET stand-in/<serial>.userset"): UserSetSave writes the node values there, UserSetLoad puts them back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SpinnakerNET.GenApi
{
    public interface IValue { bool IsAvailable { get; } bool IsReadable { get; } bool IsWritable { get; } bool IsImplemented { get; } }
    public interface IInteger : IValue { long Value { get; set; } long Min { get; } long Max { get; } }
    public interface IFloat : IValue { double Value { get; set; } double Min { get; } double Max { get; } }
    public interface IBool : IValue { bool Value { get; set; } }
    public interface IString : IValue { string Value { get; set; } }
    public interface ICommand : IValue { void Execute(); bool IsDone(); }
    public interface ICategory : IValue { }
    public interface IEnumEntry : IValue { string Value { get; } string Symbolic { get; } }
    public interface IEnum : IValue { string Value { get; set; } string[] Symbolics { get; } IEnumEntry[] Entries { get; } }
    public interface INodeMap { T GetNode<T>(string name) where T : class; }

    public class Node : IInteger, IFloat, IBool, IString, ICommand, ICategory, IEnum, IEnumEntry
    {
        internal readonly string name;
        internal object value;
        internal double min, max;
        internal string[] symbolics = new string[0];
        internal Action execute;
        internal Func<object> read;
        internal Action<object> write;
        internal Node(string name, object value, double min = 0, double max = int.MaxValue) { this.name = name; this.value = value; this.min = min; this.max = max; }

        /// <summary>
        /// Every node reports available, readable, writable and implemented in this stub; in
        /// Spinnaker these depend on the camera and its current state.
        /// </summary>
        public bool IsAvailable => true;
        public bool IsReadable => true;
        public bool IsWritable => true;
        public bool IsImplemented => true;
        object Get() => read != null ? read() : value;
        /// <summary>
        /// Values are stored as given, with no check against min and max; Spinnaker rejects an
        /// out-of-range value with an exception.
        /// </summary>
        void Set(object v) { if (write != null) write(v); else value = v; }

        long IInteger.Value { get => Convert.ToInt64(Get()); set => Set(value); }
        long IInteger.Min => (long)min;
        long IInteger.Max => (long)max;
        double IFloat.Value { get => Convert.ToDouble(Get()); set => Set(value); }
        double IFloat.Min => min;
        double IFloat.Max => max;
        bool IBool.Value { get => Convert.ToBoolean(Get()); set => Set(value); }
        string IString.Value { get => Convert.ToString(Get()); set => Set(value); }
        string IEnum.Value { get => Convert.ToString(Get()); set => Set(value); }
        string[] IEnum.Symbolics => symbolics;
        IEnumEntry[] IEnum.Entries => Array.ConvertAll(symbolics, s => (IEnumEntry)new Node(name, s));
        string IEnumEntry.Value => Convert.ToString(value);
        string IEnumEntry.Symbolic => Convert.ToString(value);
        public void Execute() { execute?.Invoke(); }
        public bool IsDone() => true;
        public override string ToString() => Convert.ToString(Get());
    }

    /// <summary>The nodes of one stand-in camera, made with plain defaults the first time they are asked for.</summary>
    public class NodeMap : INodeMap
    {
        readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        readonly Dictionary<long, long> flash = new Dictionary<long, long>();

        internal NodeMap(string serial, string model, int width, int height)
        {
            Add(new Node("DeviceSerialNumber", serial)); Add(new Node("DeviceID", serial)); Add(new Node("DeviceModelName", model));
            Add(new Node("Width", width, 8, width)); Add(new Node("Height", height, 8, height));
            Add(new Node("ExposureTime", 10000.0, 10, 3e7)); Add(new Node("Gamma", 1.0, 0.25, 4)); Add(new Node("Gain", 0.0, 0, 48));
            Add(new Node("PixelFormat", "Mono8") { symbolics = new[] { "Mono8", "Mono16", "RGB8", "BGR8", "BayerRG8" } });
            Add(new Node("VideoMode", "Mode0") { symbolics = new[] { "Mode0", "Mode1" } });
            Add(new Node("UserSetSelector", "Default") { symbolics = new[] { "Default", "UserSet0", "UserSet1" } });
            Add(new Node("DataFlashPageSize", 256L)); Add(new Node("DataFlashPageCount", 256L));
            Add(new Node("ActivePageValue", 0L)
            {
                read = () => flash.TryGetValue(FlashAddress(), out long v) ? v : 0xFFFFFFFFL,
                write = v => flash[FlashAddress()] = Convert.ToInt64(v)
            });
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpinnakerNET stand-in", serial + ".userset");
            Add(new Node("UserSetSave", 0L) { execute = () =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, nodes.Values.Where(n => n.read == null && n.execute == null).Select(n => n.name + "\t" + n.value.GetType() + "\t" + (n.value is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(n.value, CultureInfo.InvariantCulture))));
            } });
            Add(new Node("UserSetLoad", 0L) { execute = () =>
            {
                if (File.Exists(file))
                    foreach (string[] kv in File.ReadAllLines(file).Select(line => line.Split('\t')))
                        GetNode<Node>(kv[0]).value = Convert.ChangeType(kv[2], Type.GetType(kv[1]), CultureInfo.InvariantCulture);
            } });
        }

        long FlashAddress() => Convert.ToInt64(GetNode<Node>("ActivePageNumber").value) * 256 + Convert.ToInt64(GetNode<Node>("ActivePageOffset").value);
        internal Node Add(Node n) { nodes[n.name] = n; return n; }

        public T GetNode<T>(string name) where T : class
        {
            // An unknown name gives a new node here (0.0, false, "Off" or 0, by the type asked
            // for), where Spinnaker gives null.
            if (!nodes.TryGetValue(name, out Node n))
                n = Add(new Node(name, typeof(T) == typeof(IFloat) ? (object)0.0 : typeof(T) == typeof(IBool) ? (object)false : typeof(T) == typeof(IEnum) ? (object)"Off" : 0L));
            return n as T;
        }
    }
}
