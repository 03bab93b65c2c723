// Stand-in for Basler.Pylon (camera SDK), camera part: the name of a boolean parameter.
namespace Basler.Pylon { public partial class BooleanName : ParameterName { public BooleanName(string name) : base(name) { } } }
