// Stand-in for Basler.Pylon (camera SDK), camera part: the names of the sensor, exposure, colour, trigger and
// user-set parameters, with the enumeration values the program uses.
namespace Basler.Pylon
{
    public static partial class PLCamera
    {
        public partial class AcquisitionModeEnum : EnumName { public AcquisitionModeEnum() : base("AcquisitionMode") { } public readonly string Continuous = "Continuous", SingleFrame = "SingleFrame"; }
        public partial class AutoFunctionROISelectorEnum : EnumName { public AutoFunctionROISelectorEnum() : base("AutoFunctionROISelector") { } public readonly string ROI1 = "ROI1", ROI2 = "ROI2"; }
        public partial class BalanceRatioSelectorEnum : EnumName { public BalanceRatioSelectorEnum() : base("BalanceRatioSelector") { } public readonly string Red = "Red", Green = "Green", Blue = "Blue"; }
        public partial class BalanceWhiteAutoEnum : EnumName { public BalanceWhiteAutoEnum() : base("BalanceWhiteAuto") { } public readonly string Off = "Off", Once = "Once", Continuous = "Continuous"; }
        public partial class BinningModeEnum : EnumName { public BinningModeEnum(string name) : base(name) { } public readonly string Average = "Average", Sum = "Sum"; }
        public partial class AutoEnum : EnumName { public AutoEnum(string name) : base(name) { } public readonly string Off = "Off", Once = "Once", Continuous = "Continuous"; }
        public partial class PixelFormatEnum : EnumName { public PixelFormatEnum() : base("PixelFormat") { } public readonly string Mono8 = "Mono8", BayerRG8 = "BayerRG8", RGB8 = "RGB8"; }
        public partial class TriggerModeEnum : EnumName { public TriggerModeEnum() : base("TriggerMode") { } public readonly string On = "On", Off = "Off"; }
        public partial class TriggerSourceEnum : EnumName { public TriggerSourceEnum() : base("TriggerSource") { } public readonly string Software = "Software", Line1 = "Line1"; }
        public partial class UserSetSelectorEnum : EnumName { public UserSetSelectorEnum() : base("UserSetSelector") { } public readonly string Default = "Default", UserSet1 = "UserSet1"; }

        public static readonly AcquisitionModeEnum AcquisitionMode = new AcquisitionModeEnum();
        public static readonly AutoFunctionROISelectorEnum AutoFunctionROISelector = new AutoFunctionROISelectorEnum();
        public static readonly BalanceRatioSelectorEnum BalanceRatioSelector = new BalanceRatioSelectorEnum();
        public static readonly BalanceWhiteAutoEnum BalanceWhiteAuto = new BalanceWhiteAutoEnum();
        public static readonly BinningModeEnum BinningHorizontalMode = new BinningModeEnum("BinningHorizontalMode");
        public static readonly BinningModeEnum BinningVerticalMode = new BinningModeEnum("BinningVerticalMode");
        public static readonly AutoEnum ExposureAuto = new AutoEnum("ExposureAuto");
        public static readonly AutoEnum GainAuto = new AutoEnum("GainAuto");
        /// <summary>
        /// Only Mono8, BayerRG8 and RGB8 are named in this stub; the pylon pixel format enumeration
        /// names many more formats.
        /// </summary>
        public static readonly PixelFormatEnum PixelFormat = new PixelFormatEnum();
        public static readonly TriggerModeEnum TriggerMode = new TriggerModeEnum();
        public static readonly TriggerSourceEnum TriggerSource = new TriggerSourceEnum();
        public static readonly UserSetSelectorEnum UserSetSelector = new UserSetSelectorEnum();
        /// <summary>
        /// These two carry no value names in this stub, unlike pylon, where each enumeration
        /// parameter of PLCamera names its values.
        /// </summary>
        public static readonly EnumName LightSourcePreset = new EnumName("LightSourcePreset");
        public static readonly EnumName LightSourceSelector = new EnumName("LightSourceSelector");

        public static readonly FloatName BalanceRatio = new FloatName("BalanceRatio"), BalanceRatioAbs = new FloatName("BalanceRatioAbs"),
            BlackLevel = new FloatName("BlackLevel"), ExposureTime = new FloatName("ExposureTime"), Gain = new FloatName("Gain"),
            Gamma = new FloatName("Gamma"), ResultingFrameRate = new FloatName("ResultingFrameRate");
        public static readonly IntegerName AcquisitionFrameCount = new IntegerName("AcquisitionFrameCount"),
            BinningHorizontal = new IntegerName("BinningHorizontal"), BinningVertical = new IntegerName("BinningVertical"),
            Width = new IntegerName("Width"), Height = new IntegerName("Height"), OffsetX = new IntegerName("OffsetX"), OffsetY = new IntegerName("OffsetY");
        public static readonly BooleanName AutoFunctionROIUseWhiteBalance = new BooleanName("AutoFunctionROIUseWhiteBalance"),
            CenterX = new BooleanName("CenterX"), CenterY = new BooleanName("CenterY");
        public static readonly CommandName UserSetLoad = new CommandName("UserSetLoad"), UserSetSave = new CommandName("UserSetSave");
    }
}
