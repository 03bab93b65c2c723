// Stand-in for Basler.Pylon (camera SDK): one parameter of an open camera, read and written
// through the camera's kept values.
using System;

namespace Basler.Pylon
{
    internal partial class Parameter : IEnumParameter, IIntegerParameter, IStringParameter
    {
        readonly ParameterCollection owner;
        readonly string name;

        internal Parameter(ParameterCollection owner, string name) { this.owner = owner; this.name = name; }

        string IEnumParameter.GetValue() { return (string)owner.Get(name) ?? ""; }
        string IStringParameter.GetValue() { return (string)owner.Get(name) ?? ""; }
        public void SetValue(string value) { owner.Set(name, value); }
        /// <summary>
        /// Fails only on a closed camera; unlike pylon, any value passes, unchecked against range
        /// or entries.
        /// </summary>
        public bool TrySetValue(string value) { return Try(() => owner.Set(name, value)); }

        long IIntegerParameter.GetValue() { return Convert.ToInt64(owner.Get(name) ?? 0L); }
        public void SetValue(long value) { owner.Set(name, value); }
        public bool TrySetValue(long value) { return Try(() => owner.Set(name, value)); }

        static bool Try(Action a)
        {
            try { a(); return true; }
            catch (InvalidOperationException) { return false; }
        }
    }
}
