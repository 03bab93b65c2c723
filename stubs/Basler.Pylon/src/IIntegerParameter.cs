// Stand-in for Basler.Pylon (camera SDK): an integer parameter.
namespace Basler.Pylon
{
    public partial interface IIntegerParameter
    {
        long GetValue();
        void SetValue(long value);
        bool TrySetValue(long value);
    }
}
