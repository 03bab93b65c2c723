// Stand-in for Basler.Pylon (camera SDK): the camera parameter names used by the program.
namespace Basler.Pylon
{
    public static partial class PLCamera
    {
        public partial class UserDefinedValueSelectorEnum : EnumName
        {
            public UserDefinedValueSelectorEnum() : base("UserDefinedValueSelector") { }
            public readonly string Value1 = "Value1", Value2 = "Value2", Value3 = "Value3", Value4 = "Value4", Value5 = "Value5";
        }

        public static readonly UserDefinedValueSelectorEnum UserDefinedValueSelector = new UserDefinedValueSelectorEnum();
        public static readonly IntegerName UserDefinedValue = new IntegerName("UserDefinedValue");
        public static readonly StringName DeviceSerialNumber = new StringName("DeviceSerialNumber");
    }
}
