// Stand-in for Basler.Pylon (camera SDK): the one device this stand-in presents.
using System.Collections.Generic;

namespace Basler.Pylon
{
    internal partial class StandInCameraInfo : ICameraInfo
    {
        public string SerialNumber { get { return "21000001"; } }
        // Parameter values the device keeps while the process runs, by parameter name
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal static readonly StandInCameraInfo Device = new StandInCameraInfo();
    }
}
