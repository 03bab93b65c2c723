namespace PluginRotaryCX.Properties
{


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int[] _Rotary_CX_CurrentSteps
        {
            get
            {
                return ((int[])(this[("_Rotary_CX_CurrentSteps")]));
            }
            set
            {
                this[("_Rotary_CX_CurrentSteps")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("360")]
        public int Rotary_CX_StepsTurn
        {
            get
            {
                return ((int)(this[("Rotary_CX_StepsTurn")]));
            }
            set
            {
                this[("Rotary_CX_StepsTurn")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int Rotary_CX_Timeout
        {
            get
            {
                return ((int)(this[("Rotary_CX_Timeout")]));
            }
            set
            {
                this[("Rotary_CX_Timeout")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Rotary_CX_OverrideMotorProfile
        {
            get
            {
                return ((bool)(this[("Rotary_CX_OverrideMotorProfile")]));
            }
            set
            {
                this[("Rotary_CX_OverrideMotorProfile")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Rotary_CX_Reset_RotarySteps
        {
            get
            {
                return ((bool)(this[("Rotary_CX_Reset_RotarySteps")]));
            }
            set
            {
                this[("Rotary_CX_Reset_RotarySteps")] = value;
            }
        }
    }
}
