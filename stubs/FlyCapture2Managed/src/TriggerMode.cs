// Stand-in for FlyCapture2Managed (camera SDK), camera part: the trigger settings (source 7 is the software trigger).
namespace FlyCapture2Managed
{
    public partial class TriggerMode
    {
        public bool onOff;
        public uint polarity, source, mode, parameter;
        internal TriggerMode Copy() { return (TriggerMode)MemberwiseClone(); }
    }
}
