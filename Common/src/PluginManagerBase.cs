/*
 * Discovers plug-ins of type P by scanning the sub-folders of a modules folder, loading candidate
 * DLLs and instantiating every exported type assignable to P. Init filters folders by licence
 * flags and global driver settings, then filters files by name, and fills a static dictionary
 * keyed by plug-in ID. GetPlugin and GetPluginList only read that dictionary, so Init must run
 * first.
 */
using Common.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Common.Properties;

namespace Common
{
    public class PluginManagerBase<P>
    {
        /// <summary>
        /// Static fields of a generic class exist once per constructed type, so each P has its own
        /// registry.
        /// </summary>
        static Dictionary<string, P> scannerPlugins = new Dictionary<string, P>();

        public static bool Init(string modulesPath)
        {
            // clear old
            scannerPlugins.Clear();
            // The clear runs before this check, so an empty path leaves the registry empty as well
            // as returning false.
            if (string.IsNullOrEmpty(modulesPath))
            {
                return false;
            }
            try
            {
                string[] directories = System.IO.Directory.GetDirectories(modulesPath);

                List<string> files = new List<string>();
                foreach (string dir in directories)
                {
                    // skip advanced driver modules unless licensed
                    if (!(!Licensing.AllowAdvance && dir.EndsWith("Advance")))
                    {
                        // check against hdi license
                        if (Licensing.AllowHDI)
                        {
                            // Example: with the HDI licence and the BlueHDI setting on, a folder
                            // ending in "G3" or "G2" is skipped, while "Gocator" is loaded.
                            if (Settings.Default.Global_Driver_BlueHDI)
                            {
                                if (dir.EndsWith("G3"))
                                    continue;

                                if (dir.EndsWith("G2"))
                                    continue;
                            }
                            else
                            {
                                if (dir.EndsWith("Gocator"))
                                    continue;
                            }
                        }
                        else
                        {
                            // Without the HDI licence, all four hardware families are skipped
                            // whatever the settings say.
                            if (dir.EndsWith("G3") || dir.EndsWith("G2") || dir.EndsWith("Gocator") || dir.EndsWith("ScanBox"))
                            {
                                continue;
                            }
                        }


                        // Load only the rotary driver that is selected by global settings
                        string selectedRotaryDriverName = Settings.Default.Global_RotaryDriver;
                        // Non-rotary folders always pass; a rotary folder passes only when the
                        // setting isn't "None" and is either auto-detect or part of the folder
                        // name.
                        if (!dir.Contains("Rotary") ||
                            (!Settings.Default.Global_RotaryDriver.Equals("None") &&
                            (selectedRotaryDriverName.Equals(Messages.RotaryDriver_AutoDetect) || dir.Contains(selectedRotaryDriverName))))
                        {
                            var tempFiles = System.IO.Directory.GetFiles(dir, "*.dll", SearchOption.AllDirectories);
                            files.AddRange(tempFiles);
                        }
                    }

                }

                foreach (string file in files.ToArray())
                {
                    string tmp = System.IO.Path.GetFileNameWithoutExtension(file);
                    // Only DLLs whose names contain "Engine", "UI" or "Plugin" are loaded, which
                    // skips other DLLs found in the same folders.
                    if (tmp.IndexOf("Engine") >= 0 ||
                        tmp.IndexOf("UI") >= 0 ||
                        tmp.IndexOf("Plugin") >= 0)
                    {
                        Assembly driver = null;
                        try
                        {
                            // An assembly that fails to load is skipped and the scan continues.
                            driver = Assembly.LoadFrom(file);
                        }
                        catch { continue; }

                        foreach (Type t in driver.GetExportedTypes())
                        {
                            bool isAssignable = typeof(P).IsAssignableFrom(t);
                            if (isAssignable)
                            {
                                P p = (P)driver.CreateInstance(t.FullName);
                                // A duplicate ID makes Add throw; the outer catch then returns
                                // false, keeping plug-ins added so far.
                                scannerPlugins.Add(PluginUtils.pluginID(t), p);
                            }
                        }
                    }
                }
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Get a plugin module for a specific ID.
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static P GetPlugin(string ID)
        {
            if (string.IsNullOrWhiteSpace(ID))
            {
                return default(P);
            }
            // The ID is normalised by PluginUtils before lookup, so callers may pass it in another
            // form.
            ID = PluginUtils.parsePluginID(ID);
            if (!scannerPlugins.ContainsKey(ID))
            {
                return default(P);
            }
            return scannerPlugins[ID];
        }

        /// <summary>
        /// Get scanner plugin list.
        /// </summary>
        /// <returns></returns>
        public static List<P> GetPluginList()
        {
            // A new list is built on each call, so callers can change it without touching the
            // registry.
            List<P> list = new List<P>();
            foreach (var t in scannerPlugins.Values)
            {
                list.Add(t);
            }
            return list;
        }
    }
}
