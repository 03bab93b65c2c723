namespace G3Engine.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_HDR_ExposureStepSize_G3 {
            get {
                return ((int)(this["Scanning_HDR_ExposureStepSize_G3"]));
            }
            set {
                this["Scanning_HDR_ExposureStepSize_G3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public float Scanning_HDR_ExposureIncrementFactor_G3 {
            get {
                return ((float)(this["Scanning_HDR_ExposureIncrementFactor_G3"]));
            }
            set {
                this["Scanning_HDR_ExposureIncrementFactor_G3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double Processing_PhaseErosion_G3 {
            get {
                return ((double)(this["Processing_PhaseErosion_G3"]));
            }
            set {
                this["Processing_PhaseErosion_G3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Processing_MeshErosion_G3 {
            get {
                return ((int)(this["Processing_MeshErosion_G3"]));
            }
            set {
                this["Processing_MeshErosion_G3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Scanning_UseAccelerator {
            get {
                return ((bool)(this["Scanning_UseAccelerator"]));
            }
            set {
                this["Scanning_UseAccelerator"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Scanning_ResetAreaAndSpacing {
            get {
                return ((bool)(this["Scanning_ResetAreaAndSpacing"]));
            }
            set {
                this["Scanning_ResetAreaAndSpacing"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Scanning_ReduceOcclusionEnabled {
            get {
                return ((bool)(this["Scanning_ReduceOcclusionEnabled"]));
            }
            set {
                this["Scanning_ReduceOcclusionEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Standard")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Scanning_ReduceOcclusionMode {
            get {
                return ((string)(this["Scanning_ReduceOcclusionMode"]));
            }
            set {
                this["Scanning_ReduceOcclusionMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_G3_ScanWaitTime {
            get {
                return ((int)(this["Scanning_G3_ScanWaitTime"]));
            }
            set {
                this["Scanning_G3_ScanWaitTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool _Scanning_G3_RawPointCloud {
            get {
                return ((bool)(this["_Scanning_G3_RawPointCloud"]));
            }
            set {
                this["_Scanning_G3_RawPointCloud"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Processing_Generation_Erosion_G3 {
            get {
                return ((int)(this["Processing_Generation_Erosion_G3"]));
            }
            set {
                this["Processing_Generation_Erosion_G3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public float Processing_Generation_SmallComponentTolerance_G3 {
            get {
                return ((float)(this["Processing_Generation_SmallComponentTolerance_G3"]));
            }
            set {
                this["Processing_Generation_SmallComponentTolerance_G3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public float Processing_Generation_DegenerateTriTol_G3 {
            get {
                return ((float)(this["Processing_Generation_DegenerateTriTol_G3"]));
            }
            set {
                this["Processing_Generation_DegenerateTriTol_G3"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public float Scanning_G3_DefaultSpacingInterval {
            get {
                return ((float)(this["Scanning_G3_DefaultSpacingInterval"]));
            }
            set {
                this["Scanning_G3_DefaultSpacingInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Scanning_G3_MeshDensity {
            get {
                return ((int)(this["Scanning_G3_MeshDensity"]));
            }
            set {
                this["Scanning_G3_MeshDensity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double Scanning_G3_FrameRateMaxLimit {
            get {
                return ((double)(this["Scanning_G3_FrameRateMaxLimit"]));
            }
            set {
                this["Scanning_G3_FrameRateMaxLimit"] = value;
            }
        }
    }
}
