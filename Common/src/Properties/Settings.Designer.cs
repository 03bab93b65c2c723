namespace Common.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0" +
        ".0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Global_AutoFlushLog {
            get {
                return ((bool)(this["Global_AutoFlushLog"]));
            }
            set {
                this["Global_AutoFlushLog"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bmp,jpg,gif,png,tga,jpeg,tiff,tif")]
        public string Global_ImageFormats {
            get {
                return ((string)(this["Global_ImageFormats"]));
            }
            set {
                this["Global_ImageFormats"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public int Global_Xml_LockRetries {
            get {
                return ((int)(this["Global_Xml_LockRetries"]));
            }
            set {
                this["Global_Xml_LockRetries"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public int Global_Xml_LockWaitTime {
            get {
                return ((int)(this["Global_Xml_LockWaitTime"]));
            }
            set {
                this["Global_Xml_LockWaitTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string _Global_Culture {
            get {
                return ((string)(this["_Global_Culture"]));
            }
            set {
                this["_Global_Culture"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Global_LogPath {
            get {
                return ((string)(this["Global_LogPath"]));
            }
            set {
                this["Global_LogPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.05")]
        [global::System.Configuration.SettingsDescription("Overall changed pixels to be considered an image in motion.")]
        public double Scanning_MotionDetector_ImageThreshold {
            get {
                return ((double)(this["Scanning_MotionDetector_ImageThreshold"]));
            }
            set {
                this["Scanning_MotionDetector_ImageThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.SettingsDescription("Minimum pixel threshold for low exposure motion detection.")]
        public int Scanning_MotionDetector_MinPixelThreshold {
            get {
                return ((int)(this["Scanning_MotionDetector_MinPixelThreshold"]));
            }
            set {
                this["Scanning_MotionDetector_MinPixelThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        [global::System.Configuration.SettingsDescription("Maximum pixel threshold for high exposure motion detection.")]
        public int Scanning_MotionDetector_MaxPixelThreshold {
            get {
                return ((int)(this["Scanning_MotionDetector_MaxPixelThreshold"]));
            }
            set {
                this["Scanning_MotionDetector_MaxPixelThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        [global::System.Configuration.SettingsDescription("Any pixel value below this amount is considered pure black.")]
        public int Scanning_MotionDetector_MinIntensity {
            get {
                return ((int)(this["Scanning_MotionDetector_MinIntensity"]));
            }
            set {
                this["Scanning_MotionDetector_MinIntensity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("245")]
        [global::System.Configuration.SettingsDescription("Any pixel value above this amount is considered pure white.")]
        public int Scanning_MotionDetector_MaxIntensity {
            get {
                return ((int)(this["Scanning_MotionDetector_MaxIntensity"]));
            }
            set {
                this["Scanning_MotionDetector_MaxIntensity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.SettingsDescription("Evaluate every n pixels during motion detection.")]
        public int Scanning_MotionDetector_StepSize {
            get {
                return ((int)(this["Scanning_MotionDetector_StepSize"]));
            }
            set {
                this["Scanning_MotionDetector_StepSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1592734543")]
        public int _DUID {
            get {
                return ((int)(this["_DUID"]));
            }
            set {
                this["_DUID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Global_Driver_BlueHDI {
            get {
                return ((bool)(this["Global_Driver_BlueHDI"]));
            }
            set {
                this["Global_Driver_BlueHDI"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("None")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Global_RotaryDriver {
            get {
                return ((string)(this["Global_RotaryDriver"]));
            }
            set {
                this["Global_RotaryDriver"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Paths_ScannerData {
            get {
                return ((string)(this["Paths_ScannerData"]));
            }
            set {
                this["Paths_ScannerData"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Cameras_General_MaxExposureTime
        {
            get
            {
                return ((int)(this["Cameras_General_MaxExposureTime"]));
            }
            set
            {
                this["Cameras_General_MaxExposureTime"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHAlign_NumIteration
        {
            get
            {
                return ((int)(this["Scanning_HHAlign_NumIteration"]));
            }
            set
            {
                this["Scanning_HHAlign_NumIteration"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHAlign_Samples
        {
            get
            {
                return ((int)(this["Scanning_HHAlign_Samples"]));
            }
            set
            {
                this["Scanning_HHAlign_Samples"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHAlign_NumEval
        {
            get
            {
                return ((int)(this["Scanning_HHAlign_NumEval"]));
            }
            set
            {
                this["Scanning_HHAlign_NumEval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHAlign_Timeout
        {
            get
            {
                return ((int)(this["Scanning_HHAlign_Timeout"]));
            }
            set
            {
                this["Scanning_HHAlign_Timeout"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int Scanning_HHFinalize_OutlierRemoval_PointsInRadius
        {
            get
            {
                return ((int)(this["Scanning_HHFinalize_OutlierRemoval_PointsInRadius"]));
            }
            set
            {
                this["Scanning_HHFinalize_OutlierRemoval_PointsInRadius"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.2")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double Scanning_HHFinalize_OutlierRemoval_Radius
        {
            get
            {
                return ((double)(this["Scanning_HHFinalize_OutlierRemoval_Radius"]));
            }
            set
            {
                this["Scanning_HHFinalize_OutlierRemoval_Radius"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1.8")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public double Scanning_HHFinalize_Triangle_DegenerateFactor
        {
            get
            {
                return ((double)(this["Scanning_HHFinalize_Triangle_DegenerateFactor"]));
            }
            set
            {
                this["Scanning_HHFinalize_Triangle_DegenerateFactor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PoissonRecon_HH.exe")]
        public string Scanning_HHFinalize_Recon_Program_Path
        {
            get
            {
                return ((string)(this["Scanning_HHFinalize_Recon_Program_Path"]));
            }
            set
            {
                this["Scanning_HHFinalize_Recon_Program_Path"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHFinalize_Recon_SamplePerPoint
        {
            get
            {
                return ((int)(this["Scanning_HHFinalize_Recon_SamplePerPoint"]));
            }
            set
            {
                this["Scanning_HHFinalize_Recon_SamplePerPoint"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHFinalize_Recon_Depth
        {
            get
            {
                return ((int)(this["Scanning_HHFinalize_Recon_Depth"]));
            }
            set
            {
                this["Scanning_HHFinalize_Recon_Depth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SurfaceTrimmer_HH.exe")]
        public string Scanning_HHFinalize_Trim_Program_Path
        {
            get
            {
                return ((string)(this["Scanning_HHFinalize_Trim_Program_Path"]));
            }
            set
            {
                this["Scanning_HHFinalize_Trim_Program_Path"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHFinalize_Trim_Trim
        {
            get
            {
                return ((int)(this["Scanning_HHFinalize_Trim_Trim"]));
            }
            set
            {
                this["Scanning_HHFinalize_Trim_Trim"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.2")]
        public double Scanning_HHAlign_Global_Tolerance
        {
            get
            {
                return ((double)(this["Scanning_HHAlign_Global_Tolerance"]));
            }
            set
            {
                this["Scanning_HHAlign_Global_Tolerance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.18")]
        public double Scanning_HHAlign_ICP_Tolerance
        {
            get
            {
                return ((double)(this["Scanning_HHAlign_ICP_Tolerance"]));
            }
            set
            {
                this["Scanning_HHAlign_ICP_Tolerance"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHAlign_Max_Failed_Scan_Limit
        {
            get
            {
                return ((int)(this["Scanning_HHAlign_Max_Failed_Scan_Limit"]));
            }
            set
            {
                this["Scanning_HHAlign_Max_Failed_Scan_Limit"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int Scanning_HHAlign_RemoveScan_Count
        {
            get
            {
                return ((int)(this["Scanning_HHAlign_RemoveScan_Count"]));
            }
            set
            {
                this["Scanning_HHAlign_RemoveScan_Count"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Scanning_HH_Verbose_Report
        {
            get
            {
                return ((bool)(this["Scanning_HH_Verbose_Report"]));
            }
            set
            {
                this["Scanning_HH_Verbose_Report"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double Scanning_HHAlign_P2P_Finalize {
            get {
                return ((double)(this["Scanning_HHAlign_P2P_Finalize"]));
            }
            set {
                this["Scanning_HHAlign_P2P_Finalize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double Scanning_HHAlign_P2P {
            get {
                return ((double)(this["Scanning_HHAlign_P2P"]));
            }
            set {
                this["Scanning_HHAlign_P2P"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Global_MelroRex {
            get {
                return ((bool)(this["Global_MelroRex"]));
            }
            set {
                this["Global_MelroRex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HHAlign_SamplingType {
            get {
                return ((int)(this["Scanning_HHAlign_SamplingType"]));
            }
            set {
                this["Scanning_HHAlign_SamplingType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4000")]
        public int Scanning_HHAlign_NoPreview_Timeout {
            get {
                return ((int)(this["Scanning_HHAlign_NoPreview_Timeout"]));
            }
            set {
                this["Scanning_HHAlign_NoPreview_Timeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("800")]
        public int Scanning_HHAlign_NoPreview_SampleSize {
            get {
                return ((int)(this["Scanning_HHAlign_NoPreview_SampleSize"]));
            }
            set {
                this["Scanning_HHAlign_NoPreview_SampleSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PreviewMesh@Handheld")]
        public string _HandheldPreviewGroupID {
            get {
                return ((string)(this["_HandheldPreviewGroupID"]));
            }
            set {
                this["_HandheldPreviewGroupID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int _Current_UI_Tab {
            get {
                return ((int)(this["_Current_UI_Tab"]));
            }
            set {
                this["_Current_UI_Tab"] = value;
            }
        }        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double Scanning_HHAlign_OverlappingTolerance {
            get {
                return ((double)(this["Scanning_HHAlign_OverlappingTolerance"]));
            }
            set {
                this["Scanning_HHAlign_OverlappingTolerance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("11")]
        public int Processing_Merging_Depth {
            get {
                return ((int)(this["Processing_Merging_Depth"]));
            }
            set {
                this["Processing_Merging_Depth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Processing_Merging_SamplesPerPoint {
            get {
                return ((int)(this["Processing_Merging_SamplesPerPoint"]));
            }
            set {
                this["Processing_Merging_SamplesPerPoint"] = value;
            }
        }
    
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Global_EyePrintPro {
            get {
                return ((bool)(this["Global_EyePrintPro"]));
            }
            set {
                this["Global_EyePrintPro"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Global_ValviNoPro {
            get {
                return ((bool)(this["Global_ValviNoPro"]));
            }
            set {
                this["Global_ValviNoPro"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Paths_ProjectData {
            get {
                return ((string)(this["Paths_ProjectData"]));
            }
            set {
                this["Paths_ProjectData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Paths_ScriptData {
            get {
                return ((string)(this["Paths_ScriptData"]));
            }
            set {
                this["Paths_ScriptData"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Paths_ExportScanner {
            get {
                return ((string)(this["Paths_ExportScanner"]));
            }
            set {
                this["Paths_ExportScanner"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Paths_ExportScans {
            get {
                return ((string)(this["Paths_ExportScans"]));
            }
            set {
                this["Paths_ExportScans"] = value;
            }
        }
    }
}
