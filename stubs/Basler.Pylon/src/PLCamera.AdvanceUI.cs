// Stand-in for Basler.Pylon (camera SDK): the parameter names that the Advance plug-in UI's Basler settings window reads.
namespace Basler.Pylon
{
    public static partial class PLCamera
    {
        public static readonly FloatName DeviceTemperature = new FloatName("DeviceTemperature");
    }
}
