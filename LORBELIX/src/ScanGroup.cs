/*
 * Represents one group of scans stored in a directory, extending ScanManager with an alias, a
 * combine mode, two sphere fits, a marker file name and two tuning points kept in InfoField-tagged
 * fields. Load and Save use the base config first and then rebuild or save the scans found in
 * subdirectories, and UpconvertLegacy_v4 moves an older XML config into that form. Thumbnail code
 * chooses or creates a display image, and the sphere and tuning-point helpers turn stored
 * coordinates into scaled vectors and distances, with tuning points also sent to native project
 * state.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using Common;
using Common.Resources;
using PluggableScannerBase;

namespace LORBELIX
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, StripAfterObfuscation = true)]
    public class ScanGroup : ScanManager
    {
        /// <summary>
        /// Name of the old XML config, read and then deleted only by UpconvertLegacy_v4.
        /// </summary>
        private const string configFileNameLagacy_v4 = "groupConfig.xml";

        //Members required for configfile getting/setting via fieldnames
        [InfoField("Alias")] internal string alias;
        [InfoField("Index")] internal int index = int.MaxValue;

        /// <summary>
        /// Normal is an alias of Intersecting, so a stored 0 reads back as either name.
        /// </summary>
        public enum CombineType { Intersecting = 0, Overlapping, PointCloud, Normal = Intersecting };

        /// <summary>
        /// Has no InfoField tag, unlike the fields around it.
        /// </summary>
        public bool isReferenceMarker;
        [InfoField("CombineType")]
        public CombineType combineType;

        /// <summary>
        /// Both radii start at -1 and are overwritten by SphereDataGet.
        /// </summary>
        [InfoField("SphereRads", "Radius")]
        public float[] sphereRads = new float[2] {-1f, -1f};
        /// <summary>
        /// Both centre entries start null, and SphereToSphereVec returns a zero vector while either
        /// is null.
        /// </summary>
        [InfoField("SphereCenters", "Center", "Coordinate")] 
        public float[][] sphereCenters = new float[2][];
        [InfoField("SphereErrors", "Error")]
        public float[] sphereErrors = new float[2];

        [InfoField("MarkerFileName")]
        public string markerFileName = "markers.asc"; 
        /// <summary>
        /// Tuning points start as NaN in every coordinate, so distances computed before both are
        /// set come out NaN.
        /// </summary>
        [InfoField("TuningPoint1", "Coordinate")]private float[] tuningPoint1 = new [] {float.NaN, float.NaN, float.NaN};
        [InfoField("TuningPoint2", "Coordinate")]private float[] tuningPoint2 = new [] {float.NaN, float.NaN, float.NaN};

        /// <summary>
        /// Without an explicit alias, the alias starts as the group's Name.
        /// </summary>
        internal ScanGroup(string dir) : base(dir)
        {
            alias = Name;
        }

        internal ScanGroup (string dir, string _alias) : base(dir)
        {
            alias = _alias;
        }

        internal string ConfigFileFullName
        {
            get {
                return infFileFullPath;
            }
        }

        internal string TransformFileFullName
        {
            get { return Path.Combine(Dir, "transform.txt"); }
        }

        internal string TransformBackupFileFullName
        {
            get { return Path.Combine(Dir, "transformBackup.txt"); }
        }

        public string MarkerFileFullName
        {
            get { return Path.Combine(Dir, markerFileName); }
        }

        /// <summary>
        /// Returns false if the base config fails to load; otherwise the scan list is rebuilt from
        /// scratch from subdirectories sorted by name.
        /// </summary>
        internal bool Load()
        {
            if (!base.Load()) return false;
            listScans.Clear();
            foreach (var d in Files.SortDirectoriesByName(Files.GetDirectoriesPattern(Dir, "*")))
            {
                var scan = Scan.newScanFromDir(d);
                // Directories that Scan.newScanFromDir cannot turn into a scan are skipped.
                if (scan != null) Add(scan, false);
            }
            return true;
        }

        internal bool Save()
        {
            // On failure this returns the value Report.Error gives for the group's Name.
            if (!CreateDirectories()) return Report.Error(Errors.FileFailedToCreateFolders, Name);
            if (!base.Save()) return Report.Error(Errors.FileFailedToSave, Name);
            // Each scan is saved only after the group's own config has been written.
            foreach (var scan in listScans) scan.Save();
            return true;
        }

        internal string GetThumbNailFileFullName
        {
            get { return Path.Combine(Dir, "thumb.jpg"); }
        }
        internal string GetThumbNailMeshFileFullName
        {
            get { return Path.Combine(Dir, "thumbmesh.jpg"); }
        }
        /// <summary>
        /// Returns false when Processing_NoExtras is set; otherwise any old mesh thumbnail is
        /// deleted before a new one is rendered from the group's mesh files.
        /// </summary>
        internal bool CreateMeshThumbNail()
        {
            if (Properties.Settings.Default.Processing_NoExtras) return false;
            ClearMeshThumbnail();
            string[] trNames, plyNames, iflNames, txtNames;
            // This four-array overload supplies the PLY and IFL name lists for rendering, and a
            // failure gives a warning instead of a thumbnail.
            if (!Project.prepGroupData(Name, out trNames, out plyNames, out iflNames, out txtNames))
            {
                Report.Warning(Errors.ThumbnailCreationFailed);
                return false;
            }
            // Create mesh thumbnail image
            return ImageProcessing.generateThumbnail(plyNames, iflNames, GetThumbNailMeshFileFullName);
        }
        internal void ClearMeshThumbnail()
        {
            if (!File.Exists(GetThumbNailMeshFileFullName)) return;
            File.Delete(GetThumbNailMeshFileFullName);
        }
        /// <summary>
        /// Returns the path of the image to show, trying in order the imported-markers icon, the
        /// mesh thumbnail (created if missing), a scaled copy of the first scan's image, and
        /// finally a placeholder.
        /// </summary>
        internal string ThumbNailImage()
        {
            var thumb = GetThumbNailFileFullName;
            var thumbmesh = GetThumbNailMeshFileFullName;

            // For imported-marker groups the resource icon overwrites thumb.jpg on every call.
            if (IsImportMarkers())
            {
                var imageImportedMarkers = Properties.Resources._100x100_imported_markers;
                imageImportedMarkers.Save(thumb, Common.Utility.GetImageFormat(thumb));

                return thumb;
            }

            bool existsThumb = File.Exists(thumb);
            // A mesh thumbnail that exists but cannot be loaded is treated as missing.
            bool existsMeshThumb = File.Exists(thumbmesh) && Common.Utility.loadImage(thumbmesh) != null;
            
            if(!existsMeshThumb) existsMeshThumb = CreateMeshThumbNail(); 

            //Create a thumbnailimage out of first scan if nothing else exists
            if (!existsThumb && !existsMeshThumb && NumScans > 0)
            {
                // Reached only when there is no thumb.jpg and no mesh thumbnail could be made.
                Scan scanFirst = FirstScan();
                string presentImageFirst = scanFirst.PresentImageFile;
                Image img = Common.Utility.loadImage(presentImageFirst, false);
                if (img != null)
                {
                    int width = img.Width;
                    int height = img.Height;
                    double mul;
                    // Scales the longer side to 100 px, so a 640x480 image gives mul 0.15625 and a
                    // 100x75 thumbnail.
                    if (width > height)
                        mul = 100.0 / width;
                    else
                        mul = 100.0 / height;
                    var resizedBitmap = new Bitmap(img, new Size(
                        (int)(width * mul),
                        (int)(height * mul)));
                    resizedBitmap.Save(thumb, ImageFormat.Jpeg);
                    existsThumb = true;
                    img.Dispose();
                    resizedBitmap.Dispose();
                }
            }

            //Fallback, create a dummymessage if nothing to anything else
            if (!existsThumb && !existsMeshThumb)
            {
                // Placeholder is a 100x100 bitmap with a red diagonal line, saved as thumb.jpg.
                var bmp = new Bitmap(100, 100);
                var gfx = Graphics.FromImage(bmp);
                gfx.DrawLine(Pens.Red, 0, 0, 100, 100);
                bmp.Save(thumb, ImageFormat.Jpeg);
                bmp.Dispose();
                gfx.Dispose();
            }
            
            // The mesh thumbnail is returned whenever it exists, even when thumb.jpg exists too.
            return existsMeshThumb ? thumbmesh : thumb;
        }

        /// <summary>
        /// Returns the vector from the first sphere centre to the second, scaled per axis;
        /// scaleFactor must have three entries.
        /// </summary>
        internal float[] SphereToSphereVec(float[] scaleFactor)
        {
            var vec1 = sphereCenters[0];
            var vec2 = sphereCenters[1];

            if (vec1 == null || vec2 == null) return new float[]{0, 0, 0};
            // A centre whose coordinates sum to zero counts as unset, which also covers the
            // {0,0,0} default.
            if (vec1[0] + vec1[1] + vec1[2] == 0 || vec2[0] + vec2[1] + vec2[2] == 0) return new float[] { 0, 0, 0 };
            // With centres (1,2,3) and (4,6,3) and scale (1,1,1), this gives (3,4,0).
            return new float[] { (vec2[0] - vec1[0]) * scaleFactor[0], (vec2[1] - vec1[1]) * scaleFactor[1], (vec2[2] - vec1[2]) * scaleFactor[2] };  
        }

        /// <summary>
        /// Euclidean length of the scaled vector, so the example above gives 5, and unset centres
        /// give 0.
        /// </summary>
        internal float SphereToSphereDist(float[] scaleFactor)
        {
            var dist = SphereToSphereVec(scaleFactor);
            return (float) Math.Sqrt(dist[0]* dist[0] + dist[1]* dist[1] + dist[2]*dist[2]);
        }

        /// <summary>
        /// Fills both sphere slots from the native registrator by the group's Name, replacing the
        /// initial -1 radii and null centres.
        /// </summary>
        internal void SphereDataGet()
        {
            for (int i = 0; i < 2; i++)
            {
                sphereRads[i] = (float) Registrator.REG_SphereRadius(Name, i);
                var center = new double[] { 0, 0, 0 };
                Registrator.REG_SphereCenter(Name, i , center);
                // A new array is made for each slot, and the native double coordinates are
                // narrowed to float.
                sphereCenters[i] = new[] {(float) center[0], (float) center[1], (float) center[2]}; 
            }
        }

        /// <summary>
        /// pointID 0 sets the first point and any other value sets the second; both points are then
        /// sent to native project state.
        /// </summary>
        internal void SetTuningPoints(int pointID, float[] point)
        {
            // point must have no more than three entries, since CopyTo throws if the source is
            // longer than the target.
            if (pointID == 0) point.CopyTo(tuningPoint1, 0);
            else point.CopyTo(tuningPoint2, 0);
            ProjectManager.PROJ_SetTuningPoints(Name, tuningPoint1, tuningPoint2);
        }

        /// <summary>
        /// Copies the stored points into the arrays the caller passes, so each must already hold at
        /// least three elements.
        /// </summary>
        internal void GetTuningPoints(ref float[] point1, ref float[] point2)
        {
            tuningPoint1.CopyTo(point1,0);
            tuningPoint2.CopyTo(point2,0);
        }
        internal float[] PointToPointVec(float[] scaleFactor)
        {
            var vec1 = tuningPoint1;
            var vec2 = tuningPoint2;

            // Unlike the sphere version, there is no zero check here, so NaN points give a NaN
            // vector.
            if (vec1 == null || vec2 == null) return new float[] { 0, 0, 0 };
            return new float[] { (vec2[0] - vec1[0]) * scaleFactor[0], (vec2[1] - vec1[1]) * scaleFactor[1], (vec2[2] - vec1[2]) * scaleFactor[2] };
        }

        internal float PointToPointDist(float[] scaleFactor)
        {
            var dist = PointToPointVec(scaleFactor);
            return (float)Math.Sqrt(dist[0]* dist[0] + dist[1]* dist[1] + dist[2]* dist[2]);
        }


        /// <summary>
        /// Recomputes each scan's type3D3File from its mesh file and saves each scan straight away.
        /// </summary>
        internal void Update3D3Types()
        {
            foreach (var scan in listScans)
            {
                scan.type3D3File = Common.Utility.Type3D3(scan.MeshFileFullName);
                scan.Save();
            }
        }

        /// <summary>
        /// True as soon as any scan reports points; an empty group gives false.
        /// </summary>
        public bool IsPoints()
        {
            foreach (var scan in listScans)
                if (scan.IsPoints()) return true;
            return false;
        }


        /// <summary>
        /// Returns false when the legacy file is absent or its XML or header fails to load;
        /// otherwise the scan list is rebuilt through the plugin upconverter.
        /// </summary>
        public bool UpconvertLegacy_v4()
        {
            var path = Path.Combine(Dir, configFileNameLagacy_v4);
            if (!File.Exists(path)) return false;
            Xml xml;
            int fileVersion;
            System.Globalization.CultureInfo cultureInfo;
            try
            {
                xml = new Xml();
                if (!xml.Load(path)) return false;
                // cultureInfo from the header is used to parse the numbers below.
                if (xml.LoadHeader(out fileVersion, out cultureInfo) == null) return false;
                foreach (System.Xml.XmlNode node in xml.DocumentElement.ChildNodes)
                    switch (node.Name)
                    {
                        case "alias":
                            alias = node.InnerText;
                            break;
                        case "scanCounter":
                            scanCounter = uint.Parse(node.InnerText, cultureInfo);
                            break;
                        case "combineType":
                            // The stored integer is cast without a range check, so values outside
                            // the enum still produce a CombineType.
                            combineType = (CombineType)int.Parse(node.InnerText, cultureInfo);
                            break;
                    }

                // The legacy file is deleted only after the new config saves, so a failed save
                // keeps it for another attempt.
                if (!base.Save()) return false;
                Files.DeleteFile(path);
            }
            catch { }
            // Any exception in the block above skips the rest of it, but scans are still rebuilt
            // here and true is returned.
            listScans.Clear();
            foreach (var d in Files.SortDirectoriesByName(Files.GetDirectoriesPattern(Dir, "*")))
            {
                // Directories the plugin manager cannot upconvert are skipped.
                var scan = PluginManager.UpconvertScan(d);
                if (scan != null) Add(scan, false);
            }
            return true;
        }





    }
}
