namespace FrameEditingTool.Properties
{


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        // Saves write the values held, defaults included, under Mono too (see Common's KeepValues).
        public Settings()
        {
            this.SettingsSaving += global::Common.Properties.Settings.KeepValues;
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Render_Mode
        {
            get
            {
                return ((int)(this[("Render_Mode")]));
            }
            set
            {
                this[("Render_Mode")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Render_PreviewDensity
        {
            get
            {
                return ((int)(this[("Render_PreviewDensity")]));
            }
            set
            {
                this[("Render_PreviewDensity")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Render_LockCamera
        {
            get
            {
                return ((bool)(this[("Render_LockCamera")]));
            }
            set
            {
                this[("Render_LockCamera")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Render_UseColors
        {
            get
            {
                return ((bool)(this[("Render_UseColors")]));
            }
            set
            {
                this[("Render_UseColors")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Export_DetailLevel
        {
            get
            {
                return ((int)(this[("Export_DetailLevel")]));
            }
            set
            {
                this[("Export_DetailLevel")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Export_Smoothing
        {
            get
            {
                return ((int)(this[("Export_Smoothing")]));
            }
            set
            {
                this[("Export_Smoothing")] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Path_RootFolder
        {
            get
            {
                return ((string)(this[("Path_RootFolder")]));
            }
            set
            {
                this[("Path_RootFolder")] = value;
            }
        }
    }
}
