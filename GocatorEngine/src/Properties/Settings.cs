/*
 * Holds the engine's user-scoped settings in one shared instance, Settings.Default, which other
 * code reads and writes directly. Each property stores its value under a key equal to its own
 * name. When nothing is stored, it falls back to the value in its DefaultSettingValue attribute.
 * The plugin's SetCleanUpType writes the erosion values, processor setup reads erosion, sampling
 * and clipping, and auto-configuration reads the address, mask and retry values.
 */
namespace GocatorEngine.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized returns a synchronized wrapper around a single instance, and that one
        /// wrapper is what Default hands out.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Every caller gets the same object, so a value set through one reference is seen by all
        /// readers. User-scoped values are persisted only when Save is called.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// A double with default 3, stored under its own name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double Scanning_HDR_ExposureStepSize {
            get {
                // The indexer returns object, so a stored value of any other type makes this cast
                // throw InvalidCastException.
                return ((double)(this["Scanning_HDR_ExposureStepSize"]));
            }
            set {
                this["Scanning_HDR_ExposureStepSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.5")]
        public double Scanning_HDR_ExposureIncrementFactor {
            get {
                return ((double)(this["Scanning_HDR_ExposureIncrementFactor"]));
            }
            set {
                this["Scanning_HDR_ExposureIncrementFactor"] = value;
            }
        }
        
        /// <summary>
        /// Passed to HdiProcessor_SetErosion in UpdateProcessSettings. SetCleanUpType writes 0, 0.5
        /// or 1.0 here, and the default of 1 matches the Aggressive level.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double Processing_PhaseErosion {
            get {
                return ((double)(this["Processing_PhaseErosion"]));
            }
            set {
                this["Processing_PhaseErosion"] = value;
            }
        }
        
        /// <summary>
        /// SetCleanUpType sets this to 0 for every listed level, which is the same as its default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Processing_MeshErosion {
            get {
                return ((int)(this["Processing_MeshErosion"]));
            }
            set {
                this["Processing_MeshErosion"] = value;
            }
        }
        
        /// <summary>
        /// UpdateProcessSettings passes this one value to both HdiProcessor_SetDecimationX and
        /// HdiProcessor_SetDecimationY. It is stored as a double even though the described values
        /// are whole numbers.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Controls sampling of the mesh. 1 = full sample rate (minimum value), 2 = half samp" +
            "le rate, etc.")]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double Processing_MeshSampling {
            get {
                return ((double)(this["Processing_MeshSampling"]));
            }
            set {
                this["Processing_MeshSampling"] = value;
            }
        }
        
        /// <summary>
        /// Parsed by the AutoConfigureJob constructor. An unparsable value leaves the job's
        /// built-in 192.168.1.1. The network of this address under
        /// Calibrating_Autoconfig_NetworkMask bounds the adapter address search.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Starting IP address range to use for network adapters and/or scanners.")]
        [global::System.Configuration.DefaultSettingValueAttribute("192.168.1.1")]
        public string Calibrating_Autoconfig_DefaultIP {
            get {
                return ((string)(this["Calibrating_Autoconfig_DefaultIP"]));
            }
            set {
                this["Calibrating_Autoconfig_DefaultIP"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Subnet mask to determine IP range of valid scanner IP addresses.")]
        [global::System.Configuration.DefaultSettingValueAttribute("255.255.255.0")]
        public string Calibrating_Autoconfig_HostMask {
            get {
                return ((string)(this["Calibrating_Autoconfig_HostMask"]));
            }
            set {
                this["Calibrating_Autoconfig_HostMask"] = value;
            }
        }
        
        /// <summary>
        /// The number of Connect tries in RetryConnection. A value of 0 or less means no retries at
        /// all.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int Calibrating_Autoconfig_ConnectionAttempts {
            get {
                return ((int)(this["Calibrating_Autoconfig_ConnectionAttempts"]));
            }
            set {
                this["Calibrating_Autoconfig_ConnectionAttempts"] = value;
            }
        }
        
        /// <summary>
        /// Milliseconds slept after each failed try, since the value goes straight to Thread.Sleep.
        /// With 30 attempts, the default gives about 30 seconds of retrying.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int Calibrating_Autoconfig_ConnectionDelay {
            get {
                return ((int)(this["Calibrating_Autoconfig_ConnectionDelay"]));
            }
            set {
                this["Calibrating_Autoconfig_ConnectionDelay"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        public int Scanning_HDR_MaxSteps {
            get {
                return ((int)(this["Scanning_HDR_MaxSteps"]));
            }
            set {
                this["Scanning_HDR_MaxSteps"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Subnet mask to determine IP range of valid network adapter IP addresses.")]
        [global::System.Configuration.DefaultSettingValueAttribute("255.255.0.0")]
        public string Calibrating_Autoconfig_NetworkMask {
            get {
                return ((string)(this["Calibrating_Autoconfig_NetworkMask"]));
            }
            set {
                this["Calibrating_Autoconfig_NetworkMask"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("upgrade.dat")]
        public string _UpgradeFileName {
            get {
                return ((string)(this["_UpgradeFileName"]));
            }
            set {
                this["_UpgradeFileName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int Cameras_HDI_VideoSubsample {
            get {
                return ((int)(this["Cameras_HDI_VideoSubsample"]));
            }
            set {
                this["Cameras_HDI_VideoSubsample"] = value;
            }
        }
        
        /// <summary>
        /// Passed to HdiProcessor_EnableClipping on every UpdateProcessSettings call. The default
        /// is true.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Clips the generated points to the scanner specifications instead of the full cali" +
            "brated range. Using data outside the specified FOV may give undesirable results.")]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Processing_ClipToFOV {
            get {
                return ((bool)(this["Processing_ClipToFOV"]));
            }
            set {
                this["Processing_ClipToFOV"] = value;
            }
        }
        
        /// <summary>
        /// A double with default 0.003, stored under its own name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Tolerance used in marker detection. Higher values allow for more variation during" +
            " stereo matching.")]
        [global::System.Configuration.DefaultSettingValueAttribute("0.003")]
        public double Scanning_Markers_LineTolerance {
            get {
                return ((double)(this["Scanning_Markers_LineTolerance"]));
            }
            set {
                this["Scanning_Markers_LineTolerance"] = value;
            }
        }
    }
}
