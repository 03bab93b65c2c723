using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using LORBELIX.Tests.Jobs;
using Xunit;

namespace LORBELIX.Tests.LORBELIXScreens
{
    // The post-process page with a project open: the project tab in the client area of a 1600x1000 main window, its mode
    // set as the mode buttons set it (UI.SetProjectControl), on the project and groups that the Jobs fixture makes.
    [Collection("Jobs")]
    public class ProjectModesTests
    {
        static readonly Assembly Program = JobsFixture.Main;
        readonly JobsFixture fx;
        public ProjectModesTests(JobsFixture fx) { this.fx = fx; }

        static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o); }
        static Control Find(Control c, string name) { return c.Controls.Find(name, true).Single(); }

        void WithProjectTab(int meshes, Action<Control, string[]> test)
        {
            using (TestHost.UiThread())
            {
                string[] groups = fx.NewProject(Enumerable.Range(0, meshes).Select(i => fx.Mesh("m" + i + ".ply", 6, 4)).ToArray());
                fx.Run("LoadAll()");
                var form = new Form { ClientSize = new Size(1590, 806) };
                var tab = (Control)Activator.CreateInstance(Program.GetType("LORBELIX.ProjectTab", true), true);
                tab.Dock = DockStyle.Fill;
                form.Controls.Add(tab);
                form.Show();
                EngineHandler.CallProjectUpdate();
                Application.DoEvents();
                try { test(tab, groups); }
                finally
                {
                    form.Close();
                    Application.DoEvents();
                }
            }
        }

        static Control Mode(Control tab, string type, bool scanList)
        {
            object flags = Enum.ToObject(Program.GetType("LORBELIX.UI+ProjectControlLayoutFlags", true), scanList ? 1 : 0);
            var set = Program.GetType("LORBELIX.UI", true).GetMethod("SetProjectControl", BindingFlags.Static | BindingFlags.NonPublic);
            try { Assert.True((bool)set.Invoke(null, new[] { Program.GetType("LORBELIX." + type, true), flags }), type); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            Application.DoEvents();
            return ((Control)Field(tab, "uiPanel")).Controls.Cast<Control>().Single();
        }

        // Each mode's panel opens beside the 3D view (and the scan list where the mode shows it), all its controls inside it.
        [Fact]
        public void ModePanelsOpenBesideTheViewAndTheScanList()
        {
            WithProjectTab(1, (tab, groups) =>
            {
                var view = (Control)Field(tab, "d3dControl");
                var list = (Control)Field(tab, "projectCtrl");
                var panel = (Control)Field(tab, "uiPanel");
                foreach (var (type, scanList) in new[] { ("PostProcessCtrl", true), ("HoleFillCtrl", true), ("TransformCtrl", true), ("ScanAnalysisCtrl", false) })
                {
                    Control mode = Mode(tab, type, scanList);
                    Assert.True(panel.Visible && view.Visible && list.Visible == scanList, type);
                    Assert.True(view.Width >= 500 && view.Height >= 500, type + ": 3D view " + view.Bounds);
                    var shown = new[] { view, list, panel }.Where(c => c.Visible).ToList();
                    Assert.False(shown.Any(a => shown.Any(b => a != b && a.Bounds.IntersectsWith(b.Bounds))), type + ": " + string.Join(" ", shown.Select(c => c.Bounds)));
                    var outside = mode.Controls.Cast<Control>().Where(c => !mode.ClientRectangle.Contains(c.Bounds)).Select(c => c.Name + " " + c.Bounds).ToList();
                    Assert.True(outside.Count == 0, type + " in " + mode.ClientSize + ", outside: " + string.Join(", ", outside));
                }
            });
        }

        // The transform panel's "+" and "-" move the selected group along their row's axis by the amount typed, and turn it
        // about that axis.
        [Fact]
        public void TransformButtonsMoveAndTurnTheSelectedGroup()
        {
            WithProjectTab(1, (tab, groups) =>
            {
                fx.Run("DeselectAll() SelectGroup('" + groups[0] + "')");
                Control mode = Mode(tab, "TransformCtrl", true);
                Func<string, double> centre = axis => double.Parse(Find(mode, "textBoxBBcenter" + axis).Text);
                Find(mode, "textBoxTX").Text = "2";
                ((Button)Find(mode, "button24")).PerformClick(); // TX +
                Assert.Equal(2, centre("X"), 2);
                Find(mode, "textBoxRZ").Text = "90";
                ((Button)Find(mode, "button18")).PerformClick(); // RZ +
                Assert.Equal(0, centre("X"), 2);
                Assert.Equal(2, centre("Y"), 2);
                ((Button)Find(mode, "button17")).PerformClick(); // RZ -
                Assert.Equal(2, centre("X"), 2);
                ((Button)Find(mode, "button23")).PerformClick(); // TX -
                Assert.Equal(0, centre("X"), 2);
                Assert.Equal(0, centre("Y"), 2);
                // a box holding just "." moves by 0; the centre boxes show two decimals but leave the group where it went
                Find(mode, "textBoxTX").Text = ".";
                ((Button)Find(mode, "button24")).PerformClick();
                Assert.Equal(0, centre("X"), 2);
                Find(mode, "textBoxTX").Text = "0.125";
                ((Button)Find(mode, "button24")).PerformClick();
                Assert.Equal(0.125, double.Parse(fx.Query("GetTransformation('" + groups[0] + "')[3]")), 6);
            });
        }

        // Hole fill lists the loaded mesh to fill, and leaves out a loaded group of markers only.
        [Fact]
        public void HoleFillListsTheLoadedMeshNotMarkers()
        {
            WithProjectTab(1, (tab, groups) =>
            {
                string markers = System.IO.Path.Combine(fx.Root, "holefill-markers.txt");
                System.IO.File.WriteAllText(markers, "1 2 3\n4 5 6\n");
                string m = fx.Query("Import(" + fx.Lua(markers) + ", true)");
                Mode(tab, "HoleFillCtrl", true);
                Assert.True(fx.Run("LoadGroup('" + m + "')"));
                EngineHandler.CallProjectUpdate();
                Application.DoEvents();
                var list = (DevExpress.XtraTreeList.TreeList)Field(Field(tab, "projectCtrl"), "treeList");
                Assert.Equal(new[] { groups[0] }, list.Nodes.Select(n => (string)Field(n.Tag, "groupID")));
            });
        }

        // Scan analysis opens with the loaded meshes listed to compare, as targets and as references.
        [Fact]
        public void ScanAnalysisListsTheLoadedMeshesToCompare()
        {
            WithProjectTab(2, (tab, groups) =>
            {
                Control mode = Mode(tab, "ScanAnalysisCtrl", false);
                foreach (string combo in new[] { "targetCombo", "referenceCombo" })
                    Assert.Equal(2, (int)Find(mode, combo).GetType().GetProperty("Count").GetValue(Find(mode, combo)));
            });
        }
    }
}
