using System.IO;
using System.Collections.Generic;
using Common;
using Common.Resources;
using Resources = Common.Resources;
using PluggableScannerBase;
using System;
using System.Linq;

namespace LORBELIX
{
    internal static partial class Engine
	{
		/// <summary>
		/// Gets the markers for the specified scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		/// <param name="markers">True if successful, false if unsuccessful, as well as a list of marker points (untransformed). Each item in the list consists of an X/Y/Z coordinate, stored as a 3-value array.</param>
		[RegisterScriptMethod]
		[Category("Processing")]
		[Parameter("groupID", "A scan group ID.", "\"10\"")]
		[Description("Gets the markers for the specified scan group.")]
		[Returns("true if successful, false if unsuccessful, as well as a list of marker points (untransformed). Each item in the list consists of an X/Y/Z coordinate, stored as a 3-value array.")]
		public static bool GetMarkers(string groupID, out List<double []> markers)
		{
			using (Tracker trk = new Tracker (groupID))
			{
				// The out list is assigned before any early return so callers always receive a
				// list, empty when the group is not loaded or has no markers.
				markers = new List<double []>();
				if (!Project.isLoaded (groupID))
				{
					return Report.Error(Errors.ScanNotLoaded);
				}
				else
				{
					int numMarkers = Project.numMarkers(groupID);
					// Zero markers counts as success with an empty list; the native call is not
					// made, so no zero-length buffer is passed to it.
					if (numMarkers == 0)
					{
						return true;
					}
					else
					{
						// The native call fills a flat buffer of X,Y,Z triples, so 4 markers need
						// 12 doubles: marker k occupies indexes 3k, 3k+1 and 3k+2.
						double [] incoming = new double [numMarkers*3]; // 3x as many coordinates as markers
						bool result = ProjectManager.PROJ_GetMarkers (groupID, numMarkers, incoming);
						if (!result)
						{
							return Report.Error (Errors.MarkersFailedToGetValues);
						}
						else
						{
                            // Stepping by 3 regroups the flat buffer into one 3-value array per
                            // marker; with a length of numMarkers*3 the i+2 index never runs past
                            // the end.
                            for (int i = 0; i < incoming.Length; i+=3)
                            {
                                double [] marker = new double [] { incoming [i], incoming [i + 1], incoming [i + 2] };
                                markers.Add(marker);
                            }
                            return true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes all points outside of the specified clipping boundaries. Please note that transformations are ignored, and combined groups are not supported.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		/// <param name="xMin">A minimum value for X.</param>
		/// <param name="xMax">A maximum value for X.</param>
		/// <param name="yMin">A minimum value for Y.</param>
		/// <param name="yMax">A maximum value for Y.</param>
		/// <param name="zMin">A minimum value for Z.</param>
		/// <param name="zMax">A maximum value for Z.</param>
		[RegisterScriptMethod]
		[Category("Processing")]
		[Parameter("groupID", "A scan group ID.", "\"10\"")]
		[Parameter("xMin", "A minimum value for X.", "-50.0")]
		[Parameter("xMax", "A maximum value for X.", "50.0")]
		[Parameter("yMin", "A minimum value for Y.", "-50.0")]
		[Parameter("yMax", "A maximum value for Y.", "50.0")]
		[Parameter("zMin", "A minimum value for Z.", "-50.0")]
		[Parameter("zMax", "A maximum value for Z.", "50.0")]
		[Description("Removes all points outside of the specified clipping boundaries. Please note that transformations are ignored, and combined groups are not supported.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool ClipGroup(string groupID, double xMin, double xMax, double yMin, double yMax, double zMin, double zMax)
		{
			using (new Tracker (groupID))
			{
				if (!Project.isLoaded (groupID)) {
					return Report.Error (Errors.ScanNotLoaded);
				}
				bool ok = ProjectManager.PROJ_ClipGroup (groupID, xMin, xMax, yMin, yMax, zMin, zMax);
				if (!ok) {
					return Report.Error (Errors.ClipFailed);
				}
				return Report.Success ();
			}
		}

        /// <summary>
        /// Copies the supported model prefixes and option codes from configuration into the scanner
        /// base so scanner checks use the configured lists.
        /// </summary>
        internal static void SetupConfiguration()
        {
            Scanner.supportedModelPrefixes = Config.SupportedModelPrefixes;
            Scanner.supportedOptionCodes = Config.SupportedOptionCodes;
        }

        #region Projects

		/// <summary>
		/// Loads a project by name.
		/// </summary>
		/// <param name="name">A project name.</param>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Parameter("name", "A project name.", "\"My Project\"")]
		[Description("Loads a project by name.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool LoadProject(string name)
		{
			return LoadProjectPath(Path.Combine(Paths.ProjectDataPath, name));
		}

		/// <summary>
		/// Loads a project by complete path.
		/// </summary>
		/// <param name="dir">A project directory.</param>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Parameter("dir", "A project directory.", @"""C:\\Users\\User\\Documents\\FlexScan3D\\Projects\\My Project\\""")]
		[Description("Loads a project by complete path.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool LoadProjectPath(string dir)
		{
            // Script strings arrive UTF-8 encoded and are decoded before being used as a file
            // path.
            dir = dir.FromUtf8();
			using (new Tracker (dir))
			using (new Report.Quiet ())
			{
				// An older project is refused here rather than loaded; ProjectUpconvert is the
				// path that converts it.
				if (Project.IsUpconvertRequired(dir))
				{
					return Report.Error (Errors.ProjectRequiresUpdate);
				}

				// The current project is cleared before loading, so a failed load leaves no
				// project open rather than the previous one.
				Project.clear ();
				bool isLoaded = Project.Load (dir);
                if (!isLoaded)
                {
                    // Errors are silenced by Report.Quiet, so a failed load returns false without
                    // an error report of its own.
                    return false;
                }

                // Only paths inside the scan project area become the remembered project and enter
                // the recent file list.
                if (Paths.IsScanProjectPath(dir))
                {
                    Project.AddToRecentFileList(dir);
                    Properties.Settings.Default.Paths_ScanProject = dir;
                    Properties.ApplicationSettings.Save();
                }
                EngineHandler.CallProjectUpdate (EngineHandler.ProjectEventState.LOADED);
                return Report.Success ();
			}
		}

		/// <summary>
		/// Closes the current project.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Description("Closes the current project.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool CloseProject()
		{
            using (new Tracker())
            {
				// The remembered project path is cleared only when the closing project came from
				// the scan project area, matching how it was set on load.
				if (Paths.IsScanProjectPath (Project.projectID))
				{
					Properties.Settings.Default.Paths_ScanProject = null;
					Properties.ApplicationSettings.Save();
				}
				Project.clear ();
				EngineHandler.CallProjectUpdate (EngineHandler.ProjectEventState.CLOSED);
				return true;
            }
		}

		/// <summary>
		/// Saves the current project.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Description("Saves the current project.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool SaveProject()
		{
            	using (new Tracker ())
				{
            		GenericJob<bool> job = new GenericJob<bool> (() => Project.saveProject ());
					processingProgress.perform (job, Resources.Messages.UI_Saving, Resources.Messages.SavingProject);

					if (!job.result)
					{
						return Report.Error (Errors.ProjectSaveFail);
					}
					else
					{
						EngineHandler.CallProjectUpdate (EngineHandler.ProjectEventState.SAVED);
						Report.Info (Messages.ProjectSaved);
						return true;
					}
				}
		}

		/// <summary>
		/// Creates a new project by name.
		/// </summary>
		/// <param name="name">A project name.</param>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Parameter("name", "A project name.", "\"My Project\"")]
		[Description("Creates a new project by name.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool NewProject(string name)
		{
			return NewProjectPath (Path.Combine (Paths.ProjectDataPath, name));
		}

		/// <summary>
		/// Creates a new project by complete path.
		/// </summary>
		/// <param name="dir">A project directory.</param>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Parameter("dir", "A project directory.", @"""C:\\Users\\User\\Documents\\FlexScan3D\\Projects\\My Project\\""")]
		[Description("Creates a new project by complete path.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool NewProjectPath(string dir)
		{
            dir = dir.FromUtf8();
			using (new Tracker (dir))
			{
				// Init sets up the new project in memory; the save afterwards is what creates it
				// on disk, and its result decides success.
				Project.Init (dir);
				bool ok = Project.Save (false);
				if (!ok)
				{
					// On a failed save the listeners are told the project is closed, although the
					// in-memory project set up by Init is not cleared here.
					EngineHandler.CallProjectUpdate (EngineHandler.ProjectEventState.CLOSED);
					Report.Error (Errors.ProjectNewFailed, dir);
				} 
				else 
				{ 
					EngineHandler.CallProjectUpdate (EngineHandler.ProjectEventState.NEW);
					Report.Info (Messages.ProjectCreated);
				}

				// The remembered project path is updated whether or not the save succeeded.
				if (Paths.IsScanProjectPath (dir))
				{
					Properties.Settings.Default.Paths_ScanProject = dir;
					Properties.ApplicationSettings.Save();
				}
				return ok;
			}
		}

		/// <summary>
		/// Deletes a project by name.
		/// </summary>
		/// <param name="name">A project name.</param>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Parameter("name", "A project name.", "\"My Project\"")]
		[Description("Deletes a project by name.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool DeleteProject(string name)
		{
			return DeleteProjectPath(Path.Combine(Paths.ProjectDataPath, name));
		}

		/// <summary>
		/// Deletes a project by complete path.
		/// </summary>
		/// <param name="dir">A project directory.</param>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Parameter("dir", "A project directory.", @"""C:\\Users\\User\\Documents\\FlexScan3D\\Projects\\My Project\\""")]
		[Description("Deletes a project by complete path.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool DeleteProjectPath(string dir)
		{
            dir = dir.FromUtf8();
			using (new Tracker (dir))
			{
				if (!Project.deleteProject (dir))
				{
					return false;
				}
				EngineHandler.CallProjectUpdate (EngineHandler.ProjectEventState.DELETED);
				return true;
			}
		}

		/// <summary>
		/// Gets a list of project names.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Description("Gets a list of project names.")]
		public static List<string> GetProjectNames()
		{
			List<string> projectNames = new List<string>();
			// Every subdirectory of the project data folder is listed as a project name; only the
			// last path component is returned.
			string[] projects = Directory.GetDirectories(Paths.ProjectDataPath);
			foreach (string project in projects)
			{
				projectNames.Add(Path.GetFileName(project));
			}
			return projectNames;
		}

		/// <summary>
		/// Gets the projects directory (the base path where projects are stored).
		/// </summary>
		[RegisterScriptMethod]
		[Category("Projects")]
		[Description("Gets the projects directory (the base path where projects are stored).")]
		public static string GetProjectsPath()
		{
			// Encoded as UTF-8 on the way out, mirroring the decoding of script path arguments.
			return Paths.ProjectDataPath.ToUtf8();
		}

        public static bool ProjectUpconvert(string projectPath, string newProjectName)
        {
            using (new Tracker(projectPath, newProjectName))
            {
                // A project that needs no conversion counts as success and is not reloaded.
                if (!Project.IsUpconvertRequired(projectPath))
                {
                    return true;
                }

                ProjectConversionJob convertJob = new ProjectConversionJob(projectPath, newProjectName);
                processingProgress.perform(convertJob);
                // The error message names the new project when one was given, otherwise the source
                // path.
                string projectName = string.IsNullOrEmpty(newProjectName) ? projectPath : newProjectName;
                if (!convertJob.result)
                {
                    return Report.Error(Errors.ProjectNewFailed, projectName);
                }

                // The project is saved before the converted copy is loaded, because
                // LoadProjectPath clears the current project first.
                Project.Save(false);

                // LoadProjectPath runs inside a job so the progress dialog stays up while loading;
                // its result is not checked, so success is reported once the conversion itself has
                // succeeded.
                GenericJob<bool> loadJob = new GenericJob<bool>(() => LoadProjectPath(convertJob.ConvertedProject));
                processingProgress.perform(loadJob, Resources.Messages.UI_ProjectUpconversion, Resources.Messages.UI_Loading + Environment.NewLine + Path.GetFileName(projectName));
                return Report.Success(Resources.Messages.ProjectConversionSuccessful);
            }
        }

        #endregion

		#region Groups

		/// <summary>
		/// Deletes all selected scan groups in the current project.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Description("Deletes all selected scan groups in the current project.")]
		public static void DeleteSelectedGroups()
		{
			using (new Tracker ())
			{
				Project.deleteSelectedGroups ();
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Deletes all scan groups in the current project.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Description("Deletes all scan groups in the current project.")]
		public static void DeleteAllGroups()
		{
			using (new Tracker ())
			{
				// The keys are copied to a list first because deleteGroup changes the group
				// collection while it is being walked.
				var allGroups = Project.groups.Keys.ToList ();
				foreach (string groupID in allGroups)
				{
					Project.deleteGroup (groupID);
				}
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Sets the alias of a group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		/// <param name="alias">The new group alias.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Parameter("alias", "The new group alias.", "\"Side Scan 1\"")]
		[Description("Sets the alias of a group.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool SetGroupAlias(string groupID, string alias)
		{
			using (new Tracker (groupID, alias))
			{
				bool ok = Project.setGroupAlias (groupID, alias);
				EngineHandler.CallProjectUpdate ();
				return ok;
			}
		}

		/// <summary>
		/// Gets a list of all scan groups in the current project.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Description("Gets a list of all scan groups in the current project.")]
		[Returns("A list of all scan groups.")]
		public static List<string> GetAllGroups()
		{
			return Project.groups.Keys.ToList ();
		}

		/// <summary>
		/// Loads a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Loads a scan group.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool LoadGroup(string groupID)
		{
			using (new Tracker (groupID))
			{
				LoadJob job = new LoadJob (true, groupID);
				processingProgress.perform (job);
				EngineHandler.CallProjectUpdate ();
                // The project update event fires even when loading fails, so views refresh to the
                // actual state.
                return job.result;
			}
		}

        [ProfileOnly]
        public static bool LoadGroups(List<string> groups)
        {
            using(new Tracker(groups))
            {
                LoadJob job = new LoadJob(true, groups);
                processingProgress.perform(job);
                EngineHandler.CallProjectUpdate();
                return job.result;
            }
        }

		/// <summary>
		/// Returns whether or not a scan group is loaded.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
        [Description("Returns whether or not a scan group is loaded.")]
		[Returns("true if the specified group is loaded, otherwise false")]
		[ProfileOnly]
		public static bool IsGroupLoaded(string groupID)
		{
			using (new Tracker (groupID))
			{
				return Project.isLoaded (groupID);
			}
		}

		/// <summary>
		/// Unloads all scan groups.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Description("Unloads all scan groups.")]
		public static void UnloadAll()
		{
			using (new Tracker())
			{
				// Project.getLoadedGroups supplies the list, so only groups currently loaded are
				// unloaded.
				UnloadGroups (Project.getLoadedGroups ());
			}
		}

		/// <summary>
		/// Loads all scan groups.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Description("Loads all scan groups.")]
		public static void LoadAll()
		{
			using (new Tracker())
			{
				LoadGroups (Project.getGroups (false));
			}
		}

        /// <summary>
        /// Loads all selected scan groups.
        /// </summary>
        [RegisterScriptMethod]
        [Category("Groups")]
        [Description("Loads all selected scan groups.")]
        [Returns("true if successful, false if unsuccessful.")]
        public static bool LoadSelected()
        {
            using (new Tracker())
            {
                List<string> groups = Project.getSelectedGroups ();
                return LoadGroups(groups);
            }
        }

		/// <summary>
		/// Unloads all selected scan groups.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Description("Unloads all selected scan groups.")]
		public static void UnloadSelected()
		{
			using (new Tracker())
			{
				List<string> groups = Project.getSelectedGroups ();
				UnloadGroups (groups);
			}
		}

		/// <summary>
		/// Unloads a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Unloads a scan group.")]
		public static void UnloadGroup(string groupID)
		{
			using (new Tracker (groupID))
			{
				Project.unloadGroup (groupID);
				EngineHandler.CallProjectUpdate();
			}
		}

        public static void UnloadGroups(List<string> groups)
        {
            using (new Tracker(groups))
            {
                foreach (string groupID in groups)
                {
                    Project.unloadGroup(groupID);
                }
                // A single update event after the loop, instead of one per group, keeps the view
                // refreshes down to one.
                EngineHandler.CallProjectUpdate();
            }
        }

		/// <summary>
		/// Saves a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Saves a scan group.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool SaveGroup(string groupID)
		{
			// Unlike SaveGroups, no update event is raised when the save fails.
			bool ok = Project.saveGroup (groupID);
			if (!ok) 
			{
				return false;
			}

			EngineHandler.CallProjectUpdate ();
			return true;
		}

		/// <summary>
		/// Saves a list of scan groups.
		/// </summary>
		/// <param name="groupIDs">A list of scan group IDs.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupIDs", "A list of scan group IDs.", "{ \"1\", \"2\", \"3\", \"4\" }")]
		[Description("Saves a list of scan groups.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool SaveGroups(List<string> groupIDs)
		{
			using (new Tracker())
			{
				bool allOk = true;
				foreach (string groupID in groupIDs)
				{
					// Each group is still saved after an earlier failure; the result is false if
					// any save failed.
					allOk &= Project.saveGroup (groupID);
				}
                // The SAVED event is raised even when some groups failed to save.
                EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.SAVED);
                return allOk;
			}
		}

		public static bool DuplicateSelected()
		{
			using (new Tracker())
			{
				// The selection is read and then cleared so that only the new copies end up
				// selected afterwards.
				var sGroups = Project.getSelectedGroups ();
				Project.deselectAll ();
				List<string> tGroups;
				bool ok;
				// Copy errors are silenced here; the caller only gets the returned flag.
				using (new Report.Quiet ())
				{
					ok = Copy (sGroups, "copy", out tGroups);
				}
				// On failure tGroups is empty, so nothing stays selected.
				Project.setSelectedGroups (tGroups);
				EngineHandler.CallProjectUpdate ();
				return ok;
			}
		}

		public static bool Copy(List<string> sGroups, string suffix, out List<string> tGroups)
		{
			using (new Tracker(sGroups, suffix))
			{
				// tGroups starts empty so the out value is defined even on failure.
				tGroups = new List<string>();
				CopyJob copyJob = new CopyJob (sGroups, suffix);
				processingProgress.perform (copyJob);

				// A partial copy counts as a failure: every source group must yield exactly one
				// target, and then tGroups lines up with sGroups by index.
				if (!copyJob.result || copyJob.tGroups.Count != sGroups.Count)
				{
					return false;
				}
				else
				{
					EngineHandler.CallProjectUpdate ();
					tGroups = copyJob.tGroups;
				}
				return true;
			}
		}

		/// <summary>
		/// Makes a copy of a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		/// <param name="suffix">A suffix to append to the new group ID.</param>
		/// <param name="newGroupID">If successful, this is a return parameter that gives the new group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Parameter("suffix", "A suffix to append to the new group ID.", "\"copy\"")]
		[Description("Makes a copy of a scan group.")]
		[Returns("true if successful, false if unsuccessful, as well as the new group ID.")]
		public static bool Copy(string groupID, string suffix, out string newGroupID)
		{
			using (new Tracker (groupID, suffix))
			{
				// newGroupID stays null unless the copy succeeds.
				newGroupID = null;
				CopyJob copyJob = new CopyJob (groupID, suffix);
				processingProgress.perform (copyJob);

				// Only the first produced group is returned as the new ID.
				if (!copyJob.result || copyJob.tGroups.Count == 0)
				{
					return false;
				}
				else
				{
                    EngineHandler.CallProjectUpdate();
                    newGroupID = copyJob.tGroups[0];
				}
				return true;
			}
		}

		/// <summary>
		/// Locks a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Locks a scan group.")]
		public static void LockGroup(string groupID)
		{
			using (new Tracker (groupID))
			{
				Project.Lock (groupID);
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Unlocks a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Unlocks a scan group.")]
		public static void UnlockGroup(string groupID)
		{
			using (new Tracker (groupID))
			{
				Project.unlock (groupID);
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Returns whether or not a scan group is locked.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
        [Category("Groups")]
        [Parameter("groupID", "A scan group ID.", "\"1\"")]
        [Description("Returns whether or not a scan group is locked.")]
		[Returns("true if the specified group is locked, otherwise false")]
		[ProfileOnly]
		public static bool IsGroupLocked(string groupID)
		{
			using (new Tracker (groupID))
			{
				return Project.isLocked (groupID);
			}
		}

		/// <summary>
		/// Unlocks all selected scan groups.
		/// </summary>
		[Category("Groups")]
		[Description("Unlocks all selected scan groups.")]
		public static void UnlockSelected()
		{
			using (new Tracker())
			{
				List<string> groups = GetSelectedGroups();
				foreach (string groupID in groups)
				{
					Project.unlock (groupID);
				}
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Locks all selected scan groups.
		/// </summary>
		[Category("Groups")]
		[Description("Locks all selected scan groups.")]
		public static void LockSelected()
		{
			using (new Tracker())
			{
				List<string> groups = GetSelectedGroups();
				foreach (string groupID in groups)
				{
					Project.Lock (groupID);
				}
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Reverses lock status of selected scan groups.
		/// </summary>
		public static void ReverseLockSelected()
		{
			using (new Tracker())
			{
				Project.reverseLockSelected ();
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Gets a list of selected scan groups.
		/// </summary>
		[RegisterScriptMethod]
		[ProfileOnly]
		[Category("Groups")]
		[Description("Gets a list of selected scan groups.")]
		[Returns("A list of selected scan groups.")]
		public static List<string> GetSelectedGroups()
		{
			using (new Tracker())
			{
				return Project.getSelectedGroups ();
			}
		}

		/// <summary>
		/// Selects all scan groups.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[ProfileOnly]
		[Description("Selects all scan groups.")]
		public static void SelectAll()
		{
			using (new Tracker())
			{
				Project.selectAll ();
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Deselects all scan groups.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Groups")]
		[ProfileOnly]
		[Description("Deselects all scan groups.")]
		public static void DeselectAll()
		{
			using (new Tracker())
			{
				Project.deselectAll ();
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Selects a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Selects a scan group.")]
		[ProfileOnly]
		public static void SelectGroup(string groupID)
		{
			using (new Tracker (groupID))
			{
				Project.select (groupID);
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Deselects a scan group.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Deselects a scan group.")]
		[ProfileOnly]
		public static void DeselectGroup(string groupID)
		{
			using (new Tracker (groupID))
			{
				Project.deselect (groupID);
				EngineHandler.CallProjectUpdate ();
			}
		}

		/// <summary>
		/// Returns whether or not a scan group is selected.
		/// </summary>
		/// <param name="groupID">A scan group ID.</param>
		[RegisterScriptMethod]
		[Category("Groups")]
		[Parameter("groupID", "A scan group ID.", "\"1\"")]
		[Description("Returns whether or not a scan group is selected.")]
		[Returns("true if the specified group is selected, otherwise false")]
		[ProfileOnly]
		public static bool IsGroupSelected(string groupID)
		{
			using (new Tracker (groupID))
			{
				return Project.isSelected(groupID);
			}
		}

		#endregion

		#region MESH PROCESSING

		/// <summary>
		/// Applies mesh smoothing to all selected scan groups. The number of smoothing passes is defined by the Processing_Smoothing application setting.
		/// </summary>
		[RegisterScriptMethod]
		[Category("Processing")]
		[Description("Applies mesh smoothing to all selected scan groups. The number of smoothing passes is defined by the Processing_Smoothing application setting.")]
		[Returns("true if successful, false if unsuccessful.")]
		public static bool SmoothSelected()
		{
			using (new Tracker())
			{
				// Only groups that are both selected and loaded are smoothed, using the pass count
				// from settings.
				List<string> groups = Project.getSelectedLoadedGroups ();
				// The result of Smooth is returned, so no groups or grouped meshes give false.
				return Smooth(groups, Properties.Settings.Default.Processing_Smoothing);
			}
		}

		public static bool Smooth(List<string> groups, int smoothPasses)
		{
			// An empty list is reported as an error before any job starts.
			if (groups.Count == 0)
			{
				return Report.Error(Errors.NoScansSelectedLoaded);
			}

			// Grouped meshes are turned away before the job starts, since smoothing applies per
			// group name.
			if (HasGroupedMeshes(groups))
			{
				return Report.Error(Errors.GroupedMeshesUnsupported);
			}

			GenericJob job = new GenericJob(() => smoothScans(groups, smoothPasses));
			processingProgress.perform(job, Resources.Messages.UI_Smoothing, Resources.Messages.UI_InProgress);
			return true;
		}

		private static void smoothScans(List<string> groups, int smoothPasses)
		{
			foreach (string g in groups)
			{
				var group = Project.getGroup(g);
				// Groups that no longer exist when the job runs are skipped rather than stopping
				// the loop.
				if (group != null)
				{
					Registrator.REG_Smooth(group.Name, smoothPasses);
				}
			}
		}

        [RegisterScriptMethod]
        public static bool ApplyTextureToVertexColours(List<String> sourceIDs, String targetID)
        {
            using (new Tracker())
            {
                bool applied = Project.applyTextureToVertexColours(sourceIDs, targetID);
                // The SAVED event is raised whether or not the texture was applied.
                EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.SAVED);
                return applied;
            }
        }

		#endregion

    }
}
