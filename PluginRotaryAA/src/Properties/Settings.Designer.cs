namespace PluginRotaryAA.Properties {
    
    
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
        public int[] _Rotary_AA_CurrentSteps {
            get {
                return ((int[])(this["_Rotary_AA_CurrentSteps"]));
            }
            set {
                this["_Rotary_AA_CurrentSteps"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public double Rotary_AA_MaxSpeed {
            get {
                return ((double)(this["Rotary_AA_MaxSpeed"]));
            }
            set {
                this["Rotary_AA_MaxSpeed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1600")]
        public int Rotary_AA_StepsTurn {
            get {
                return ((int)(this["Rotary_AA_StepsTurn"]));
            }
            set {
                this["Rotary_AA_StepsTurn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double Rotary_AA_BaseSpeed {
            get {
                return ((double)(this["Rotary_AA_BaseSpeed"]));
            }
            set {
                this["Rotary_AA_BaseSpeed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("250")]
        public double Rotary_AA_Acceleration {
            get {
                return ((double)(this["Rotary_AA_Acceleration"]));
            }
            set {
                this["Rotary_AA_Acceleration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int Rotary_AA_Timeout {
            get {
                return ((int)(this["Rotary_AA_Timeout"]));
            }
            set {
                this["Rotary_AA_Timeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Rotary_AA_OverrideMotorProfile {
            get {
                return ((bool)(this["Rotary_AA_OverrideMotorProfile"]));
            }
            set {
                this["Rotary_AA_OverrideMotorProfile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Rotary_AA_Reset_RotarySteps {
            get {
                return ((bool)(this["Rotary_AA_Reset_RotarySteps"]));
            }
            set {
                this["Rotary_AA_Reset_RotarySteps"] = value;
            }
        }
    }
}
