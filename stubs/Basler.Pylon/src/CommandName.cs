// Stand-in for Basler.Pylon (camera SDK), camera part: the name of a command parameter.
namespace Basler.Pylon { public partial class CommandName : ParameterName { public CommandName(string name) : base(name) { } } }
