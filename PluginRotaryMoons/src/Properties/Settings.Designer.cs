namespace PluginRotaryMoons.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int[] _Rotary_Moons_CurrentSteps {
            get {
                return ((int[])(this["_Rotary_Moons_CurrentSteps"]));
            }
            set {
                this["_Rotary_Moons_CurrentSteps"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public double Rotary_Moons_Speed {
            get {
                return ((double)(this["Rotary_Moons_Speed"]));
            }
            set {
                this["Rotary_Moons_Speed"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double Rotary_Moons_Acceleration {
            get {
                return ((double)(this["Rotary_Moons_Acceleration"]));
            }
            set {
                this["Rotary_Moons_Acceleration"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1800000")]
        public int Rotary_Moons_StepsTurn1 {
            get {
                return ((int)(this["Rotary_Moons_StepsTurn1"]));
            }
            set {
                this["Rotary_Moons_StepsTurn1"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int Rotary_Moons_Timeout {
            get {
                return ((int)(this["Rotary_Moons_Timeout"]));
            }
            set {
                this["Rotary_Moons_Timeout"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1800000")]
        public int Rotary_Moons_StepsTurn2 {
            get {
                return ((int)(this["Rotary_Moons_StepsTurn2"]));
            }
            set {
                this["Rotary_Moons_StepsTurn2"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1800000")]
        public int Rotary_Moons_StepsTurn3 {
            get {
                return ((int)(this["Rotary_Moons_StepsTurn3"]));
            }
            set {
                this["Rotary_Moons_StepsTurn3"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1800000")]
        public int Rotary_Moons_StepsTurn4 {
            get {
                return ((int)(this["Rotary_Moons_StepsTurn4"]));
            }
            set {
                this["Rotary_Moons_StepsTurn4"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int Rotary_Moons_Protocol {
            get {
                return ((int)(this["Rotary_Moons_Protocol"]));
            }
            set {
                this["Rotary_Moons_Protocol"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double Rotary_Moons_Current {
            get {
                return ((double)(this["Rotary_Moons_Current"]));
            }
            set {
                this["Rotary_Moons_Current"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.2")]
        public double Rotary_Moons_Idle_Current {
            get {
                return ((double)(this["Rotary_Moons_Idle_Current"]));
            }
            set {
                this["Rotary_Moons_Idle_Current"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double Rotary_Moons_Acceleration_Current {
            get {
                return ((double)(this["Rotary_Moons_Acceleration_Current"]));
            }
            set {
                this["Rotary_Moons_Acceleration_Current"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("21")]
        public int Rotary_Moons_Command_Mode {
            get {
                return ((int)(this["Rotary_Moons_Command_Mode"]));
            }
            set {
                this["Rotary_Moons_Command_Mode"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int Rotary_Moons_Microstep_Resolution {
            get {
                return ((int)(this["Rotary_Moons_Microstep_Resolution"]));
            }
            set {
                this["Rotary_Moons_Microstep_Resolution"] = value;
            }
        }
    }
}
