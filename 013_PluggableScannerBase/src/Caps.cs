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
        AutoExposure = 0x80    //Supports Auto exposure calculation
    }
}
