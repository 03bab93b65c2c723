// Moved from src/SBSDKNet.cs (the second copy, out of the build): its enums, delegate and callback types.
using System;

namespace SBSDKNet
{
    public enum SBDeviceStatus
    {
        OK = 0,
        DISCONNECTED = 1,
        CAMERA_NOT_FOUND = 10,
        PROJECTOR_NOT_FOUND = 20,
        UNKNOWN = 99,
    }

    public enum SBScannerModel
    {
        MELRARIA_SCANNER = -1,
        L6 = 0,
        S1 = 1,
        S5 = 2,
        H3 = 3,
        Carbon = 4,
        EVM = 5,
        V1 = 6,
        C210 = 10,
        C506 = 11,
        C504 = 12,
        SB_SCANNER_TESTBOX_2 = 20,
        SB_SCANNER_TESTBOX_2L = 21,
        SB_SCANNER_TSENSOR_1_3L = 22,
        SB_SCANNER_TSENSOR_STAR_2 = 23,
        SB_SCANNER_TSENSOR_MFG_2 = 24,
        Unknown = 99,
    }

    /// <summary>
    /// Each value is a single bit, so a reported type can be tested with a mask, as
    /// SBScanner.IsGigEScanner does with GigE | GigE_CSeries. SBScannerTypeRTK5 is the same value
    /// as TRIGGERBOX, not a bit of its own.
    /// </summary>
    public enum SBScannerType
    {
        GigE = 0x1,
        GigE_CSeries = 0x2,
        USB = 0x4,
        BlueIndiDrone70 = 0x8,
        TRIGGERBOX = 0x10,
        SBScannerTypeRTK5 = TRIGGERBOX
    }

    /// <summary>
    /// The numbers travel as plain ints: SBScanner.OnSetPattern casts a member to int for the
    /// device, and GetPattern matches the device's int back against these members, so renumbering a
    /// member breaks that round trip. No member has the value 2.
    /// </summary>
    public enum SBProjectorPatterns
    {
        WHITE = 0,
        BLACK = 1,
        PHASE = 3,
        FOCUS = 4,
        LOGO = 5,
        HORZBINSHIFT = 6,
        VERTBINSHIFT = 7,
        PHASE_SHIFT = 8,
        VERTPHASE_SHIFT = 9
    }

    public enum SBProjectorColors
    {
        /// <summary>
        /// Members take implicit values from their order: Blue 0, Green 1, RED 2, White 3.
        /// </summary>
        Blue,
        Green,
        RED,
        White,
    }

    public enum SBScanTypes
    {
        MESH,
        POINTCLOUD
    }

    public enum SBHandheldButtons
    {
        INVALID_INPUT = -1,
        PAUSE_AND_RESUME_BUTTON = 0,
        START_AND_STOP_BUTTON = 1,
    }

    public enum SBScannerEventTypes
    {
        EVENT_CAPTURE_END,
        EVENT_TRANSFER_END,
        EVENT_MESH_GENERATION_END,
        EVENT_BUTTON,
        EVENT_TRIGGER,
    }

    public enum SBPixelFormat
    {
        PIXELFORMAT_MONO8,
        PIXELFORMAT_BAYERRG8,
        PIXELFORMAT_BAYERGR8,
        PIXELFORMAT_BAYERBG8,
        PIXELFORMAT_UNKNOWN
    }

    /// <summary>
    /// One delegate receives every message as the base type, and receivers test the concrete type:
    /// SBScanner.CaptureImages keeps only SBImageCallbackMessage and ignores error and event
    /// messages.
    /// </summary>
    public delegate void SBCallback(SBCallbackMessage msg);

    public partial class SBImageCallbackMessage : SBCallbackMessage
    {
        public System.Collections.Generic.List<SBImage> images;
    }

    public partial class SBErrorCallbackMessage : SBCallbackMessage
    {
        public String error;
    }

    public partial class SBEventCallbackMessage : SBCallbackMessage
    {
        public SBScannerEventTypes eventType;

        //event params
        public SBHandheldButtons button;
    }

    public enum SBMessageTypes
    {
        MESSAGE_ERROR,
        MESSAGE_EVENT,
        MESSAGE_IMAGE,
        MESSAGE_SCANDATA,
        RESULT_READY_IMAGE
    }

}
