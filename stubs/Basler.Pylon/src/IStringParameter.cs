// Stand-in for Basler.Pylon (camera SDK): a string parameter.
namespace Basler.Pylon
{
    public partial interface IStringParameter
    {
        string GetValue();
        void SetValue(string value);
        bool TrySetValue(string value);
    }
}
