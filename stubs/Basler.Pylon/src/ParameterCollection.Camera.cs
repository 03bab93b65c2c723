// Stand-in for Basler.Pylon (camera SDK), camera part: the further parameter kinds.
namespace Basler.Pylon
{
    public partial class ParameterCollection
    {
        public IFloatParameter this[FloatName name] { get { return new Parameter(this, name.Name); } }
        public IBooleanParameter this[BooleanName name] { get { return new Parameter(this, name.Name); } }
        public ICommandParameter this[CommandName name] { get { return new Parameter(this, name.Name); } }
    }
}
