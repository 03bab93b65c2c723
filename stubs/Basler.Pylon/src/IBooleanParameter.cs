// Stand-in for Basler.Pylon (camera SDK), camera part: a boolean parameter.
namespace Basler.Pylon
{
    public partial interface IBooleanParameter
    {
        bool IsWritable { get; }
        bool GetValue();
        void SetValue(bool value);
        bool TrySetValue(bool value);
    }
}
