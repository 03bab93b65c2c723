// Stand-in for Basler.Pylon (camera SDK), camera part: an integer parameter's state and range.
namespace Basler.Pylon
{
    public partial interface IIntegerParameter
    {
        bool IsWritable { get; }
        long GetMinimum();
        long GetMaximum();
    }
}
