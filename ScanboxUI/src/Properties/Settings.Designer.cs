namespace ScanboxUI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9" +
        ".0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int Calibrating_ScanBox_Continuous_Interval {
            get {
                return ((int)(this["Calibrating_ScanBox_Continuous_Interval"]));
            }
            set {
                this["Calibrating_ScanBox_Continuous_Interval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public float Calibrating_ScanBox_Continuous_CountdownScale {
            get {
                return ((float)(this["Calibrating_ScanBox_Continuous_CountdownScale"]));
            }
            set {
                this["Calibrating_ScanBox_Continuous_CountdownScale"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Calibrating_ScanBox_AllowSameCamera {
            get {
                return ((bool)(this["Calibrating_ScanBox_AllowSameCamera"]));
            }
            set {
                this["Calibrating_ScanBox_AllowSameCamera"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Scanning_Show_HHFrameCounter {
            get {
                return ((bool)(this["Scanning_Show_HHFrameCounter"]));
            }
            set {
                this["Scanning_Show_HHFrameCounter"] = value;
            }
        }
    }
}
