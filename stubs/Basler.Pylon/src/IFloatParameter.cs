// Stand-in for Basler.Pylon (camera SDK), camera part: a floating-point parameter.
namespace Basler.Pylon
{
    public partial interface IFloatParameter
    {
        bool IsWritable { get; }
        bool IsReadable { get; }
        double GetValue();
        double GetMinimum();
        double GetMaximum();
        void SetValue(double value);
        bool TrySetValue(double value);
    }
}
