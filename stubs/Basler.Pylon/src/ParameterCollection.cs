// Stand-in for Basler.Pylon (camera SDK): a camera's parameters. Values are kept by name; a
// parameter X whose selector "XSelector" is set is kept once per selector value, as on the device.
using System;
using System.Collections.Generic;

namespace Basler.Pylon
{
    public partial class ParameterCollection
    {
        internal readonly Camera camera;
        internal readonly Dictionary<string, object> values;

        internal ParameterCollection(Camera camera, Dictionary<string, object> values)
        {
            this.camera = camera;
            this.values = values;
        }

        public IEnumParameter this[EnumName name] { get { return new Parameter(this, name.Name); } }
        public IIntegerParameter this[IntegerName name] { get { return new Parameter(this, name.Name); } }
        public IStringParameter this[StringName name] { get { return new Parameter(this, name.Name); } }

        internal string Key(string name)
        {
            object selector;
            return values.TryGetValue(name + "Selector", out selector) ? name + "[" + selector + "]" : name;
        }

        internal object Get(string name)
        {
            if (!camera.IsOpen)
                throw new InvalidOperationException("The camera is not open.");
            object v;
            return values.TryGetValue(Key(name), out v) ? v : null;
        }

        internal void Set(string name, object value)
        {
            if (!camera.IsOpen)
                throw new InvalidOperationException("The camera is not open.");
            values[Key(name)] = value;
        }
    }
}
