namespace GocatorUI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        [global::System.Configuration.SettingsDescriptionAttribute("How long to wait before applying an exposure change when using the trackbar.  This pr" +
            "events the user from spamming the input to flood the scanner.")]
        public int Cameras_General_ExposureChangeDelay {
            get {
                return ((int)(this["Cameras_General_ExposureChangeDelay"]));
            }
            set {
                this["Cameras_General_ExposureChangeDelay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Calibrating_ShowHealthStatistics {
            get {
                return ((bool)(this["Calibrating_ShowHealthStatistics"]));
            }
            set {
                this["Calibrating_ShowHealthStatistics"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Calibrating_OpenCV_Panel {
            get {
                return ((bool)(this["Calibrating_OpenCV_Panel"]));
            }
            set {
                this["Calibrating_OpenCV_Panel"] = value;
            }
        }
    }
}
