// Stand-in for Basler.Pylon (camera SDK): the typed names of camera parameters.
namespace Basler.Pylon
{
    public partial class ParameterName
    {
        public readonly string Name;
        public ParameterName(string name) { Name = name; }
        public override string ToString() { return Name; }
    }
    public partial class EnumName : ParameterName { public EnumName(string name) : base(name) { } }
    public partial class IntegerName : ParameterName { public IntegerName(string name) : base(name) { } }
    public partial class StringName : ParameterName { public StringName(string name) : base(name) { } }
}
