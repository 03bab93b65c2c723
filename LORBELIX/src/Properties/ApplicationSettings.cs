/*
 * Collects every ApplicationSettingsBase object the program uses into one registry so they can be
 * reset, saved and upgraded together, and so any setting can be found by property name. These
 * objects come from the shared libraries, from each scanner and rotary plugin, and from this
 * assembly. Build fills the lists that Reset, Save, Upgrade and AllSettings lookups walk, so it
 * must run first. Upgrade runs the framework upgrade once per new assembly version, then resets
 * chosen properties to their defaults. VerifySettings stands apart: it deletes a user config file
 * that fails to load.
 */
using Common;
using CommonUI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace LORBELIX.Properties
{
    extern alias PluggableScannerBase_Alias;

    /// <summary>
    /// Name-indexed handle to one setting. Parent owns the value, and Source is the application
    /// name or plugin ID it was registered under.
    /// </summary>
    public class LinkedSetting
    {
        public readonly string Name;
        public readonly string Source;
        public readonly ApplicationSettingsBase Parent;

        public LinkedSetting(string name, string source, ApplicationSettingsBase parent)
        {
            Name = name;
            Source = source;
            Parent = parent;
        }

        /// <summary>
        /// Reads the live value through the parent's indexer on each call, so it shows changes made
        /// after registration; a null value becomes an empty string.
        /// </summary>
        public override string ToString()
        {
            object value = Parent[Name];

            if (value == null)
            {
                return string.Empty;
            }

            return value.ToString();
        }
    }

    public static class ApplicationSettings
    {
        /// <summary>
        /// Keyed by property name alone across all objects, so the first object registered with a
        /// given name owns it.
        /// </summary>
        public static Dictionary<string, LinkedSetting> AllSettings = new Dictionary<string, LinkedSetting>();
        public static List<ApplicationSettingsBase> AllParentSettings = new List<ApplicationSettingsBase>();

        public static void Build()
        {
            string applicationName = Paths.ApplicationName();
            
            // Clearing first means a repeated Build rebuilds the lists instead of appending. The
            // call order below decides which object wins a duplicate name.
            AllSettings.Clear();
            AllParentSettings.Clear();

            AddSettings(applicationName, Common.Properties.Settings.Default);
            AddSettings(applicationName, CommonUI.Properties.Settings.Default);
            AddSettings(applicationName, PluggableScannerBase_Alias::PluggableScannerBase.Properties.Settings.Default);
            AddSettings(applicationName, PluggableScannerBaseUI.Properties.Settings.Default);

            List<PluggableScannerBase_Alias::PluggableScannerBase.Plugin> pluginInstanceList = PluginManagerBase<PluggableScannerBase_Alias::PluggableScannerBase.Plugin>.GetPluginList();

            foreach (PluggableScannerBase_Alias::PluggableScannerBase.Plugin plugin in pluginInstanceList)
            {
                // Scanner plugins register under their friendlyID and rotary plugins under their
                // pluginID, while a scanner plugin's UI settings use the application name. When no
                // matching UI plugin is found, only the scanner settings are added.
                AddSettings(plugin.friendlyID, plugin.settings);

                PluggableScannerBaseUI.PluginUI pluginUI = PluginManagerBase<PluggableScannerBaseUI.PluginUI>.GetPlugin(plugin.pluginID);

                if (pluginUI != null)
                {
                    AddSettings(applicationName, pluginUI.settings);
                }
            }

            List<PluginRotaryInterface.PluginRotary> pluginRotaryInstanceList = PluginManagerBase<PluginRotaryInterface.PluginRotary>.GetPluginList();

            foreach (PluginRotaryInterface.PluginRotary plugin in pluginRotaryInstanceList)
            {
                AddSettings(plugin.pluginID, plugin.settings);
            }

            AddSettings(applicationName, Settings.Default);
        }

        private static void AddSettings(string applicationName, ApplicationSettingsBase settings)
        {
            if (settings == null)
            {
                return;
            }

            AllParentSettings.Add(settings);
            // Each save of a registered object, through Save below or its own, writes the values it
            // holds under Mono too.
            settings.SettingsSaving -= Common.Properties.Settings.KeepValues;
            settings.SettingsSaving += Common.Properties.Settings.KeepValues;

            foreach (SettingsProperty setting in settings.Properties)
            {
                if (AllSettings.ContainsKey(setting.Name))
                {
                    // The object stays in AllParentSettings, so its duplicate-named values are
                    // still reset and saved, just not reachable through AllSettings.
                    Report.Error(Common.Resources.Warnings.DuplicateSetting, setting.Name);
                    continue;
                }

                AllSettings.Add(setting.Name, new LinkedSetting(setting.Name, applicationName, settings));
            }
        }

        public static void Reset()
        {
            foreach (ApplicationSettingsBase applicationSettingsBase in AllParentSettings)
            {
                applicationSettingsBase.Reset();
            }
        }

        public static void Save()
        {
            foreach (ApplicationSettingsBase applicationSettingsBase in AllParentSettings)
            {
                applicationSettingsBase.Save();
            }
        }

        public static void Upgrade()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string version = assembly.GetName().Version.ToString();

            if (Settings.Default._ApplicationVersion == version)
            {
                return;
            }

            foreach (ApplicationSettingsBase applicationSettingsBase in AllParentSettings)
            {
                // Copies values over from the previous version's user config. The version stamp is
                // set before the pass below, so early returns there still mark the upgrade as
                // done. Nothing here saves, so a later Save is needed for the changes to persist.
                applicationSettingsBase.Upgrade();
            }

            Settings.Default._ApplicationVersion = version;

            try
            {
                // Entries are compared as whole strings with the list in this property's default
                // XML. An entry missing from the defaults that has the form "a b" gets property b
                // reset. For example, {"1 Foo", "2 Bar"} checked against defaults {"1 Foo", "3
                // Bar"} resets only Bar.
                StringCollection appUpgradeValues = Settings.Default["_ApplicationUpgradeValues"] as StringCollection;

                if ((appUpgradeValues == null) || (appUpgradeValues.Count == 0))
                {
                    return;
                }

                object value = Settings.Default.Properties["_ApplicationUpgradeValues"].DefaultValue;

                if (value == null)
                {
                    return;
                }

                Common.Xml xml = new Common.Xml();
                xml.LoadXml(value as string);

                StringCollection stored = new StringCollection();

                foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                {
                    stored.Add(node.InnerText);
                }

                if (stored.Count == 0)
                {
                    return;
                }

                for (int i = 0; i < appUpgradeValues.Count; i++)
                {
                    string name = appUpgradeValues[i];

                    if (!stored.Contains(name))
                    {
                        string[] splits = name.Split(' ');
                        
                        if (splits.Length == 2)
                        {
                            string propName = splits[1];

                            try
                            {
                                // A fresh SettingsPropertyValue yields the property's default
                                // value. An unregistered name, or a value that fails to convert,
                                // throws and is skipped silently.
                                AllSettings[propName].Parent[propName] = new SettingsPropertyValue(AllSettings[propName].Parent.Properties[propName]).PropertyValue;
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // Storing the default list as the user's list means the entries reset now are not
                // found again on the next upgrade.
                Settings.Default["_ApplicationUpgradeValues"] = stored;
            }
            catch(Exception e)
            {
                Report.Error(Common.Resources.Errors.Exception, e.Message);
            }
        }

        // Try to fix corrupt settings.
        public static bool VerifySettings()
        {
            // This is the first thing that happens when any application setting is accessed. If the settings are corrupt,
            // we will get a Configuration exception. Catch that and delete the offending file.
            try 
            {
                // Opening the per-user configuration parses the user config files and throws
                // ConfigurationErrorsException if one cannot be read.
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);   
            }
            catch (ConfigurationErrorsException ex) 
            {
                string filename = ex.Filename;

                // The file named by the exception is deleted and the open is retried; a second
                // failure is not caught here. Returning false tells the caller that a config file
                // was discarded.
                Files.DeleteFile(filename);
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal); // try again
                
                return false;
            }

            return true;
        }
    }
}
