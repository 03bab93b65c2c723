/*
 * A user control around an image combo box that lists scan groups from the engine, each with a
 * thumbnail and shown by its alias. BuildScanList clears the box, walks every group ID and drops
 * groups that fail the requested filters. For each kept group it adds a thumbnail to two image
 * lists and one item whose image index matches its position. GetSelectedScan turns the selected
 * alias back into a group ID, and the inner box's selection change is re-raised as this control's
 * SelectedIndexChanged event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LORBELIX
{
    public class ScanSelectionCombo : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Filters for BuildScanList; each value is a single bit, so they can be combined, and each
        /// set bit removes more groups, e.g. MeshesOnly | HideGroupedScans (3) keeps only
        /// single-scan groups whose first scan is a mesh.
        /// </summary>
        [Flags]
        public enum ScanSelectionFlags
        {
            MeshesOnly = (1 << 0),
            HideGroupedScans = (1 << 1),
            TextureOnly = (1 << 2),
            ScansOnly = (1 << 3)
        };

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public, so callers can read or change items and selection directly without going through
        /// BuildScanList.
        /// </summary>
        public DevExpress.XtraEditors.ImageComboBoxEdit scanComboBox;

        public delegate void SelectedIndexChangedEventHandler(object sender, EventArgs e);
        public event SelectedIndexChangedEventHandler SelectedIndexChanged;
        
        protected virtual void OnSelectedIndexChangedEvent(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        public ScanSelectionCombo()
        {
            InitializeComponent();
        }

        public int SelectedIndex
        {
            get { return scanComboBox.SelectedIndex; }
            set { scanComboBox.SelectedIndex = value; }
        }

        public int Count
        {
            get { return scanComboBox.Properties.Items.Count; }
        }

        public void Clear()
        {
            scanComboBox.Properties.Items.Clear();
            // With the index at -1 no item is selected, so GetSelectedScan returns null until a
            // new choice is made.
            scanComboBox.SelectedIndex = -1;
        }

        // Iterate redirectly into engine
        public void BuildScanList(ScanSelectionFlags flags)
        {
            Clear();

            ImageList smallList = new ImageList();
            ImageList largeList = new ImageList();

            // Dropdown thumbnails are sized from the box height, e.g. a 26-pixel box gives 20 by
            // 20, while the large list uses a fixed 64 by 64.
            smallList.TransparentColor = Color.Transparent;
            smallList.ImageSize = new Size(scanComboBox.Height - 6, scanComboBox.Height - 6); // 6 offset for end cap
            smallList.ColorDepth = ColorDepth.Depth32Bit;

            largeList.TransparentColor = Color.Transparent;
            largeList.ImageSize = new Size(64, 64);
            largeList.ColorDepth = ColorDepth.Depth32Bit;

            // Counts only groups actually added, so it is both the next item's position and the
            // index of its image in both lists.
            int i = 0;

            List<string> scans = Engine.GetAllGroups();

            bool MeshesOnly = ((flags & ScanSelectionFlags.MeshesOnly) != 0);
            bool HideGroupedScans = ((flags & ScanSelectionFlags.HideGroupedScans) != 0);
            bool TextureOnly = ((flags & ScanSelectionFlags.TextureOnly) != 0);
            bool ScansOnly = ((flags & ScanSelectionFlags.ScansOnly) != 0);
            
            try
            {
                foreach (string id in scans)
                {
                    ScanGroup group = Project.getGroup(id);

                    // Missing or empty groups are skipped first, before the later checks read
                    // listScans[0].
                    if (group == null || group.NumScans == 0)
                        continue;

                    // MeshesOnly and ScansOnly judge a group by its first scan only, while the
                    // texture filter below inspects every scan.
                    if (MeshesOnly == true && group.listScans[0].IsMesh() == false)
                        continue;

                    // Keeps only groups holding exactly one scan.
                    if (HideGroupedScans == true && group.NumScans != 1)
                        continue;

                    if (ScansOnly == true && group.listScans[0].source != PluggableScannerBase.Scan.SourceType.Scanner)
                        continue;

                    // A group passes only if all its scans are textures; a single non-texture scan
                    // excludes the whole group.
                    if (TextureOnly == true)
                    {
                        bool foundNoneTexture = false;
                        foreach (PluggableScannerBase.Scan s in group.listScans)
                            if (s.IsTexture() == false)
                            {
                                foundNoneTexture = true;
                                break;
                            }
                        if (foundNoneTexture)
                            continue;
                    }
                    
                    Bitmap bitmap = Common.Utility.loadImage(group.ThumbNailImage());

                    // The same bitmap goes into both lists so small and large views share one
                    // index.
                    smallList.Images.Add(bitmap);
                    largeList.Images.Add(bitmap);

                    DevExpress.XtraEditors.Controls.ImageComboBoxItem item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Engine.GetGroupAliasFromID(id), i);
                    scanComboBox.Properties.Items.Add(item);

                    i++;
                }

                // The lists are attached only after the loop; if any group throws, the error is
                // reported, the items added so far stay, and the earlier image lists remain
                // attached.
                scanComboBox.Properties.SmallImages = smallList;
                scanComboBox.Properties.LargeImages = largeList;
            }
            catch (Exception e)
            {
                Common.Report.Error(Common.Resources.Errors.Exception, e.Message);
            }
        }

        public string GetSelectedScan()
        {
            if (scanComboBox.SelectedItem == null)
            {
                return null;
            }
            // Items are created from aliases, so the selected item's text is mapped back to a
            // group ID.
            return Engine.GetGroupIDFromAlias(scanComboBox.SelectedItem.ToString());
        }

		private void scanComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Re-raises the inner box's change with this control as sender, so owners subscribe
			// here rather than to scanComboBox.
			OnSelectedIndexChangedEvent(e);
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanSelectionCombo));
            scanComboBox = new DevExpress.XtraEditors.ImageComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(scanComboBox.Properties)).BeginInit();
            SuspendLayout();
            // 
            // scanComboBox
            // 
            resources.ApplyResources(scanComboBox, "scanComboBox");
            scanComboBox.Name = "scanComboBox";
            scanComboBox.Properties.AutoHeight = ((bool)(resources.GetObject("scanComboBox.Properties.AutoHeight")));
            scanComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("scanComboBox.Properties.Buttons"))))});
            scanComboBox.Properties.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
            scanComboBox.SelectedIndexChanged += new EventHandler(scanComboBox_SelectedIndexChanged);
            // 
            // ScanSelectionCombo
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(scanComboBox);
            Name = "ScanSelectionCombo";
            ((System.ComponentModel.ISupportInitialize)(scanComboBox.Properties)).EndInit();
            ResumeLayout(false);
        }
    }
}
