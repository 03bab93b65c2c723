namespace AdvanceUI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int Calibrating_Continuous_Interval {
            get {
                return ((int)(this["Calibrating_Continuous_Interval"]));
            }
            set {
                this["Calibrating_Continuous_Interval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("25")]
        public float Calibrating_Continuous_CountdownScale {
            get {
                return ((float)(this["Calibrating_Continuous_CountdownScale"]));
            }
            set {
                this["Calibrating_Continuous_CountdownScale"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.SettingsDescriptionAttribute("The current camera type.")]
        public string Cameras_General_Type {
            get {
                return ((string)(this["Cameras_General_Type"]));
            }
            set {
                this["Cameras_General_Type"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.SettingsDescriptionAttribute("Allow a camera to be used multiple times in a scanner setup.")]
        public bool Calibrating_AllowSameCamera {
            get {
                return ((bool)(this["Calibrating_AllowSameCamera"]));
            }
            set {
                this["Calibrating_AllowSameCamera"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Scanning_Advance_TestCapture_Pattern {
            get {
                return ((int)(this["Scanning_Advance_TestCapture_Pattern"]));
            }
            set {
                this["Scanning_Advance_TestCapture_Pattern"] = value;
            }
        }
    }
}
