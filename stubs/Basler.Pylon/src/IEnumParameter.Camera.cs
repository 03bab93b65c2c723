// Stand-in for Basler.Pylon (camera SDK), camera part: an enumeration parameter's state and its values.
namespace Basler.Pylon
{
    public partial interface IEnumParameter
    {
        bool IsWritable { get; }
        string[] ToArray();
    }
}
