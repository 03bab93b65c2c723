using System;

namespace PluggableScannerBase
{
    /// <summary>
    /// Bit flags that a scanner combines to advertise what it supports; each value is a separate
    /// bit so they can be ORed together.
    /// </summary>
    [Flags]
    public enum Caps
    {
        None = 0x0,
        Markers = 0x01,        //Supports Target Marker capture
        Texture = 0x02,        //Stores texture (2D) images
        HDR = 0x04,           //Supports multiple exposures
        HighSensitivity = 0x08, //Supports sensitivity change
        Import = 0x10,         //Supports importing scans
        Export = 0x20,         //Supports exporting scans
        EasyScan = 0x40,        //Supports easy scan
        AutoExposure = 0x80,    //Supports Auto exposure calculation
        // the names that the engines and the host use for the flags above
        AUTO_EXPOSURE = AutoExposure,
        HDRExposure = HDR,
        CAPS_H3D_TEXTURE = Texture,
        // flags of their own
        DYNAMIC_EXPOSURE = 0x100,
        CAPS_DUAL_PHASE = 0x200,
        Calibration = 0x400,
        CameraAlignment = 0x800,
        DirectCapture = 0x1000,
        SCAN = 0x2000,
        VIDEO = 0x4000,
        EXPOSURE = 0x8000,
        PATTERNS = 0x10000,
        REDUCE_OPTICAL_OCCLUSION = 0x20000,
        NETWORK_CONFIGURATION = 0x40000
    }
}
