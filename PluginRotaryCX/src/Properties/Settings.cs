/*
 * Adds an empty constructor and two empty setting-event handlers to the generated settings class;
 * none of them changes a setting.
 */
namespace PluginRotaryCX.Properties
{
    internal sealed partial class Settings
    {
        public Settings()
        {
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
