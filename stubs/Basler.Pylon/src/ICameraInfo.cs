// Stand-in for Basler.Pylon (camera SDK): the description of a found camera.
namespace Basler.Pylon
{
    public partial interface ICameraInfo
    {
        string SerialNumber { get; }
    }
}
