/*
 * Exercises the processing script functions through the shared Jobs fixture. Each test builds a
 * fresh project from generated PLY files, drives Lua through fx.Run and fx.Query and compares the
 * text answers. Globals assigned in one Run, such as ok, combined or files, are read back by later
 * queries. Tests that change an application setting keep the value JobsFixture.Setting returns and
 * write it back in finally, because settings and the fixture are shared across the collection.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace LORBELIX.Tests.Jobs
{
    // Processing through the script functions and the Engine calls the main window makes, each through its job.
    [Collection("Jobs")]
    public class ProcessingJobsTests
    {
        readonly JobsFixture fx;
        public ProcessingJobsTests(JobsFixture fx) { this.fx = fx; }

        /// <summary>
        /// Meshes of 6 and 9 vertices with 4 and 5 faces; the combined vertex count of 15 is what
        /// the Combine and Finalize checks expect.
        /// </summary>
        string[] TwoLoaded() { return fx.NewProject(fx.Mesh("a.ply", 6, 4), fx.Mesh("b.ply", 9, 5)); }

        // Processing_Alignment_Type 1..4: ICP (mesh geometry), markers, fine, selected ICP
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void AlignAlignsTheSelectedGroupsToTheLockedOne(int type)
        {
            string[] g = TwoLoaded();
            // Setting converts the number to the setting's own type and returns the previous
            // value.
            object old = JobsFixture.Setting("Processing_Alignment_Type", type);
            try
            {
                // fine alignment takes the selected groups only, so both are selected
                fx.Run("LockGroup('" + g[0] + "') DeselectAll() SelectGroup('" + g[1] + "')" + (type == 3 ? " SelectGroup('" + g[0] + "')" : ""));
                // The message argument is evaluated after Query, so fx.Last holds the errors
                // reported by this very call.
                Assert.True(fx.Query("Align()") == "true", fx.Last);
                // ICP and markers lock what they aligned; fine alignment leaves the locks as they are
                Assert.Equal(type == 3 ? "false" : "true", fx.Query("IsGroupLocked('" + g[1] + "')"));
                fx.Run("DeselectAll()");
                // With nothing selected, Align answers false.
                Assert.Equal("false", fx.Query("Align()"));
            }
            finally { JobsFixture.Setting("Processing_Alignment_Type", old); }
        }

        [Fact]
        public void AlignLocksTheFirstSelectedGroupAsTheBaseWhenNoneIsLocked()
        {
            string[] g = TwoLoaded();
            fx.Run("SelectAll()");
            Assert.True(fx.Query("Align()") == "true", fx.Last);
            // g[0], the first selected group, becomes the locked base.
            Assert.Equal("true", fx.Query("IsGroupLocked('" + g[0] + "')"));
            fx.Run("UnloadAll()");
            // With no group loaded, Align answers false.
            Assert.Equal("false", fx.Query("Align()"));
        }

        [Fact]
        public void FineAlignAndMarkerScaleAlignmentRun()
        {
            string[] g = TwoLoaded();
            fx.Run("SelectAll()");
            // Both groups are given; the same pair with a second argument of 1, or a single group,
            // answers false.
            Assert.True(fx.Query("FineAlign({'" + g[0] + "', '" + g[1] + "'}, 3)") == "true", fx.Last);
            Assert.Equal("false", fx.Query("FineAlign({'" + g[0] + "', '" + g[1] + "'}, 1)"));
            Assert.Equal("false", fx.Query("FineAlign({'" + g[0] + "'}, 3)"));

            string markers = Path.Combine(fx.Root, "m.txt");
            File.WriteAllText(markers, "1 2 3\n4 5 6\n7 8 9\n");
            // The true argument imports the three-point file as a marker group; Query returns its
            // group ID.
            string m = fx.Query("Import(" + fx.Lua(markers) + ", true)");
            Assert.True(fx.Query("IsGroupLocked('" + m + "')") == "true", fx.Last);
            fx.Run("DeselectAll() SelectGroup('" + g[0] + "') SelectGroup('" + m + "')");
            // Called on Engine directly, as the main window does, with one mesh group and the
            // marker group selected.
            Assert.True((bool)JobsFixture.Call("Engine", "scaleAlignMarkers"));
            Assert.True(fx.Query("IsGroupLocked('" + g[0] + "')") == "true", fx.Last);
        }

        [Fact]
        public void CombineMovesTheScansIntoOneGroupAndUnCombineSplitsThem()
        {
            string[] g = TwoLoaded();
            // Run assigns both results to Lua globals that the following queries read.
            fx.Run("ok, combined = Combine({'" + g[0] + "', '" + g[1] + "'})");
            Assert.True(fx.Query("ok") == "true", fx.Last);
            Assert.Equal("1", fx.Query("GetAllGroups().Count"));
            Assert.True(fx.Query("IsGroupLoaded(combined)") == "true", fx.Last);
            // The second result of GetMeshDetails is the vertex count, so 6 + 9 = 15 shows both
            // meshes ended up in the combined group.
            Assert.Equal("15", fx.Query("select(2, GetMeshDetails(combined))"));

            fx.Run("ok, parts = UnCombine(combined)");
            Assert.True(fx.Query("ok") == "true", fx.Last);
            // Returned collections are read with Count and zero-based indexes.
            Assert.Equal("2", fx.Query("parts.Count"));
            Assert.Equal("2", fx.Query("GetAllGroups().Count"));
            // Combining a single group fails; select(1, …) keeps only the success flag.
            Assert.Equal("false", fx.Query("select(1, Combine({parts[0]}))"));
        }

        // Processing_Merging_Type 0 stitches, 1 merges
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void FinalizeWritesOneMeshIntoANewGroup(int mergingType)
        {
            string[] g = TwoLoaded();
            object old = JobsFixture.Setting("Processing_Merging_Type", mergingType);
            try
            {
                fx.Run("ok, combined = Combine({'" + g[0] + "', '" + g[1] + "'})");
                // Finalize takes a list of groups and returns the new groups in final.
                fx.Run("ok, final = Finalize({combined})");
                Assert.True(fx.Query("ok") == "true", fx.Last);
                Assert.True(fx.Query("IsGroupLoaded(final[0])") == "true", fx.Last);
                Assert.True(fx.Query("IsGroupSelected(final[0])") == "true", fx.Last);
                // stitching and (here) merging join the scans' meshes
                Assert.Equal("15", fx.Query("select(2, GetMeshDetails(final[0]))"));
            }
            finally { JobsFixture.Setting("Processing_Merging_Type", old); }
        }

        // Colour processing 2 textures the final mesh; a plug-in that does not reproject (G3) has its colours baked
        [Fact]
        public void FinalizeWritesTheTextureOfScansOfAPlugInThatDoesNotReproject()
        {
            string plugin = ScannerJobsTests.Plugin("G3");
            string[] g = TwoLoaded();
            foreach (string id in g)
            {
                var scan = ((PluggableScannerBase.ScanManager)JobsFixture.Call("Project", "getGroup", id)).FirstScan();
                // The private scannerID is rewritten so the scan counts as one of the G3 plug-in;
                // Save stores the change before the job runs.
                typeof(PluggableScannerBase.Scan).GetField("scannerID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(scan, plugin + "::A");
                scan.Save();
            }
            // Both old values are kept and restored together in finally; Setting converts "64x64"
            // to whatever type the size setting has.
            object colour = JobsFixture.Setting("Processing_Merging_ColourProcessing", 2), size = JobsFixture.Setting("Processing_Reproject_Texture_Size", "64x64");
            try
            {
                fx.Run("ok, combined = Combine({'" + g[0] + "', '" + g[1] + "'})");
                fx.Run("ok, final = Finalize({combined})");
                Assert.True(fx.Query("ok") == "true", fx.Last);
                var target = ((PluggableScannerBase.ScanManager)JobsFixture.Call("Project", "getGroup", fx.Query("final[0]"))).FirstScan();
                // The bitmap is disposed so its file is released before the fixture deletes Root.
                using (var texture = new System.Drawing.Bitmap(target.textureImageFullName))
                    Assert.Equal(new System.Drawing.Size(64, 64), texture.Size);
            }
            finally { JobsFixture.Setting("Processing_Merging_ColourProcessing", colour); JobsFixture.Setting("Processing_Reproject_Texture_Size", size); }
        }

        [Fact]
        public void FinalizeMergesPointCloudsIntoOneMesh()
        {
            // Zero faces make point clouds of 6 and 9 points; merging must still give 15 vertices.
            string[] g = fx.NewProject(fx.Mesh("p1.ply", 6, 0), fx.Mesh("p2.ply", 9, 0));
            object old = JobsFixture.Setting("Processing_Merging_Type", 1);
            try
            {
                fx.Run("ok, combined = Combine({'" + g[0] + "', '" + g[1] + "'})");
                fx.Run("ok, final = Finalize({combined})");
                Assert.True(fx.Query("ok") == "true", fx.Last);
                Assert.Equal("true", fx.Query("IsGroupLoaded(final[0])"));
                Assert.Equal("15", fx.Query("select(2, GetMeshDetails(final[0]))"));
            }
            finally { JobsFixture.Setting("Processing_Merging_Type", old); }
        }

        [Fact]
        public void DecimateSmoothErodeClipAndHoleFillRunOnTheGroups()
        {
            string[] g = TwoLoaded();
            Assert.True(fx.Query("Decimate({'" + g[0] + "'})") == "true", fx.Last);
            // An empty group list answers false.
            Assert.Equal("false", fx.Query("Decimate({})"));
            fx.Run("LoadAll() SelectAll()");
            Assert.True(fx.Query("SmoothSelected()") == "true", fx.Last);
            Assert.True(fx.Query("ErodeSelected()") == "true", fx.Last);
            // Clips g[0] to the box from -1 to 1 on each axis.
            Assert.True(fx.Query("ClipGroup('" + g[0] + "', -1, 1, -1, 1, -1, 1)") == "true", fx.Last);
            fx.Run("UnloadGroup('" + g[1] + "')");
            // An unloaded group cannot be clipped.
            Assert.Equal("false", fx.Query("ClipGroup('" + g[1] + "', -1, 1, -1, 1, -1, 1)"));
            Assert.True(fx.Query("AutoHoleFill('" + g[0] + "', 100)") == "true", fx.Last);
            Assert.True(fx.Query("IsGroupLoaded('" + g[0] + "')") == "true", fx.Last);
            // the cleanup remeshes and reloads the groups that were loaded, selected or not
            fx.Run("LoadAll() DeselectAll()");
            // Succeeds with nothing selected and reloads g[1], which was unloaded above.
            Assert.True(fx.Query("MeshClean()") == "true", fx.Last);
            Assert.True(fx.Query("IsGroupLoaded('" + g[1] + "')") == "true", fx.Last);
        }

        [Fact]
        public void DeviationIsMeasuredAndExported()
        {
            string[] g = TwoLoaded();
            string file = Path.Combine(fx.Root, "dev.txt");
            // Deviation returns a flag and the maximum and minimum; the results are kept as
            // globals.
            fx.Run("ok, max, min = Deviation('" + g[0] + "', '" + g[1] + "', " + fx.Lua(file) + ", true, false)");
            Assert.True(fx.Query("ok") == "true", fx.Last);
            // Mesh places vertex i at (i, i % 3, 0), so a.ply's six points are b.ply's first six;
            // a zero maximum agrees with that.
            Assert.Equal("0", fx.Query("max"));
            Assert.Equal(9, File.ReadAllLines(file).Length);
            // An unknown group ID answers false.
            Assert.Equal("false", fx.Query("Deviation('" + g[0] + "', 'none', '', false, false)"));
        }

        [Fact]
        public void MeshesAndMarkersAreImportedAndExported()
        {
            string[] g = TwoLoaded();
            // The group ID in the folder name keeps each run's export folder apart.
            string dir = Path.Combine(fx.Root, "export-" + g[0]);
            Directory.CreateDirectory(dir);
            // Exports every selected group; the header's vertex count of 6 identifies the first
            // file as a.ply's group.
            fx.Run("SelectAll() files = Export(" + fx.Lua(dir) + ", '.ply')");
            Assert.Equal("2", fx.Query("files.Count"));
            string first = fx.Query("files[0]");
            Assert.True(File.Exists(first), first);
            Assert.Contains("element vertex 6", File.ReadAllText(first));

            fx.Run("files = ExportGroups(" + fx.Lua(dir) + ", '.ply', {'" + g[1] + "'})");
            Assert.Equal("1", fx.Query("files.Count"));
            Assert.Contains("element vertex 9", File.ReadAllText(fx.Query("files[0]")));

            // a point cloud in, and out as points
            string points = Path.Combine(fx.Root, "points.ply");
            // The copy overwrites any earlier points.ply from a previous test in this fixture.
            File.Copy(fx.Mesh("p.ply", 5, 0), points, true);
            string p = fx.Query("Import(" + fx.Lua(points) + ", false)");
            // Joins the vertex and face counts: 5 points and no faces.
            Assert.Equal("5 0", fx.Query("select(2, GetMeshDetails('" + p + "')) .. ' ' .. select(3, GetMeshDetails('" + p + "'))"));
            fx.Run("files = ExportGroups(" + fx.Lua(dir) + ", '.asc', {'" + p + "'})");
            Assert.True(File.Exists(fx.Query("files[0]")), fx.Last);

            string markers = Path.Combine(fx.Root, "markers.txt");
            File.WriteAllText(markers, "1 2 3\n4 5 6\n");
            string m = fx.Query("Import(" + fx.Lua(markers) + ", true)");
            Assert.True(fx.Query("IsGroupLoaded('" + m + "')") == "true", fx.Last);
            fx.Run("ok, list = GetMarkers('" + m + "')");
            Assert.True(fx.Query("ok") == "true", fx.Last);
            Assert.Equal("2", fx.Query("list.Count"));
            // Zero-based: the x of the second marker line, "4 5 6".
            Assert.Equal("4", fx.Query("list[1][0]"));
            // Importing a missing file answers nil instead of a group ID.
            Assert.Equal("nil", fx.Query("Import(" + fx.Lua(Path.Combine(fx.Root, "none.ply")) + ", false)"));
        }
    }
}
