// Stand-in for Basler.Pylon (camera SDK), camera part: the names of the camera object's own parameters.
namespace Basler.Pylon
{
    public static partial class PLCameraInstance
    {
        public static readonly IntegerName MaxNumBuffer = new IntegerName("MaxNumBuffer");
    }
}
