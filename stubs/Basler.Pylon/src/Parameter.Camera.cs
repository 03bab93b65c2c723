// Stand-in for Basler.Pylon (camera SDK), camera part: ranges, floating-point, boolean and command parameters. A value outside a parameter's range is refused.
// The user set, which the device keeps in non-volatile memory, is a small file of the stand-in's own per camera serial (in the
// local application data folder, "Basler.Pylon stand-in/<serial>.userset"), so that the next process finds what was saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Basler.Pylon
{
    internal partial class Parameter : IFloatParameter, IBooleanParameter, ICommandParameter
    {
        // name: minimum, maximum, value before any is set
        static readonly Dictionary<string, double[]> ranges = new Dictionary<string, double[]>
        {
            { "Width", new double[] { 8, 640, 640 } }, { "Height", new double[] { 8, 480, 480 } },
            { "OffsetX", new double[] { 0, 632, 0 } }, { "OffsetY", new double[] { 0, 472, 0 } },
            { "BinningHorizontal", new double[] { 1, 4, 1 } }, { "BinningVertical", new double[] { 1, 4, 1 } },
            { "AcquisitionFrameCount", new double[] { 1, 255, 1 } }, { "MaxNumBuffer", new double[] { 1, 1000, 10 } },
            { "ExposureTime", new double[] { 20, 1e7, 10000 } }, { "Gamma", new double[] { 0, 4, 1 } },
            { "BlackLevel", new double[] { 0, 255, 0 } }, { "Gain", new double[] { 0, 24, 0 } },
            { "BalanceRatio", new double[] { 0, 15.98, 1 } }, { "BalanceRatioAbs", new double[] { 0, 15.98, 1 } },
            { "ResultingFrameRate", new double[] { 30, 30, 30 } }
        };
        static readonly Dictionary<string, string[]> symbolics = new Dictionary<string, string[]>
        {
            { "PixelFormat", new[] { "Mono8", "BayerRG8", "RGB8" } }
        };

        double[] Range { get { double[] r; return ranges.TryGetValue(name, out r) ? r : new double[] { long.MinValue, long.MaxValue, 0 }; } }
        public bool IsWritable { get { return owner.camera.IsOpen; } }
        public bool IsReadable { get { return owner.camera.IsOpen; } }
        public string[] ToArray() { string[] s; return symbolics.TryGetValue(name, out s) ? s : new string[0]; }

        long IIntegerParameter.GetMinimum() { return (long)Range[0]; }
        long IIntegerParameter.GetMaximum() { return (long)Range[1]; }

        double IFloatParameter.GetValue() { return Convert.ToDouble(owner.Get(name) ?? Range[2]); }
        public double GetMinimum() { return Range[0]; }
        public double GetMaximum() { return Range[1]; }
        public void SetValue(double value)
        {
            if (value < Range[0] || value > Range[1])
                throw new ArgumentOutOfRangeException(name);
            owner.Set(name, value);
        }
        public bool TrySetValue(double value)
        {
            if (value < Range[0] || value > Range[1])
                return false;
            return Try(() => owner.Set(name, value));
        }

        bool IBooleanParameter.GetValue() { return Convert.ToBoolean(owner.Get(name) ?? false); }
        public void SetValue(bool value) { owner.Set(name, value); }
        public bool TrySetValue(bool value) { return Try(() => owner.Set(name, value)); }

        /// <summary>UserSetSave keeps the current values in the camera's user set file; UserSetLoad puts them back.</summary>
        public void Execute()
        {
            owner.Get(name);
            if (name != "UserSetSave" && name != "UserSetLoad") return;
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Basler.Pylon stand-in", owner.camera.CameraInfo.SerialNumber + ".userset");
            if (name == "UserSetSave")
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllLines(file, owner.values.Select(kv => kv.Key + "\t" + kv.Value.GetType() + "\t" + (kv.Value is double ? ((double)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
            }
            else if (File.Exists(file))
                foreach (string[] kv in File.ReadAllLines(file).Select(line => line.Split('\t')))
                    owner.values[kv[0]] = Convert.ChangeType(kv[2], Type.GetType(kv[1]), CultureInfo.InvariantCulture);
        }
    }
}
