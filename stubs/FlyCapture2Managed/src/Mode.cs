// Stand-in for FlyCapture2Managed (camera SDK), camera part: the Format7 modes.
namespace FlyCapture2Managed { public enum Mode { Mode0, Mode1, Mode2, Mode3 } }
