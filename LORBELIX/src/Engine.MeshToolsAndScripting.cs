using System;
using System.Collections.Generic;
using Common;
using System.Drawing;
using System.Reflection;
using PluggableScannerBase;
using System.Linq;
using PluggableScannerBaseUI;

namespace LORBELIX
{
    internal static partial class Engine
    {
        /// <summary>
        /// Erodes all scan groups that are currently selected in the project window. 
        /// </summary>
        /// <returns><code>true</code> if successful, <code>false</code> if unsuccessful.</returns>
        [Category("Processing")]
        [Description("Applies mesh erosion to all selected scan groups. The number of erosion passes is defined by the Processing_Erosion application setting.")]
        [RegisterScriptMethod()]
        [Returns("true if successful, false if unsuccessful.")]
        public static bool ErodeSelected()
        {
            using (new Tracker())
            {
                List<string> groups = Project.getSelectedLoadedGroups();
                if (groups.Count == 0)
                {
                    return Report.Error(Common.Resources.Errors.NoScansSelectedLoaded);
                }
                // Erosion works on one mesh per group, so any group with more than one scan
                // rejects the whole selection before any job is started.
                if (HasGroupedMeshes(groups))
                {
                    return Report.Error(Common.Resources.Errors.GroupedMeshesUnsupported);
                }

                GenericJob job = new GenericJob(delegate
                {
                    erodeScans(groups);
                });

                // The job runs through processingProgress; the method reports true once the job
                // has been handed over, and this value says nothing about whether each erosion
                // call succeeded.
                processingProgress.perform(job, Common.Resources.Messages.UI_Erosion, Common.Resources.Messages.UI_InProgress);
                return true;
            }
        }

        /// <summary>
        /// Group IDs that no longer resolve to a group are skipped without any error being
        /// reported, so a partly stale selection still erodes the groups that remain.
        /// </summary>
        private static void erodeScans(List<string> groups)
        {

            foreach (string guid in groups)
            {
                ScanGroup group = Project.getGroup(guid);
                if (group != null)
                {
                    Registrator.REG_Erode(group.Name, LORBELIX.Properties.Settings.Default.Processing_Erosion);
                    
                }
            }
        }

        /// <summary>
        /// A group holding more than one scan counts as grouped meshes; a null or unknown ID never
        /// counts. An empty list returns false.
        /// </summary>
        public static bool HasGroupedMeshes(List<string> groups)
        {
            foreach (string guid in groups)
            {
                ScanGroup group = Project.getGroup(guid);
                
                if (group != null && group.NumScans > 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decimates the given scan groups. The decimated resolution is defined by the Processing_MeshDecimationResolution application setting, where 25.0 results in approximately 25% of the original number of vertices, and 100.0 = 100% of the original (no decimation).
        /// </summary>
        /// <returns><code>true</code> if successful, <code>false</code> if unsuccessful.</returns>
        [Description("Applies mesh decimation to all selected scan groups. The decimated resolution is defined by the Processing_MeshDecimationResolution application setting, where 25.0 results in approximately 25% of the original number of vertices, and 100.0 = 100% of the original (no decimation).")]
        [Returns("true if successful, false if unsuccessful.")]
        [RegisterScriptMethod()]
        [Category("Processing")]
        public static bool Decimate(List<string> groupList)
        {
            using (new Tracker(groupList))
            {
                if (groupList == null || groupList.Count == 0)
                {
                    return Report.Error(Common.Resources.Errors.NoScansSelectedLoaded);
                }
                // Edited groups are saved first because the groups are unloaded next, and any
                // unsaved edits would otherwise be lost before decimation reads them.
                if (Project.isAnyEdited())
                {
                    SaveGroups(groupList);
                }

                // Groups are unloaded before the job runs, so the decimation job works on the
                // stored data rather than on meshes held in memory.
                UnloadGroups(groupList);

                DecimationJob job = new DecimationJob(groupList);
                processingProgress.perform(job, Common.Resources.Errors.UI_Decimating);
                // The project view is refreshed whether or not the job succeeded; the job's own
                // result is what gets returned.
                EngineHandler.CallProjectUpdate();
                return job.result;
            }
        }

        /// <summary>
        /// Gets the vertex, face, and marker counts for a specific scan group.
        /// </summary>
        /// <param name="groupID">The group id for which mesh details will be returned.</param>
        /// <param name="numVertices">The number of vertices in the mesh.</param>
        /// <param name="numFaces">The number of faces in the mesh.</param>
        /// <param name="numMarkers">The number of markers in the mesh.</param>
        /// <returns><code>true</code> if successful, <code>false</code> if unsuccessful, as well as the number of vertices, faces, and markers, respectively.</returns>
        [Category("Processing")]
        [Parameter("groupID", "A scan group ID.", "\"1\"")]
        [RegisterScriptMethod()]
        [Description("Gets information about the 3D mesh represented by the groupID.")]
        [Returns("true if successful, false if unsuccessful, as well as the number of vertices, faces, and markers, respectively.")]
        public static bool GetMeshDetails(string groupID, out int numVertices, out int numFaces, out int numMarkers) 
        {
            using (new Tracker(groupID))
            {
                // The out values are set to zero first so that a caller still receives defined
                // counts when the group is not loaded and the method returns early.
                numVertices = 0;
                numFaces = 0;
                numMarkers = 0;

                if (!Project.isLoaded(groupID))
                {
                    return Report.Error(Common.Resources.Errors.ScanNotLoaded);
                }

                numVertices = Project.numVertices(groupID);
                numFaces = Project.numFaces(groupID);
                numMarkers = Project.numMarkers(groupID);

                return Report.Success();
            }
        }

        /// <summary>
        /// Projects the textures of one or more source scan groups onto a target scan group.
        /// </summary>
        /// <param name="referenceIDs">One or more source scan group IDs. The mesh must contain texture coordinates.</param>
        /// <param name="targetID">The destination scan group ID.</param>
        /// <param name="txtWidth">The resulting width of the texture.</param>
        /// <param name="txtHeight">The resulting height of the texture.</param>
        /// <returns><code>true</code> if successful, <code>false</code> if unsuccessful.</returns>
        [RegisterScriptMethod()]
        [Parameter("referenceID", "A source scan group ID. The mesh must contain texture coordinates.", "\"1\"")]
        [Parameter("txtHeight", "The height of the texture.", "1024")]
        [Category("Processing")]
        [Parameter("txtWidth", "The width of the texture.", "1024")]
        [Description("Projects the texture from one group onto another.")]
        [Returns("true if successful, false if unsuccessful.")]
        public static bool ReprojectUVTexture(List<string> referenceIDs, string targetID, int txtWidth, int txtHeight)
        {
            // This setting turns reprojection off completely, and false is returned without any
            // error being reported and without tracking.
            if (Common.Properties.Settings.Default.Global_EyePrintPro) return false;

            using (new Tracker(referenceIDs, targetID, txtWidth, txtHeight))
            {
                // A null list is rejected, but an empty reference list still gets through to the
                // job.
                if (referenceIDs == null || targetID == null)
                {
                    return Report.Error(Common.Resources.Errors.NoScansSelected);
                }


                // If the target is loaded, or parts of the targets are loaded, we need to unload it. Otherwise the reprojection process will fail.
                Project.unloadGroups(referenceIDs);
                // Both sources and target are unloaded, so any open views of these groups no
                // longer show meshes until they are reloaded.
                Project.unloadGroup(targetID);

                // Construct the result texture size.
                Size textureSize = new Size(txtWidth, txtHeight);

                // Construct the processing job.
                ReprojectUVTextureJob job = new ReprojectUVTextureJob(referenceIDs, targetID, textureSize);
                processingProgress.perform(job);
                // A failed job returns without refreshing the project or reporting success,
                // although the groups stay unloaded.
                if (job.result == false) return false;

                EngineHandler.CallProjectUpdate();
                Report.Info(Common.Resources.Messages.TextureReprojectionSuccessful);

                return true;
            }
        }

        /// <summary>
        /// Runs the registrator's debug test on the first selected loaded scan group.
        /// </summary>
        /// <returns><code>true</code> if successful, <code>false</code> if unsuccessful.</returns>
        public static bool DebTestSelected()
        {
            using (new Tracker())
            {
                List<string> groups = Project.getSelectedLoadedGroups();
                if (groups.Count == 0)
                {
                    return Report.Error(Common.Resources.Errors.NoScansSelectedLoaded);
                }
                if (HasGroupedMeshes(groups))
                {
                    return Report.Error(Common.Resources.Errors.GroupedMeshesUnsupported);
                }
                // Only the first selected group is tested; any other selected groups are checked
                // for grouped meshes but otherwise ignored.
                string guid = groups[0];

                Registrator.REG_DebTest(guid);

                return true;
            }
        }

        
        /// <summary>
        /// Registers all core methods of the Engine class as script methods.
        /// </summary>
        private static void RegisterScripts()
        {
            // Register respective methods.
            MethodInfo[] methodArray = typeof(Engine).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            // Only public static methods declared directly on Engine that carry
            // RegisterScriptMethod are exposed, under their own method names.
            foreach (MethodInfo method in methodArray)
            {
                object[] attributes = method.GetCustomAttributes(typeof(RegisterScriptMethod), true);
                if (attributes != null && attributes.Length > 0)
                {
                    ScriptManager.RegisterFunction(method, null, null);
                }
            }

            // Register all methods from the scanner plugins.
            List<Plugin> pluginList = PluginManagerBase<Plugin>.GetPluginList();
            foreach (Plugin plugin in pluginList)
            {
                MethodInfo[] scriptMethods = plugin.GetMethods();
                if (scriptMethods != null)
                {
                    // Spaces, commas and dots in the plugin ID become underscores so the prefix
                    // forms a single identifier; for example "My Scanner 1.0" becomes
                    // "My_Scanner_1_0".
                    string pluginID = plugin.pluginScriptID.Replace(' ', '_').Replace(',', '_').Replace('.', '_');

                    foreach (MethodInfo scriptMethod in scriptMethods)
                    {
                        object[] methodAttributes = scriptMethod.GetCustomAttributes(typeof(RegisterScriptMethod), true);
                        if (methodAttributes != null && methodAttributes.Length > 0)
                        {
                            // Plugin methods are prefixed with the plugin ID, which keeps methods
                            // with the same name in different plugins from clashing with each
                            // other or with Engine methods.
                            string scriptName = pluginID + "_" + scriptMethod.Name;
                            ScriptManager.RegisterFunction(scriptMethod, null, scriptName);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new string list.
        /// </summary>
        /// <returns>An empty list.</returns>
        [Description("Utility function to allow for the creation of lists compatible with other FlexScan3D script functions. Items (such as scan group IDs) can be added to the list using myListName:Add(\"Scan01\").")]
        [Category("General")]
        [Returns("An empty list.")]
        [RegisterScriptMethod()]
        public static List<string> NewListString()
        {
            return new List<string>();
        }

        /// <summary>
        /// Attaches a video feed to an application window handle.
        /// </summary>
        /// <param name="windowHandle">A window handle - typically returned by the .NET framework.</param>
        /// <param name="cameraID">A camera device index (starting with 0) located on the scanner device.</param>
        /// <returns><code>true</code> if successful, <code>false</code> if unsuccessful.</returns>
        /// <param name="scannerName">The name of the scanner to get the camera from.</param>
        [Category("Cameras")]
        [Parameter("windowHandle","The application window handle.", "51347692")]
        [Description("Attaches the live video feed for the specified camera to an application window handle.")]
        [Returns("true if successful, false if unsuccessful.")]
        [Parameter("scannerName", "The name of the scanner to get the camera from.", "\"Scanner-001\"")]
        [Parameter("cameraID", "The camera ID.", "0")]
        [RegisterScriptMethod()]
        public static bool AttachVideoWindow(string scannerName, int cameraID, int windowHandle)
        {
            using (new Tracker(scannerName, cameraID, windowHandle))
            {
                // The int handle is widened to IntPtr, so a script can only pass a handle that
                // fits in 32 bits.
                return ScriptVideoManager.Add(scannerName, cameraID, (System.IntPtr)windowHandle);
            }
        }

        /// <summary>
        /// Detaches the live video feed for the specified camera.
        /// </summary>
        /// <param name="cameraID">The camera ID.</param>
        /// <param name="scannerName">The name of the scanner to get the camera from.</param>
        /// <returns><code>true</code> if successful, <code>false</code> if unsuccessful.</returns>
        [Category("Cameras")]
        [RegisterScriptMethod()]
        [Description("Detaches the live video feed for the specified camera.")]
        [Returns("true if successful, otherwise false.")]
        [Parameter("scannerName", "The name of the scanner to get the camera from.", "\"Scanner-001\"")]
        [Parameter("cameraID", "The camera ID.", "0")]
        public static bool DetachVideoWindow(string scannerName, int cameraID)
        {
            using (new Tracker(scannerName, cameraID))
            {
                return ScriptVideoManager.Remove(scannerName, cameraID);
            }
        }

        /// <summary>
        /// Assigns a hotkey
        /// </summary>
        /// <param name="name">The display name of the hotkey</param>
        /// <param name="key">Hotkey description</param>
        /// <param name="script">The script to run</param>
        /// <param name="description">Further information about the hotkey</param>
        /// <returns><code>true</code> if successful, otherwise <code>false</code>.</returns>
        [Category("General")]
        [Parameter("key", "The hotkey to assign.", "\"Ctrl-F1\"")]
        [Parameter("script", "The script to run.", "\"Scan()\"")]
        [Parameter("description", "Further information that describes this hotkey function.", "\"Perform a scan and process.\"")]
        [Parameter("name", "The display name of the hotkey", "\"Scan\"")]
        [RegisterScriptMethod]
        [Description("Sets a hotkey to trigger a script sequence.")]
        [Returns("true if successful, otherwise false.")]
        public static bool SetHotKey(string name, string key, string script, string description)
        {
            // Name and description are decoded from UTF-8 before tracking and validation. Key and
            // script are passed through unchanged.
            name = name.FromUtf8();
            description = description.FromUtf8();

            using (new Tracker(name, key, script, description))
            {
                // A blank key or script is rejected without any error being reported; name and
                // description may be blank.
                if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(script)) return false;

                return HotKeyManager.Set(name, key, script, description);
            }
        }

        /// <summary>
        /// Removes a hotkey assignment
        /// </summary>
        /// <param name="key">Hotkey description</param>
        /// <returns><code>true</code> if successful, otherwise <code>false</code>.</returns>
        [Category("General")]
        [RegisterScriptMethod]
        [Returns("true if successful, otherwise false.")]
        [Parameter("key", "The hotkey to unassign.", "\"Ctrl-F1\"")]
        [Description("Unsets a hotkey.")]
        public static bool UnsetHotKey(string key)
        {
            using (new Tracker(key))
            {
                if (string.IsNullOrWhiteSpace(key)) return false;
                return HotKeyManager.Unset(key);
            }
        }

        /// <summary>
        /// The numeric values are explicit, so code that stores or passes these as integers keeps
        /// its meaning if members are reordered.
        /// </summary>
        public enum GenerateType
        {
            MESH = 0,
            POINTS = 1,
            CAPTURE = 2,
        }

    }
}
