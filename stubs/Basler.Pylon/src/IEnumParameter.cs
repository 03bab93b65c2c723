// Stand-in for Basler.Pylon (camera SDK): an enumeration parameter.
namespace Basler.Pylon
{
    public partial interface IEnumParameter
    {
        string GetValue();
        void SetValue(string value);
        bool TrySetValue(string value);
    }
}
