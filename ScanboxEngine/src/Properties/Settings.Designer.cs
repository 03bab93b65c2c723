namespace ScanboxEngine.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".bmp")]
        public string Scanning_ScanBox_Image_TextureFileFormat {
            get {
                return ((string)(this["Scanning_ScanBox_Image_TextureFileFormat"]));
            }
            set {
                this["Scanning_ScanBox_Image_TextureFileFormat"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".bmp")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Scanning_ScanBox_Image_ScanFileFormat {
            get {
                return ((string)(this["Scanning_ScanBox_Image_ScanFileFormat"]));
            }
            set {
                this["Scanning_ScanBox_Image_ScanFileFormat"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int Cameras_ScanBox_VideoFrameRate {
            get {
                return ((int)(this["Cameras_ScanBox_VideoFrameRate"]));
            }
            set {
                this["Cameras_ScanBox_VideoFrameRate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public float Cameras_ScanBox_MaxExposureTime {
            get {
                return ((float)(this["Cameras_ScanBox_MaxExposureTime"]));
            }
            set {
                this["Cameras_ScanBox_MaxExposureTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int Projectors_ScanBox_RefreshRate {
            get {
                return ((int)(this["Projectors_ScanBox_RefreshRate"]));
            }
            set {
                this["Projectors_ScanBox_RefreshRate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Cameras_ScanBox_LowVideoResolution {
            get {
                return ((bool)(this["Cameras_ScanBox_LowVideoResolution"]));
            }
            set {
                this["Cameras_ScanBox_LowVideoResolution"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        public int Scanning_ScanBox_Capture_WaitTimeout {
            get {
                return ((int)(this["Scanning_ScanBox_Capture_WaitTimeout"]));
            }
            set {
                this["Scanning_ScanBox_Capture_WaitTimeout"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Scanning_ScanBox_SaveImagesOnDisk {
            get {
                return ((bool)(this["Scanning_ScanBox_SaveImagesOnDisk"]));
            }
            set {
                this["Scanning_ScanBox_SaveImagesOnDisk"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public double _Handheld_Preset_Standard_P2P {
            get {
                return ((double)(this["_Handheld_Preset_Standard_P2P"]));
            }
            set {
                this["_Handheld_Preset_Standard_P2P"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int _Handheld_Preset_Standard_SampleSize {
            get {
                return ((int)(this["_Handheld_Preset_Standard_SampleSize"]));
            }
            set {
                this["_Handheld_Preset_Standard_SampleSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.25")]
        public double _Handheld_Preset_Standard_ICP_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Standard_ICP_Tol"]));
            }
            set {
                this["_Handheld_Preset_Standard_ICP_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.25")]
        public double _Handheld_Preset_Standard_Global_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Standard_Global_Tol"]));
            }
            set {
                this["_Handheld_Preset_Standard_Global_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int _Handheld_Preset_Standard_Timeout {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Timeout"]));
            }
            set {
                this["_Handheld_Preset_Standard_Timeout"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int _Handheld_Preset_Standard_NumEval {
            get {
                return ((int)(this["_Handheld_Preset_Standard_NumEval"]));
            }
            set {
                this["_Handheld_Preset_Standard_NumEval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int _Handheld_Preset_Standard_ICPIteration {
            get {
                return ((int)(this["_Handheld_Preset_Standard_ICPIteration"]));
            }
            set {
                this["_Handheld_Preset_Standard_ICPIteration"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public double _Handheld_Preset_Strict_P2P {
            get {
                return ((double)(this["_Handheld_Preset_Strict_P2P"]));
            }
            set {
                this["_Handheld_Preset_Strict_P2P"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public int _Handheld_Preset_Strict_SampleSize {
            get {
                return ((int)(this["_Handheld_Preset_Strict_SampleSize"]));
            }
            set {
                this["_Handheld_Preset_Strict_SampleSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.05")]
        public double _Handheld_Preset_Strict_ICP_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Strict_ICP_Tol"]));
            }
            set {
                this["_Handheld_Preset_Strict_ICP_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.12")]
        public double _Handheld_Preset_Strict_Global_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Strict_Global_Tol"]));
            }
            set {
                this["_Handheld_Preset_Strict_Global_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int _Handheld_Preset_Strict_Timeout {
            get {
                return ((int)(this["_Handheld_Preset_Strict_Timeout"]));
            }
            set {
                this["_Handheld_Preset_Strict_Timeout"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int _Handheld_Preset_Strict_NumEval {
            get {
                return ((int)(this["_Handheld_Preset_Strict_NumEval"]));
            }
            set {
                this["_Handheld_Preset_Strict_NumEval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int _Handheld_Preset_Strict_ICPIteration {
            get {
                return ((int)(this["_Handheld_Preset_Strict_ICPIteration"]));
            }
            set {
                this["_Handheld_Preset_Strict_ICPIteration"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.125")]
        public double _Handheld_Finalize_P2P_Detail_Level_High {
            get {
                return ((double)(this["_Handheld_Finalize_P2P_Detail_Level_High"]));
            }
            set {
                this["_Handheld_Finalize_P2P_Detail_Level_High"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.2")]
        public double _Handheld_Finalize_P2P_Detail_Level_Medium {
            get {
                return ((double)(this["_Handheld_Finalize_P2P_Detail_Level_Medium"]));
            }
            set {
                this["_Handheld_Finalize_P2P_Detail_Level_Medium"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double _Handheld_Finalize_P2P_Detail_Level_Low {
            get {
                return ((double)(this["_Handheld_Finalize_P2P_Detail_Level_Low"]));
            }
            set {
                this["_Handheld_Finalize_P2P_Detail_Level_Low"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int _Handheld_Preset_Standard_SamplingType {
            get {
                return ((int)(this["_Handheld_Preset_Standard_SamplingType"]));
            }
            set {
                this["_Handheld_Preset_Standard_SamplingType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int _Handheld_Preset_Strict_SamplingType {
            get {
                return ((int)(this["_Handheld_Preset_Strict_SamplingType"]));
            }
            set {
                this["_Handheld_Preset_Strict_SamplingType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Blue")]
        public string _ScanBox_ProjectorColor {
            get {
                return ((string)(this["_ScanBox_ProjectorColor"]));
            }
            set {
                this["_ScanBox_ProjectorColor"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool _ScanBox_FlickerReductionEnabled {
            get {
                return ((bool)(this["_ScanBox_FlickerReductionEnabled"]));
            }
            set {
                this["_ScanBox_FlickerReductionEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double _Handheld_Preset_Strict_OverlappingTolerance {
            get {
                return ((double)(this["_Handheld_Preset_Strict_OverlappingTolerance"]));
            }
            set {
                this["_Handheld_Preset_Strict_OverlappingTolerance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double _Handheld_Preset_Standard_OverlappingTolerance {
            get {
                return ((double)(this["_Handheld_Preset_Standard_OverlappingTolerance"]));
            }
            set {
                this["_Handheld_Preset_Standard_OverlappingTolerance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public double _Handheld_Preset_Marker_P2P {
            get {
                return ((double)(this["_Handheld_Preset_Marker_P2P"]));
            }
            set {
                this["_Handheld_Preset_Marker_P2P"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int _Handheld_Preset_Marker_SampleSize {
            get {
                return ((int)(this["_Handheld_Preset_Marker_SampleSize"]));
            }
            set {
                this["_Handheld_Preset_Marker_SampleSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double _Handheld_Preset_Marker_ICP_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Marker_ICP_Tol"]));
            }
            set {
                this["_Handheld_Preset_Marker_ICP_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.35")]
        public double _Handheld_Preset_Marker_Global_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Marker_Global_Tol"]));
            }
            set {
                this["_Handheld_Preset_Marker_Global_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public int _Handheld_Preset_Marker_Timeout {
            get {
                return ((int)(this["_Handheld_Preset_Marker_Timeout"]));
            }
            set {
                this["_Handheld_Preset_Marker_Timeout"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int _Handheld_Preset_Marker_NumEval {
            get {
                return ((int)(this["_Handheld_Preset_Marker_NumEval"]));
            }
            set {
                this["_Handheld_Preset_Marker_NumEval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("40")]
        public int _Handheld_Preset_Marker_ICPIteration {
            get {
                return ((int)(this["_Handheld_Preset_Marker_ICPIteration"]));
            }
            set {
                this["_Handheld_Preset_Marker_ICPIteration"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double _Handheld_Preset_Marker_OverlappingTolerance {
            get {
                return ((double)(this["_Handheld_Preset_Marker_OverlappingTolerance"]));
            }
            set {
                this["_Handheld_Preset_Marker_OverlappingTolerance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int _Handheld_Preset_Marker_SamplingType {
            get {
                return ((int)(this["_Handheld_Preset_Marker_SamplingType"]));
            }
            set {
                this["_Handheld_Preset_Marker_SamplingType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        public double _Handheld_Preset_Marker_Fine_ICP_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Marker_Fine_ICP_Tol"]));
            }
            set {
                this["_Handheld_Preset_Marker_Fine_ICP_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.15")]
        public double _Handheld_Preset_Marker_Fine_Global_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Marker_Fine_Global_Tol"]));
            }
            set {
                this["_Handheld_Preset_Marker_Fine_Global_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public double _Handheld_Preset_Standard_Tight_P2P {
            get {
                return ((double)(this["_Handheld_Preset_Standard_Tight_P2P"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_P2P"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public int _Handheld_Preset_Standard_Tight_SampleSize {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Tight_SampleSize"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_SampleSize"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.08")]
        public double _Handheld_Preset_Standard_Tight_ICP_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Standard_Tight_ICP_Tol"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_ICP_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.2")]
        public double _Handheld_Preset_Standard_Tight_Global_Tol {
            get {
                return ((double)(this["_Handheld_Preset_Standard_Tight_Global_Tol"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_Global_Tol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public int _Handheld_Preset_Standard_Tight_Timeout {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Tight_Timeout"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_Timeout"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public int _Handheld_Preset_Standard_Tight_NumEval {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Tight_NumEval"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_NumEval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int _Handheld_Preset_Standard_Tight_ICPIteration {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Tight_ICPIteration"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_ICPIteration"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double _Handheld_Preset_Standard_Tight_OverlappingTolerance {
            get {
                return ((double)(this["_Handheld_Preset_Standard_Tight_OverlappingTolerance"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_OverlappingTolerance"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int _Handheld_Preset_Standard_Tight_SamplingType {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Tight_SamplingType"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_SamplingType"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int _Handheld_Preset_Standard_Tight_Failed_Scan_Limit {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Tight_Failed_Scan_Limit"]));
            }
            set {
                this["_Handheld_Preset_Standard_Tight_Failed_Scan_Limit"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int _Handheld_Preset_Standard_Failed_Scan_Limit {
            get {
                return ((int)(this["_Handheld_Preset_Standard_Failed_Scan_Limit"]));
            }
            set {
                this["_Handheld_Preset_Standard_Failed_Scan_Limit"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int _Handheld_Preset_Strict_Failed_Scan_Limit {
            get {
                return ((int)(this["_Handheld_Preset_Strict_Failed_Scan_Limit"]));
            }
            set {
                this["_Handheld_Preset_Strict_Failed_Scan_Limit"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int _Handheld_Preset_Marker_Failed_Scan_Limit {
            get {
                return ((int)(this["_Handheld_Preset_Marker_Failed_Scan_Limit"]));
            }
            set {
                this["_Handheld_Preset_Marker_Failed_Scan_Limit"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        public float Cameras_ScanBox_MinExposureTime {
            get {
                return ((float)(this["Cameras_ScanBox_MinExposureTime"]));
            }
            set {
                this["Cameras_ScanBox_MinExposureTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_ScanBox_TestCapture_Pattern {
            get {
                return ((int)(this["Scanning_ScanBox_TestCapture_Pattern"]));
            }
            set {
                this["Scanning_ScanBox_TestCapture_Pattern"] = value;
            }
        }
    }
}
