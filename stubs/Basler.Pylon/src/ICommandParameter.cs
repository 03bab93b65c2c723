// Stand-in for Basler.Pylon (camera SDK), camera part: a command parameter.
namespace Basler.Pylon
{
    public partial interface ICommandParameter
    {
        bool IsWritable { get; }
        void Execute();
    }
}
