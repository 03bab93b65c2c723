/*
 * Keeps an in-memory list of scans whose directories sit under one group directory with an info
 * file named groupInfo.xml. New scans get numeric IDs from a counter; the ID becomes the scan's
 * subdirectory name, and Get finds scans by that name. Add builds scans through PluginManager,
 * Remove only drops them from the list, and Delete also removes their files. The query methods
 * classify the group by its scans' source types and runtime classes.
 */
using System.Collections.Generic;
using System.IO;

using Common;

namespace PluggableScannerBase
{
    public abstract class ScanManager : InfoBase
    {
        public const string groupInfoName = "groupInfo.xml";

        public List<Scan> listScans = new List<Scan>();

        /// <summary>
        /// Only ever increases, so an ID skipped because it was taken is never tried again by this
        /// manager.
        /// </summary>
        protected uint scanCounter = 1;


        public string Dir {
            get { return this.infDir; }
            protected set { this.infDir = value; }
        }
        public int NumScans { get { return listScans.Count; } }
        public string Name { get { return Path.GetFileName(Dir); } }

        protected ScanManager(string dir) : base(dir, groupInfoName, 1) { }

        // ==================== ADD ====================

        public string GetNewScanID() {
            string sid;
            string dir;
            // Example: counter 1 with a scan named "1" already listed tries "1", then "2"; if "2"
            // is free it returns "2" and the counter ends at 3.
            do { 
                sid = scanCounter.ToString();
                dir = Path.Combine(Dir, sid);
                scanCounter++;
            } while(Get(sid) != null || Utility.dirPrefixExists(dir) || Utility.filePrefixExists(dir));
            return sid;
        }

        public Scan Get(string name)
        {
            if(string.IsNullOrEmpty(name))      return null;

            // Matches on Name, the last part of the scan's directory, returning the first match.
            foreach(Scan scan in listScans)
                if(scan.Name == name)
                    return scan;

            return null;
        }


        public Scan Add(string scannerID)                 { return Add(scannerID, GetNewScanID(), true); }
        public Scan Add()                                 { return Add(true); }
        /// <summary>
        /// Passing a null scanner ID leaves the choice to PluginManager; when it returns null, a
        /// GenericScan is used instead.
        /// </summary>
        public Scan Add(bool save)                        { return Add(null, GetNewScanID(), save); }
        public Scan Add(string scannerID, string sid, bool save)
        {
            string scanDir = Path.Combine(Dir, sid);
            Scan scan = PluginManager.CreateScan(scannerID, scanDir);
            if(scan == null)
                scan = new GenericScan(scanDir);
            Add(scan, save);
            return scan;
        }
        public void Add(Scan scan, bool save) {
            listScans.Add(scan);
            if(save)
                scan.Save();
        }
        public void Add(List<Scan> scans, bool save) {
            foreach (Scan s in scans)
                Add(s, save);
        }
        // ==================== REMOVE ====================
        public void Remove(Scan scan) {
            // Files stay on disk; use Delete to remove them as well.
            listScans.Remove(scan);
        }
        /// <summary>
        /// scan directory should be reloaded after this function
        /// </summary>
        public void Delete(Scan scan) {
            listScans.Remove(scan);
            scan.Delete();
        }
        public void Clear() {
            listScans.Clear();
        }
        public void Delete() {
            // The directory goes first, then the list is cleared, leaving the Scan objects
            // pointing at paths that no longer exist.
            Files.DeleteDirectory(Dir);
            Clear();
        }
        // ==================== ACTION ====================

        public void CreateDirs() {
            Files.CreateDirectory(Dir);
        }

        //  ==================== QUERY =====================
        public Scan FirstScan() {
            if(NumScans < 1)
                return null;
            return listScans[0];
        }
        public bool IsScan() {
            // Each of these four is true only for a group of exactly one scan with that source.
            return (NumScans == 1 && FirstScan().source == Scan.SourceType.Scan);
        }
        public bool IsImport() {
            return (NumScans == 1 && FirstScan().source == Scan.SourceType.Import);
        }
        public bool IsFinal() {
            return (NumScans == 1 && FirstScan().source == Scan.SourceType.Final);
        }
        public bool IsImportMarkers() {
            return (NumScans == 1 && FirstScan().source == Scan.SourceType.ImportMarkers);
        }
        public bool IsAllScans() {
            // An empty list counts as all scans.
            foreach(Scan scan in listScans)
                if(scan.source != Scan.SourceType.Scan)
                    return false;
            return true;
        }
        // are ALL the scans from the same plugin
        public bool IsAllSamePlugin() {
            if(NumScans <= 1)
                return true;
            // Compares runtime classes, so a GenericScan and a plugin's scan class count as
            // different plugins.
            var pluginType = FirstScan().GetType();
            foreach(Scan s in listScans)
                if(s.GetType() != pluginType)
                    return false;
            return true;
        }
    }
}
