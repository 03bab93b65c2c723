// Stand-in for Basler.Pylon (camera SDK), camera part: the name of a floating-point parameter.
namespace Basler.Pylon { public partial class FloatName : ParameterName { public FloatName(string name) : base(name) { } } }
