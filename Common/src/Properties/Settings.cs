namespace Common.Properties
{
    public sealed partial class Settings
    {
        /// <summary>
        /// Partial class that extends the generated settings class: every save passes KeepValues.
        /// </summary>
        public Settings()
        {
            this.SettingsSaving += KeepValues;
        }

        /// <summary>
        /// Mono's save writes a setting that was read and never assigned as an empty value. On Mono,
        /// each value of the saving settings object is assigned again, defaults included, so a fresh
        /// load gives back what it held; on Windows nothing changes.
        /// </summary>
        public static void KeepValues(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
            global::System.Configuration.ApplicationSettingsBase settings = sender as global::System.Configuration.ApplicationSettingsBase;

            if (settings == null || global::System.Type.GetType("Mono.Runtime") == null)
            {
                return;
            }

            // Mono's ApplicationSettingsBase saves its own PropertyValues, which hides SettingsBase's
            // rather than overriding it, so it is asked for by its declaring type.
            global::System.Configuration.SettingsPropertyValueCollection values = (global::System.Configuration.SettingsPropertyValueCollection)typeof(global::System.Configuration.ApplicationSettingsBase)
                .GetProperty("PropertyValues", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.DeclaredOnly)
                .GetValue(settings, null);

            foreach (global::System.Configuration.SettingsPropertyValue value in values)
            {
                value.PropertyValue = value.PropertyValue;
            }
        }
    }
}
