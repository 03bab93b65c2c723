/*
 * Holds the open project in static fields: its folder path, a dictionary of scan groups keyed by
 * name, the counter for new group IDs and the measuring entities. Each group's config lives in its
 * own sub-folder. Load, selection, lock, edit and transform state is set and read through
 * ProjectManager's PROJ_ calls, so most methods look the group up with getGroup and pass its file
 * paths on. Captures collect in the temp group, and moveScan moves scan folders out of it, or
 * between groups in Combine and UnCombine. Init or Load has to run before any group is created,
 * because every group path is built from projectID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using Common;
using PluggableScannerBase;

namespace LORBELIX
{
    /// <summary>
    /// The open project: its folder, its scan groups (one sub-folder each) and the temp group that
    /// captures land in before they are split into groups. Load, selection, lock, edit and transform
    /// state of the groups lives in the viewer library and is reached through ProjectManager.
    /// </summary>
    static class Project
    {
        /// <summary>
        /// getGroups requires a group to pass every flag that is set, so flags narrow the list. For
        /// example, SelectedOnly | MeshOnly (65) keeps selected groups that have at least one
        /// triangle scan. SingleOnly together with GroupOnly always gives an empty list, because a
        /// group cannot have exactly one scan and more than one at the same time.
        /// </summary>
        [Flags]
        internal enum SelectionFlags
        {
            None = 0,
            SelectedOnly = 1,
            LoadedOnly = 2,
            SingleOnly = 4,         // groups of one scan
            GroupOnly = 8,          // combined groups (more than one scan)
            MarkersOnly = 16,       // groups with markers
            PointsOnly = 32,        // point clouds (points, no triangles)
            MeshOnly = 64,          // groups with triangles
            ScanOnly = 128,         // groups of captured scans only
            LockedOnly = 256,
            FrameSequenceOnly = 512 // hand-held frame sequences
        }

        /// <summary>
        /// Serves as both a folder name and a group ID. Load, Upconvert and getGroups all skip a
        /// group with this name.
        /// </summary>
        internal const string tempGroupName = "temp";
        /// <summary>
        /// isValidProject treats a folder as a project when this file is present in it.
        /// </summary>
        private const string projectInfoName = "projectInfo.xml";

        /// <summary>The project folder; null when no project is open.</summary>
        internal static string projectID;
        /// <summary>
        /// Dir and projectID are the same value, so every path built from Dir fails while no
        /// project is open.
        /// </summary>
        internal static string Dir { get { return projectID; } }
        /// <summary>
        /// Keyed by ScanGroup.Name. The temp group is normally kept out of this dictionary and held
        /// in _tempGroup.
        /// </summary>
        internal static Dictionary<string, ScanGroup> groups = new Dictionary<string, ScanGroup>();
        /// <summary>
        /// The next number getNewGroupID tries. It is written to projectInfo.xml by Save, and
        /// Upconvert raises it past any numeric group folder it finds.
        /// </summary>
        internal static uint groupCounter = 1;
        /// <summary>
        /// Read from and written to projectInfo.xml together with groupCounter.
        /// </summary>
        internal static string lastAlignedGroup;

        /// <summary>
        /// The ApplySavedTransform methods act only when applySavedTransform and transformSaved are
        /// both true and SavedMatrix is not null. SavedMatrix holds 16 values indexed as row * 4 +
        /// column.
        /// </summary>
        internal static bool transformSaved;
        internal static bool applySavedTransform;
        internal static double[] SavedMatrix;

        /// <summary>
        /// renderEntityEdited is reset by clear, saveRenderEntity and
        /// LoadedRenderEntityToController.
        /// </summary>
        internal static RenderEntity renderEntity = new RenderEntity();
        internal static bool renderEntityEdited;

        /// <summary>
        /// Created on first use by tempGroup(). It is reset to null by clear and by
        /// remGroup("temp"), so the next call creates a fresh, empty temp group.
        /// </summary>
        private static ScanGroup _tempGroup;

        /// <summary>
        /// The fields marked InfoField are the ones read from and written to projectInfo.xml in the
        /// project folder through InfoBase.
        /// </summary>
        private class ProjectInfo : InfoBase
        {
            [InfoField("GroupCounter")] public uint groupCounter = 1;
            [InfoField("LastAlignedGroup")] public string lastAlignedGroup;
            public ProjectInfo(string dir) : base(dir, projectInfoName, 1) { }
        }

        #region Project

        /// <summary>
        /// clear runs first, so groups and viewer state from a previously open project do not carry
        /// over. Only the folder is created here; projectInfo.xml is written by a later Save.
        /// </summary>
        internal static void Init(string dir)
        {
            clear();
            projectID = dir;
            Files.CreateDirectory(dir);
        }

        /// <summary>
        /// Resets the viewer first and then the in-memory state. Nothing on disk is changed.
        /// </summary>
        internal static void clear()
        {
            ProjectManager.PROJ_ClearProject();
            groups.Clear();
            projectID = null;
            _tempGroup = null;
            groupCounter = 1;
            lastAlignedGroup = null;
            renderEntity.ClearAll();
            renderEntityEdited = false;
        }

        /// <summary>
        /// A folder counts as a project when projectInfo.xml is present, or when a legacy group
        /// config is found that Upconvert can convert.
        /// </summary>
        internal static bool isValidProject(string dir)
        {
            return !string.IsNullOrEmpty(dir) && Directory.Exists(dir)
                && (File.Exists(Path.Combine(dir, projectInfoName)) || IsUpconvertRequired(dir));
        }

        /// <summary>A project whose groups still have the version 4 config file needs converting first.</summary>
        internal static bool IsUpconvertRequired(string dir)
        {
            // Only the direct sub-folders are checked for groupConfig.xml.
            return !string.IsNullOrEmpty(dir) && Directory.Exists(dir)
                && Directory.GetDirectories(dir).Any(d => File.Exists(Path.Combine(d, "groupConfig.xml")));
        }

        /// <summary>
        /// Each sub-folder except temp is first tried with the legacy conversion and then with a
        /// normal Load; a folder where both fail is skipped. A failed group save returns false
        /// before projectInfo.xml is written. For example, folders 1, 2 and 7 leave groupCounter at
        /// 8, while a name such as 3_final does not parse and leaves the counter as it is.
        /// </summary>
        internal static bool Upconvert(string dir)
        {
            if (!Directory.Exists(dir)) return Report.Error(Common.Resources.Errors.FileNotFound, dir);
            Init(dir);
            foreach (var d in Files.SortDirectoriesByName(Files.GetDirectoriesPattern(dir, "*")))
            {
                if (Path.GetFileName(d) == tempGroupName) continue;
                var group = new ScanGroup(d);
                if (!group.UpconvertLegacy_v4() && !group.Load()) continue;
                if (!group.Save()) return false;
                addGroup(group);
                uint n;
                if (uint.TryParse(group.Name, out n) && n >= groupCounter) groupCounter = n + 1;
            }
            return Save(false);
        }

        /// <summary>
        /// Reports FileNotFound and returns the result of Report.Error when the folder or
        /// projectInfo.xml cannot be read. clear is not called here, and projectID is set only
        /// after the info file has loaded.
        /// </summary>
        internal static bool Load(string dir)
        {
            var info = new ProjectInfo(dir);
            if (!Directory.Exists(dir) || !info.Load()) return Report.Error(Common.Resources.Errors.FileNotFound, dir);
            projectID = dir;
            groupCounter = info.groupCounter;
            lastAlignedGroup = info.lastAlignedGroup;
            foreach (var d in Files.SortDirectoriesByName(Files.GetDirectoriesPattern(dir, "*")))
            {
                // A sub-folder counts as a group only when it holds the group info file. Groups
                // that fail to load are left out without any report.
                if (Path.GetFileName(d) == tempGroupName || !File.Exists(Path.Combine(d, ScanManager.groupInfoName))) continue;
                var group = new ScanGroup(d);
                if (group.Load()) addGroup(group);
            }
            renderEntity.LoadRenderEntity(dir);
            return true;
        }

        /// <summary>Writes the project file, and with saveGroups also every group's config.</summary>
        internal static bool Save(bool saveGroups)
        {
            // The &= keeps saving the remaining groups after a failure, and the project file is
            // still written. The result is true only when every save succeeded.
            if (string.IsNullOrEmpty(projectID)) return false;
            bool ok = true;
            if (saveGroups)
                foreach (var group in groups.Values) ok &= group.Save();
            var info = new ProjectInfo(projectID) { groupCounter = groupCounter, lastAlignedGroup = lastAlignedGroup };
            return info.Save() && ok;
        }

        /// <summary>Saves the loaded groups' meshes and transforms, every group's config and the project file.</summary>
        internal static bool saveProject()
        {
            // Only loaded groups go through the viewer save, which writes their meshes and
            // transforms. Save(true) then writes the config of every group and the project file.
            if (string.IsNullOrEmpty(projectID)) return false;
            bool ok = saveGroups(getLoadedGroups());
            saveRenderEntity();
            return Save(true) && ok;
        }

        internal static bool deleteProject(string dir)
        {
            // Both paths are made full and stripped of trailing separators before the comparison,
            // so "C:\p\" and "C:\p" match. The in-memory project is cleared only when the open
            // project is the one being deleted.
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) return Report.Error(Common.Resources.Errors.FileNotFound, dir);
            if (projectID != null && Path.GetFullPath(dir).TrimEnd('/', '\\') == Path.GetFullPath(projectID).TrimEnd('/', '\\')) clear();
            return Files.DeleteDirectory(dir);
        }

        internal static void AddToRecentFileList(string dir)
        {
            // Moves dir to the front of the list and drops any earlier exact match, then trims the
            // list to the maximum, keeping at least one entry. For example, with a maximum of 3,
            // [a,b,c] plus b gives [b,a,c], and plus d gives [d,a,b]. The settings themselves are
            // not saved here.
            var recent = Properties.Settings.Default._RecentFiles;
            if (recent == null) Properties.Settings.Default._RecentFiles = recent = new System.Collections.Specialized.StringCollection();
            recent.Remove(dir);
            recent.Insert(0, dir);
            while (recent.Count > Math.Max(1, Properties.Settings.Default.Global_MaxRecentFiles)) recent.RemoveAt(recent.Count - 1);
        }

        #endregion

        #region Groups

        internal static ScanGroup getGroup(string gid)
        {
            if (string.IsNullOrEmpty(gid)) return null;
            // Asking for temp while a project is open creates the temp group if it is missing,
            // which writes its folder and registers it with the viewer, but it still does not add
            // it to groups.
            if (gid == tempGroupName && !groups.ContainsKey(gid)) return projectID == null ? null : tempGroup();
            ScanGroup group;
            return groups.TryGetValue(gid, out group) ? group : null;
        }

        internal static ScanGroup getGroupFromAlias(string alias)
        {
            // Returns the first group with that alias in dictionary order, or null when there is
            // none.
            return groups.Values.FirstOrDefault(g => g.alias == alias);
        }

        internal static string alias(string gid)
        {
            var group = getGroup(gid);
            return group == null ? null : group.alias;
        }

        internal static int index(string gid)
        {
            var group = getGroup(gid);
            // An unknown group gets int.MaxValue, so it sorts after every known group.
            return group == null ? int.MaxValue : group.index;
        }

        internal static void setGroupIndex(string gid, int index)
        {
            // An unknown gid is ignored. A known group has its config written straight away.
            var group = getGroup(gid);
            if (group == null) return;
            group.index = index;
            group.Save();
        }

        internal static bool setGroupAlias(string gid, string alias)
        {
            var group = getGroup(gid);
            if (group == null) return Report.Error(Common.Resources.Errors.ScanGroupNotFound, gid);
            group.alias = alias;
            return group.Save();
        }

        /// <summary>
        /// The helper counts pass their flags through getGroups and add LoadedOnly or SelectedOnly
        /// to them.
        /// </summary>
        internal static int nGroups() { return getGroups(SelectionFlags.None).Count; }
        internal static int nLoaded(SelectionFlags flags = SelectionFlags.None) { return getGroups(flags | SelectionFlags.LoadedOnly).Count; }
        internal static int nSelected(SelectionFlags flags = SelectionFlags.None) { return getGroups(flags | SelectionFlags.SelectedOnly).Count; }

        internal static List<string> getGroups(bool selectedOnly) { return getGroups(selectedOnly ? SelectionFlags.SelectedOnly : SelectionFlags.None); }
        /// <summary>
        /// The int is cast straight to SelectionFlags, so its bits have to match the enum values.
        /// </summary>
        internal static List<string> getGroups(int flags) { return getGroups((SelectionFlags)flags); }

        /// <summary>
        /// The project's groups (the temp group left out) that pass every given flag, in tree order:
        /// by index, then by name with numbers compared as numbers.
        /// </summary>
        internal static List<string> getGroups(SelectionFlags flags)
        {
            var list = new List<ScanGroup>();
            foreach (var group in groups.Values)
            {
                string gid = group.Name;
                // A group named temp is never listed, even if it has been put into the dictionary.
                if (gid == tempGroupName) continue;
                if ((flags & SelectionFlags.SelectedOnly) != 0 && !isSelected(gid)) continue;
                if ((flags & SelectionFlags.LoadedOnly) != 0 && !isLoaded(gid)) continue;
                if ((flags & SelectionFlags.LockedOnly) != 0 && !isLocked(gid)) continue;
                // SingleOnly needs exactly one scan and GroupOnly needs two or more, so an empty
                // group passes neither.
                if ((flags & SelectionFlags.SingleOnly) != 0 && group.NumScans != 1) continue;
                if ((flags & SelectionFlags.GroupOnly) != 0 && group.NumScans <= 1) continue;
                if ((flags & SelectionFlags.MeshOnly) != 0 && !group.listScans.Any(s => s.IsMesh())) continue;
                // isPoints needs a group with no mesh scans, so MeshOnly combined with PointsOnly
                // always gives an empty list.
                if ((flags & SelectionFlags.PointsOnly) != 0 && !isPoints(gid)) continue;
                if ((flags & SelectionFlags.MarkersOnly) != 0 && !hasMarkers(group)) continue;
                // ScanOnly also leaves out groups with no scans at all.
                if ((flags & SelectionFlags.ScanOnly) != 0 && (group.NumScans == 0 || !group.IsAllScans())) continue;
                if ((flags & SelectionFlags.FrameSequenceOnly) != 0 && !isFrameSequence(gid)) continue;
                list.Add(group);
            }
            // For example, two groups with index 0 named "10" and "2" come out as "2" then "10",
            // and a copy made by CopyGroup, whose index is int.MaxValue, comes last.
            list.Sort((a, b) => a.index != b.index ? a.index.CompareTo(b.index) : Common.Utility.CompareNumericStrings(a.Name, b.Name));
            return list.Select(g => g.Name).ToList();
        }

        private static bool hasMarkers(ScanGroup group)
        {
            // Markers count when the group imports them or has a marker file on disk. The viewer's
            // marker count is asked only for a loaded group.
            return group.IsImportMarkers() || File.Exists(group.MarkerFileFullName) || (isLoaded(group.Name) && numMarkers(group.Name) > 0);
        }

        internal static List<string> getSelectedGroups() { return getGroups(SelectionFlags.SelectedOnly); }
        internal static List<string> getLoadedGroups() { return getGroups(SelectionFlags.LoadedOnly); }
        internal static List<string> getSelectedLoadedGroups() { return getGroups(SelectionFlags.SelectedOnly | SelectionFlags.LoadedOnly); }

        /// <summary>Groups that are selected or loaded, in tree order.</summary>
        internal static List<string> getSelectedOrLoadedGroups()
        {
            // Filters the full tree-ordered list, so the order is the same as in getGroups.
            return getGroups(SelectionFlags.None).Where(g => isSelected(g) || isLoaded(g)).ToList();
        }

        /// <summary>A new group ID: the group counter, moved on past any ID or folder already taken.</summary>
        internal static string getNewGroupID()
        {
            // Skips IDs already taken in memory or on disk, and the counter moves past the skipped
            // ones too. For example, with the counter at 3 and folder 3 left on disk, the result
            // is "4" and the counter ends at 5. It needs an open project, because Path.Combine
            // throws on a null projectID.
            string id;
            do
            {
                id = (groupCounter++).ToString();
            } while (groups.ContainsKey(id) || Directory.Exists(Path.Combine(projectID, id)));
            return id;
        }

        /// <summary>An unused group ID made of gid and ext, e.g. "3_final", then "3_final_2".</summary>
        internal static string extendGroupID(string gid, string ext)
        {
            // The joined name goes through GetValidFileName before anything else. The numeric
            // suffix starts at 2, so the base name alone counts as the first try.
            string basis = Utility.GetValidFileName(gid.Trim() + "_" + ext), id = basis;
            for (int i = 2; groups.ContainsKey(id) || Directory.Exists(Path.Combine(projectID, id)); i++)
                id = basis + "_" + i;
            return id;
        }

        internal static string extendGroupAlias(string gid, string ext)
        {
            var group = getGroup(gid);
            // Falls back to gid when no such group exists. For example, alias "Left" with ext
            // "copy" gives "Left copy".
            return (group != null ? group.alias : gid).Trim() + " " + ext;
        }

        /// <summary>
        /// With no project open, addGroup(null, null) finds no group, reports ProjectIsInvalid and
        /// returns null.
        /// </summary>
        internal static ScanGroup addGroup() { return projectID == null ? addGroup(null, null) : addGroup(getNewGroupID()); }
        internal static ScanGroup addGroup(string gid) { return addGroup(gid, gid); }

        /// <summary>Creates the group's folder and config and adds it to the project; an existing group is returned as it is.</summary>
        internal static ScanGroup addGroup(string gid, string alias)
        {
            // An existing group is returned unchanged even when the alias asked for is different.
            // A new group's folder and config are written before it is registered, and the project
            // file is rewritten so that the raised counter is kept.
            var group = getGroup(gid);
            if (group != null) return group;
            if (projectID == null) { Report.Error(Common.Resources.Errors.ProjectIsInvalid); return null; }
            group = new ScanGroup(Path.Combine(projectID, gid), alias);
            if (!group.Save()) return null;
            addGroup(group);
            Save(false);
            return group;
        }

        internal static void addGroup(ScanGroup group)
        {
            // Replaces any entry with the same name and registers the group with the viewer.
            // Nothing is written to disk here.
            groups[group.Name] = group;
            ProjectManager.PROJ_AddGroup(group.Name);
        }

        /// <summary>Takes the group out of the project and the viewer; its folder stays.</summary>
        internal static void remGroup(string gid)
        {
            if (string.IsNullOrEmpty(gid)) return;
            // The group is unloaded before it is removed from the viewer. Removing temp also
            // resets _tempGroup.
            ProjectManager.PROJ_UnloadGroup(gid);
            ProjectManager.PROJ_RemoveGroup(gid);
            groups.Remove(gid);
            if (gid == tempGroupName) _tempGroup = null;
        }

        internal static bool deleteGroup(string gid)
        {
            var group = getGroup(gid);
            // remGroup runs before the folder is deleted, so the group is already gone from the
            // project even when the directory delete fails.
            if (group == null) return false;
            remGroup(gid);
            return Files.DeleteDirectory(group.Dir);
        }

        internal static void deleteGroups(List<string> gids)
        {
            // Iterates a copy, so a caller can pass a list that changes while groups are deleted.
            foreach (var gid in gids.ToList()) deleteGroup(gid);
        }

        internal static void deleteSelectedGroups() { deleteGroups(getSelectedGroups()); }

        /// <summary>Copies a group's folder to a new group named after it with the suffix.</summary>
        internal static bool CopyGroup(string gid, string suffix, out string newGid, bool doubleGroup)
        {
            newGid = null;
            var group = getGroup(gid);
            if (group == null) return Report.Error(Common.Resources.Errors.ScanGroupNotFound, gid);
            // A loaded group is saved first, so the copied folder holds the current viewer meshes
            // and transforms.
            if (isLoaded(gid)) saveGroup(gid);
            string id = extendGroupID(gid, suffix);
            if (!Files.CopyDirectory(group.Dir, Path.Combine(projectID, id))) return false;
            var copy = new ScanGroup(Path.Combine(projectID, id));
            if (!copy.Load()) return false;
            copy.alias = extendGroupAlias(gid, suffix);
            // int.MaxValue places the copy at the end of the tree order.
            copy.index = int.MaxValue;
            if (!copy.Save()) return false;
            addGroup(copy);
            newGid = id;
            return Save(false);
        }

        #endregion

        #region Temp group

        /// <summary>
        /// Throws while no project is open, because projectID is null.
        /// </summary>
        internal static string tempGroupFullName { get { return Path.Combine(projectID, tempGroupName); } }

        /// <summary>The temp group, created empty when there is none.</summary>
        internal static ScanGroup tempGroup()
        {
            if (_tempGroup == null)
            {
                // The temp group is registered with the viewer but not added to groups, so
                // getGroups never lists it.
                _tempGroup = new ScanGroup(tempGroupFullName, tempGroupName);
                _tempGroup.Save();
                ProjectManager.PROJ_AddGroup(tempGroupName);
            }
            return _tempGroup;
        }

        internal static void clearTempGroup()
        {
            // remGroup resets _tempGroup, so the next tempGroup() call starts an empty group in a
            // new folder.
            if (projectID == null) return;
            remGroup(tempGroupName);
            Files.DeleteDirectory(tempGroupFullName);
        }

        private static void moveScan(Scan scan, ScanGroup target)
        {
            // The target gives the new scan ID. The scan is saved first, and only if its folder
            // moves is it read back and added to the target; a failed move leaves the scan folder
            // where it was.
            string dir = Path.Combine(target.Dir, target.GetNewScanID());
            scan.Save(); // the moved scan is read back from its folder
            if (!Files.MoveDirectory(scan.Dir, dir)) return;
            var moved = Scan.newScanFromDir(dir);
            if (moved != null) target.Add(moved, false);
        }

        /// <summary>Moves the temp group's scans into a new group and returns its ID.</summary>
        internal static string moveInTempGroup()
        {
            // The new group takes the next counter ID as both its name and its alias. The bool
            // result of the move is not passed on.
            string gid = addGroup().Name;
            moveInTempGroup(gid);
            return gid;
        }

        /// <summary>Moves the temp group's scans into the target group and empties the temp group.</summary>
        internal static bool moveInTempGroup(string targetID)
        {
            var target = getGroup(targetID);
            if (target == null) return false;
            // The temp group is unloaded before its scan folders move. The temp group is cleared
            // even when some moves failed.
            ProjectManager.PROJ_UnloadGroup(tempGroupName);
            foreach (var scan in tempGroup().listScans.ToList()) moveScan(scan, target);
            clearTempGroup();
            return target.Save();
        }

        /// <summary>Moves each scan of the temp group into a group of its own; the aliases get the suffix, if any.</summary>
        internal static List<string> moveInSplitTempGroup(string suffix)
        {
            var newGroups = new List<string>();
            // Each scan gets its own numbered group; for example, gid 5 with suffix "scan" gets
            // the alias "5 scan". addGroup writes the project file for each new group, and Save
            // writes it once more at the end.
            ProjectManager.PROJ_UnloadGroup(tempGroupName);
            foreach (var scan in tempGroup().listScans.ToList())
            {
                string gid = getNewGroupID();
                var group = addGroup(gid, string.IsNullOrEmpty(suffix) ? gid : gid + " " + suffix);
                moveScan(scan, group);
                group.Save();
                newGroups.Add(gid);
            }
            clearTempGroup();
            Save(false);
            return newGroups;
        }

        #endregion

        #region Combine

        /// <summary>Bakes each group's transform into its scans and moves all scans into one new group; the sources are removed.</summary>
        internal static bool Combine(List<string> gids, out string newGid)
        {
            newGid = null;
            // Any unknown gid stops the call before anything is created or moved.
            if (gids == null || gids.Count == 0 || gids.Any(g => getGroup(g) == null)) return false;
            var target = addGroup();
            if (target == null) return false;
            foreach (var gid in gids)
            {
                // Each source group's transform is baked into its scans before they move, so the
                // scans keep their placement in the target, which has a fresh transform. The
                // source folder is deleted afterwards.
                LORBELIX.Combine.bakeGroupTransformIn(gid);
                foreach (var scan in getGroup(gid).listScans.ToList()) moveScan(scan, target);
                deleteGroup(gid);
            }
            newGid = target.Name;
            return target.Save() && Save(false);
        }

        /// <summary>Bakes the group's transform into its scans and moves each scan into a group of its own; the source is removed.</summary>
        internal static bool UnCombine(string gid, out List<string> newGroups)
        {
            newGroups = new List<string>();
            var group = getGroup(gid);
            if (group == null) return Report.Error(Common.Resources.Errors.ScanGroupNotFound, gid);
            // A group with fewer than two scans returns false and is left unchanged.
            if (group.NumScans < 2) return false;
            unloadGroup(gid);
            LORBELIX.Combine.bakeGroupTransformIn(gid);
            // The aliases are numbered from 1; for example, a group "Pair" with 3 scans gives
            // "Pair 1", "Pair 2" and "Pair 3".
            int n = 1;
            foreach (var scan in group.listScans.ToList())
            {
                var target = addGroup(getNewGroupID(), group.alias + " " + n++);
                moveScan(scan, target);
                target.Save();
                newGroups.Add(target.Name);
            }
            deleteGroup(gid);
            return Save(false);
        }

        #endregion

        #region Load and save

        internal static bool isLoaded(string gid) { return !string.IsNullOrEmpty(gid) && ProjectManager.PROJ_IsLoaded(gid); }

        internal static bool loadGroup(string gid)
        {
            var group = getGroup(gid);
            if (group == null) return false;
            // An already loaded group returns true without reloading.
            if (isLoaded(gid)) return true;
            // Only scans that have a mesh are passed to the viewer, in parallel arrays of
            // scans.Count entries. A scan without a texture gets an empty string in the texture
            // array.
            var scans = group.listScans.Where(s => s.HasMesh()).ToList();
            var first = group.FirstScan();
            float[] tp1 = new float[3], tp2 = new float[3];
            group.GetTuningPoints(ref tp1, ref tp2);
            // The cut plane comes from the first scan, or is all zeros when there is none. A
            // missing sphere centre is passed as a zero vector, and the tuning points start as
            // zero arrays before GetTuningPoints fills them.
            return ProjectManager.PROJ_LoadGroup(gid, group.TransformFileFullName, group.MarkerFileFullName,
                File.Exists(group.MarkerFileFullName), group.isReferenceMarker,
                scans.Select(s => s.Name).ToArray(), scans.Select(s => s.MeshFileFullName).ToArray(),
                scans.Select(s => s.TransformFileFullName).ToArray(), scans.Select(s => s.IsTexture() ? s.textureImageFullName : string.Empty).ToArray(),
                scans.Count, first != null ? first.cutPlaneNormal : new float[3], first != null ? first.cutPlaneOffset : 0f,
                group.sphereRads[0], group.sphereCenters[0] ?? new float[3], group.sphereRads[1], group.sphereCenters[1] ?? new float[3],
                tp1, tp2, Properties.Settings.Default._Project_LoadHEMesh);
        }

        internal static void unloadGroup(string gid) { if (!string.IsNullOrEmpty(gid)) ProjectManager.PROJ_UnloadGroup(gid); }
        internal static void unloadGroups(List<string> gids) { foreach (var gid in gids) unloadGroup(gid); }

        /// <summary>Writes a loaded group's transforms, markers and meshes back through the viewer (a merge result
        /// gives a scan its mesh file here), then the group's config.</summary>
        internal static bool saveGroup(string gid)
        {
            var group = getGroup(gid);
            if (group == null) return false;
            // The viewer save runs only for a loaded group and covers all of its scans. When it
            // fails, the config is not written and the error is reported.
            if (isLoaded(gid))
            {
                var scans = group.listScans;
                if (!ProjectManager.PROJ_SaveGroup(gid, group.TransformFileFullName, group.MarkerFileFullName,
                    scans.Select(s => s.Name).ToArray(), scans.Select(s => s.MeshFileFullName).ToArray(),
                    scans.Select(s => s.TransformFileFullName).ToArray(), scans.Select(s => s.MarkerFileFullName).ToArray(),
                    scans.Count, Properties.Settings.Default._Project_LoadHEMesh))
                    return Report.Error(Common.Resources.Errors.FileFailedToSave, group.Dir);
            }
            return group.Save();
        }

        internal static bool saveGroups(List<string> gids)
        {
            bool ok = true;
            // Keeps saving after a failure and returns true only when every save succeeded.
            foreach (var gid in gids) ok &= saveGroup(gid);
            return ok;
        }

        internal static bool isEdited(string gid) { return ProjectManager.PROJ_IsEdited(gid); }
        internal static bool isAnyEdited() { return ProjectManager.PROJ_IsAnyEdited(); }

        /// <summary>
        /// The file lists of the scans of a group, one entry a scan: the group transform, the mesh,
        /// the scan transform and the texture file.
        /// </summary>
        internal static bool prepGroupData(string gid, out string[] groupTransforms, out string[] meshes, out string[] transforms, out string[] textures)
        {
            string[] depths, markers;
            // The depth and marker arrays are built as well and then dropped.
            return prepGroupData(new List<string> { gid }, out groupTransforms, out meshes, out transforms, out textures, out depths, out markers);
        }

        internal static bool prepGroupData(string gid, out string[] groupTransforms, out string[] meshes, out string[] transforms, out string[] textures, out string[] depths, out string[] markers)
        {
            return prepGroupData(new List<string> { gid }, out groupTransforms, out meshes, out transforms, out textures, out depths, out markers);
        }

        /// <summary>As above for several groups, with each scan's depth image and marker file besides.</summary>
        internal static bool prepGroupData(List<string> gids, out string[] groupTransforms, out string[] meshes, out string[] transforms, out string[] textures, out string[] depths, out string[] markers)
        {
            // There is one entry per scan across all groups, in the order the gids are given. For
            // example, group A with two scans and group B with one scan give three entries, with
            // groupTransforms equal to [A, A, B]. An unknown gid is skipped and makes the result
            // false, but the arrays are still filled for the other groups.
            var scans = new List<KeyValuePair<ScanGroup, Scan>>();
            bool ok = collectScans(gids, scans);
            groupTransforms = scans.Select(p => p.Key.TransformFileFullName).ToArray();
            meshes = scans.Select(p => p.Value.MeshFileFullName).ToArray();
            transforms = scans.Select(p => p.Value.TransformFileFullName).ToArray();
            textures = scans.Select(p => p.Value.textureImageFullName).ToArray();
            depths = scans.Select(p => p.Value.DepthFileFullName).ToArray();
            markers = scans.Select(p => p.Value.MarkerFileFullName).ToArray();
            return ok;
        }

        /// <summary>
        /// The form the texture reprojection takes: group transforms, scan names, scan transforms,
        /// textures, meshes, marker files, scan folders, and the texture file of each scan again.
        /// </summary>
        internal static bool prepGroupData(List<string> gids, out string[] groupTransforms, out string[] scanNames, out string[] transforms, out string[] textures,
            out string[] meshes, out string[] markers, out string[] scanDirs, out string[] texturePaths)
        {
            string[] depths;
            bool ok = prepGroupData(gids, out groupTransforms, out meshes, out transforms, out textures, out depths, out markers);
            // Scans are collected again in the same order, so scanNames and scanDirs line up with
            // the arrays from the call above.
            var scans = new List<KeyValuePair<ScanGroup, Scan>>();
            collectScans(gids, scans);
            scanNames = scans.Select(p => p.Value.Name).ToArray();
            scanDirs = scans.Select(p => p.Value.Dir).ToArray();
            // A separate array holding the same texture paths as textures.
            texturePaths = (string[])textures.Clone();
            return ok;
        }

        private static bool collectScans(List<string> gids, List<KeyValuePair<ScanGroup, Scan>> scans)
        {
            bool ok = true;
            foreach (var gid in gids)
            {
                var group = getGroup(gid);
                // An unknown gid adds no entries and makes the result false.
                if (group == null) { ok = false; continue; }
                foreach (var scan in group.listScans) scans.Add(new KeyValuePair<ScanGroup, Scan>(group, scan));
            }
            return ok;
        }

        #endregion

        #region Selection, lock and view

        /// <summary>
        /// select ignores unknown groups, while deselect only checks that gid is not empty.
        /// </summary>
        internal static void select(string gid) { if (getGroup(gid) != null) ProjectManager.PROJ_Select(gid); }
        internal static void deselect(string gid) { if (!string.IsNullOrEmpty(gid)) ProjectManager.PROJ_Deselect(gid); }
        internal static void selectAll() { ProjectManager.PROJ_SelectAll(); }
        internal static void deselectAll() { ProjectManager.PROJ_DeselectAll(); }
        internal static bool isSelected(string gid) { return !string.IsNullOrEmpty(gid) && ProjectManager.PROJ_IsSelected(gid); }

        /// <summary>
        /// A null list deselects every group.
        /// </summary>
        internal static void setSelectedGroups(List<string> gids)
        {
            deselectAll();
            if (gids != null) foreach (var gid in gids) select(gid);
        }

        internal static void Lock(string gid) { if (!string.IsNullOrEmpty(gid)) ProjectManager.PROJ_Lock(gid); }
        internal static void unlock(string gid) { if (!string.IsNullOrEmpty(gid)) ProjectManager.PROJ_Unlock(gid); }
        internal static bool isLocked(string gid) { return !string.IsNullOrEmpty(gid) && ProjectManager.PROJ_IsLocked(gid); }
        internal static void LockGroups(List<string> gids) { foreach (var gid in gids) Lock(gid); }

        /// <summary>Locks the selected groups that are unlocked and unlocks those that are locked.</summary>
        internal static void reverseLockSelected()
        {
            // Each selected group flips on its own, so a mixed selection stays mixed with each
            // state reversed.
            foreach (var gid in getSelectedGroups())
                if (isLocked(gid)) unlock(gid); else Lock(gid);
        }

        internal static void hide(string gid, bool hide) { if (!string.IsNullOrEmpty(gid)) ProjectManager.PROJ_RenderModeHide(gid, hide); }
        internal static void recenter() { ProjectManager.PROJ_Recenter(); }

        #endregion

        #region Queries

        internal static int numVertices(string gid) { return ProjectManager.PROJ_NumVerticesGroup(gid); }
        /// <summary>
        /// Enumerable.Sum over int throws OverflowException when the total goes past int.MaxValue.
        /// </summary>
        internal static int numVertices(List<string> gids) { return gids.Sum(g => numVertices(g)); }
        internal static int numFaces(string gid) { return ProjectManager.PROJ_NumFacesGroup(gid); }
        internal static int numMarkers(string gid) { return ProjectManager.PROJ_NumMarkersGroup(gid); }

        /// <summary>A point cloud: some scan has points and none has triangles.</summary>
        internal static bool isPoints(string gid)
        {
            var group = getGroup(gid);
            // Relies on the group's own IsPoints together with the absence of any mesh scan.
            return group != null && group.IsPoints() && !group.listScans.Any(s => s.IsMesh());
        }

        internal static bool isContainingPoints(List<string> gids) { return gids.Any(isPoints); }

        internal static bool isAllScans(string gid)
        {
            var group = getGroup(gid);
            return group != null && group.IsAllScans();
        }

        internal static bool isFrameSequence(string gid) { return getFrameSequence(gid) != null; }

        /// <summary>The frame-sequence file of the group's first hand-held scan, or null.</summary>
        internal static string getFrameSequence(string gid)
        {
            var group = getGroup(gid);
            if (group == null) return null;
            // A bitwise test on the scan's type3D3File flags. Only the first matching scan is
            // used.
            var scan = group.listScans.FirstOrDefault(s => (s.type3D3File & Common.Utility.Type3D3Files.IFS_FRAME_SEQUENCE) != 0);
            return scan == null ? null : scan.MeshFileFullName;
        }

        #endregion

        #region Transforms

        internal static bool loadGroupTransform(string gid)
        {
            var group = getGroup(gid);
            // False for an unknown group, without calling the viewer.
            return group != null && ProjectManager.PROJ_LoadTransform(gid, group.TransformFileFullName);
        }

        internal static bool saveGroupTransform(string gid, string file) { return ProjectManager.PROJ_SaveTransform(gid, file); }

        /// <summary>
        /// A non-zero result from the viewer counts as success.
        /// </summary>
        internal static bool copyGroupTransform(string sourceID, string targetID) { return ProjectManager.PROJ_CopyGroupTransform(sourceID, targetID) != 0; }

        /// <summary>Writes the group transform and the transform of each of its scans.</summary>
        internal static bool saveTransforms(string gid)
        {
            var group = getGroup(gid);
            if (group == null) return false;
            // The scan names and scan transform paths are passed as parallel arrays of NumScans
            // entries.
            return ProjectManager.PROJ_SaveTransforms(gid, group.TransformFileFullName, group.listScans.Select(s => s.Name).ToArray(),
                group.listScans.Select(s => s.TransformFileFullName).ToArray(), group.NumScans);
        }

        /// <summary>With the saved transform switched on, sets it on the loaded group.</summary>
        internal static void ApplySavedTransform(string gid)
        {
            // Replaces the group's transform with SavedMatrix.
            if (!applySavedTransform || !transformSaved || SavedMatrix == null || !isLoaded(gid)) return;
            setTransform(gid, SavedMatrix);
        }

        /// <summary>With the saved transform switched on, applies it on top of the loaded group's current transform.</summary>
        internal static void ApplySavedTransformReflectCurrentTransform(string gid)
        {
            if (!applySavedTransform || !transformSaved || SavedMatrix == null || !isLoaded(gid)) return;
            // The current transform is read into m with the same row * 4 + column layout.
            var m = new double[16];
            ProjectManager.PROJ_GetTransform(gid, ref m[0], ref m[1], ref m[2], ref m[3], ref m[4], ref m[5], ref m[6], ref m[7],
                ref m[8], ref m[9], ref m[10], ref m[11], ref m[12], ref m[13], ref m[14], ref m[15]);
            // r starts at zero, so the += builds the product SavedMatrix × m, with SavedMatrix on
            // the left. For example, an identity SavedMatrix leaves the transform unchanged.
            var r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += SavedMatrix[i * 4 + k] * m[k * 4 + j];
            setTransform(gid, r);
        }

        private static void setTransform(string gid, double[] m)
        {
            // m must have at least 16 elements, otherwise an IndexOutOfRangeException is thrown.
            ProjectManager.PROJ_SetTransform(gid, m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }

        private static void copyFiles(IEnumerable<KeyValuePair<string, string>> files, bool move)
        {
            foreach (var f in files)
            {
                // A missing source file is skipped. With move, the source is deleted after it is
                // copied, so a restore turns into a move back.
                if (!File.Exists(f.Key)) continue;
                Files.CopyFile(f.Key, f.Value);
                if (move) Files.DeleteFile(f.Key);
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> transformBackups(ScanGroup group)
        {
            // Yields the group transform first and then each scan's transform as live and backup
            // path pairs. It runs lazily, so the scan list is read when copyFiles iterates it.
            yield return new KeyValuePair<string, string>(group.TransformFileFullName, group.TransformBackupFileFullName);
            foreach (var scan in group.listScans)
                yield return new KeyValuePair<string, string>(scan.TransformFileFullName, scan.TransformBackupFileFullName);
        }

        internal static void storeBackupTransforms(string gid)
        {
            var group = getGroup(gid);
            if (group != null) copyFiles(transformBackups(group), false);
        }

        internal static void restoreBackupTransforms(string gid)
        {
            var group = getGroup(gid);
            // The pairs are swapped so each backup is copied over the live file and then removed.
            if (group != null) copyFiles(transformBackups(group).Select(p => new KeyValuePair<string, string>(p.Value, p.Key)), true);
        }

        internal static void storeBackupMeshes(string gid)
        {
            var group = getGroup(gid);
            // Copies each scan mesh to its backup path and keeps the original.
            if (group != null) copyFiles(group.listScans.Select(s => new KeyValuePair<string, string>(s.MeshFileFullName, s.MeshBackupFileFullName)), false);
        }

        internal static void restoreBackupMeshes(string gid)
        {
            var group = getGroup(gid);
            // Moves each mesh backup back over the live mesh, which removes the backup.
            if (group != null) copyFiles(group.listScans.Select(s => new KeyValuePair<string, string>(s.MeshBackupFileFullName, s.MeshFileFullName)), true);
        }

        #endregion

        #region Export and texture

        internal static bool exportGroup(string gid, string path, string texture)
        {
            var s = Properties.Settings.Default;
            // The export options come from the settings, and a positive result from the viewer
            // counts as success.
            return ProjectManager.PROJ_ExportGroup(gid, path, texture, false, s.Processing_Export_FlipVertical, s.Processing_Export_MoveToOrigin,
                s.Processing_Export_WorldSpace, s.Processing_Export_ScaleFactor, s.Global_DefaultMeshExt) > 0;
        }

        internal static bool exportMarkers(string gid, string path)
        {
            var s = Properties.Settings.Default;
            return ProjectManager.PROJ_ExportMarkers(gid, path, false, s.Processing_Export_FlipVertical, s.Processing_Export_MoveToOrigin,
                s.Processing_Export_WorldSpace, s.Processing_Export_ScaleFactor) > 0;
        }

        internal static bool applyTextureToVertexColours(List<string> sourceIDs, string targetID)
        {
            // The list and its count are passed separately, and the count always matches the array
            // length.
            return Registrator.REG_ApplyTextureToVertexColours(sourceIDs.ToArray(), sourceIDs.Count, targetID, true, true);
        }

        #endregion

        #region Thumbnails

        /// <summary>Makes the group's thumbnail anew and returns it as createThumbnailList does.</summary>
        internal static List<Bitmap> updateThumbnail(string gid)
        {
            var group = getGroup(gid);
            if (group == null) return null;
            // The cached thumbnail and its file are dropped before the list is built again.
            group.ClearMeshThumbnail();
            Files.DeleteFile(group.GetThumbNailFileFullName);
            return createThumbnailList(gid);
        }

        /// <summary>The group's thumbnail, plain and framed in the group's colour.</summary>
        internal static List<Bitmap> createThumbnailList(string gid)
        {
            var group = getGroup(gid);
            if (group == null) return null;
            Bitmap plain;
            // The loaded image is copied into plain before it is disposed, so plain stays usable.
            // A missing image gives null.
            using (var image = Common.Utility.loadImage(group.ThumbNailImage()))
            {
                if (image == null) return null;
                plain = new Bitmap(image);
            }
            float r = 0, g = 0, b = 0;
            ProjectManager.PROJ_GetGroupColour(gid, ref r, ref g, ref b);
            // The framed copy gets a 6-pixel rectangle in the group colour. The list order is the
            // plain image first, then the framed one.
            var colored = new Bitmap(plain);
            using (var gfx = Graphics.FromImage(colored))
            using (var pen = new Pen(Color.FromArgb(clamp(r), clamp(g), clamp(b)), 6))
                gfx.DrawRectangle(pen, 0, 0, colored.Width - 1, colored.Height - 1);
            return new List<Bitmap> { plain, colored };
        }

        /// <summary>
        /// Maps a 0–1 colour channel to 0–255, truncating the fraction. For example, 0.5 gives 127,
        /// 1.2 gives 306 and clamps to 255, and -0.1 gives -25 and clamps to 0.
        /// </summary>
        private static int clamp(float c) { return Math.Max(0, Math.Min(255, (int)(c * 255))); }

        #endregion

        #region Render entities

        internal static void saveRenderEntity()
        {
            // The edited flag is cleared even when no project is open and nothing was saved.
            if (projectID != null) renderEntity.SaveRenderEntity(projectID);
            renderEntityEdited = false;
        }

        /// <summary>
        /// Only clears the edited flag.
        /// </summary>
        internal static void LoadedRenderEntityToController() { renderEntityEdited = false; }

        #endregion
    }

    /// <summary>
    /// The measuring entities drawn in the view (circles, planes, ...), by type, as the marshalled
    /// structs the viewer uses. Saving keeps a copy that loading goes back to.
    /// </summary>
    internal class RenderEntity
    {
        /// <summary>
        /// Each key is the integer value of the entity type enum, and each value is the marshalled
        /// struct, boxed.
        /// </summary>
        private readonly List<KeyValuePair<int, object>> entities = new List<KeyValuePair<int, object>>();
        /// <summary>
        /// The snapshot that LoadRenderEntity adds back.
        /// </summary>
        private List<KeyValuePair<int, object>> saved = new List<KeyValuePair<int, object>>();

        internal void ClearAll() { entities.Clear(); }
        /// <summary>
        /// Matches on the integer value alone, so members of different enums with the same number
        /// match. It returns a new list each time.
        /// </summary>
        internal IEnumerable GetAllMarshalsByType(Enum type) { return entities.Where(e => e.Key == Convert.ToInt32(type)).Select(e => e.Value).ToList(); }
        /// <summary>
        /// Takes a copy of the list, so later changes to entities leave the snapshot as it is.
        /// </summary>
        internal void SaveRenderEntity(string dir) { saved = entities.ToList(); }
        /// <summary>
        /// Adds to the current entities rather than replacing them, so loading twice without
        /// ClearAll lists each entity twice.
        /// </summary>
        internal void LoadRenderEntity(string dir) { entities.AddRange(saved); }
    }
}
