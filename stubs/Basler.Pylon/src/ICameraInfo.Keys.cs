// Stand-in for Basler.Pylon (camera SDK), camera part: a found camera's description, read by key.
namespace Basler.Pylon
{
    public partial interface ICameraInfo
    {
        string this[string key] { get; }
    }
}
