/*
 * Shows the scans of one scan group and their images in a non-modal window. ShowGroup lists the
 * scan names and selects the first one. That selection raises ScanList_SelectedIndexChanged, which
 * looks up the group again by the stored ID and the scan by name. SelectScan then rebuilds the
 * image control with a texture entry, a marker entry, and one entry per distinct input image name.
 * Each entry gathers the matching files from all of the scan's image lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Common;
using CommonUI;
using Common.Resources;
using DevExpress.XtraEditors.Controls;
using PluggableScannerBase;

namespace LORBELIX
{
	public class ScanDetail : IconnedForm
	{
		string _GroupID;	// The ID of the group this Detail dialog will show
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button Ok;
		private DevExpress.XtraEditors.SplitContainerControl ScanGroupSplitter;
		private CommonUI.MultiImageCtrl multiImageCtrl;
		private DevExpress.XtraEditors.GroupControl ScanListGroup;
		private DevExpress.XtraEditors.ListBoxControl ScanList;

		public ScanDetail()
		{
			InitializeComponent();
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		public void ShowGroup( string gid )
		{
			// The title is set before validation, so it changes even when the group turns out to
			// be empty and the window is not shown.
			this.Text = string.Format(Messages.UI_ScanDetails, Engine.GetGroupAliasFromID( gid ));

			ScanList.Items.Clear();
			ScanGroup group = Project.getGroup( gid );
			if ( group == null || group.NumScans == 0 )
			{
				Report.Error(Errors.NoScansSelected );
				return;
			}

			// Set only after the group passes the check, so a failed call keeps the previous ID.
			_GroupID = gid;

			ScanList.Items.Clear();
			foreach ( Scan scan in group.listScans )
			{
				ScanList.Items.Add(scan.Name);
			}

			// With a single scan, only the image panel is shown.
			ScanGroupSplitter.PanelVisibility = (group.NumScans > 1) ? DevExpress.XtraEditors.SplitPanelVisibility.Both : DevExpress.XtraEditors.SplitPanelVisibility.Panel2;

			// will cause scan display to become updated
			ScanList.SelectedIndex = 0;
			this.Show();
		}

		/// <summary>
		/// Rebuilds the image control for one scan. A null scan leaves the control empty.
		/// </summary>
		private void SelectScan( Scan scan )
		{
			// save existing image selection before updating the control
			var selectedImage = multiImageCtrl.SelectedImage;

			// Hide the control to siginificantly improve performance (rendering delayed till we are done)
			multiImageCtrl.Visible = false;
			// The finally block makes the control visible again even on the early returns for a
			// null scan or a null image list.
			try
			{
				multiImageCtrl.Clear();
				if ( scan == null ) return;

				// add textures
				var textureImage = scan.GetAnyTextureFullName;
				if (File.Exists(textureImage))
				{
					var textureName = Path.GetFileNameWithoutExtension(textureImage);
					var textureList = new List<string>();
					textureList.Add(textureImage);
					multiImageCtrl.AddMultiImageItem(Messages.UI_Texture, textureList);
				}

				// add markers
				var markerList = scan.MarkerImageNamesFullPath;
				// Only the first marker file is checked for existence before the whole list is
				// added.
				if (markerList != null && markerList.Count > 0 && File.Exists(markerList[0]))
				{
					multiImageCtrl.AddMultiImageItem(Messages.UI_Markers, markerList);
				}

				// loop through scan images to get a list of common names
				var imageTypes = new List<string>();

				// get images for this scan object
				var imageList = scan.ScanImageNamesFullPath;
				if (imageList == null) return;

				foreach (var images in imageList)
				{
					if (images != null)	// top level array should equal -1 to +1 based on theta
					{
						addToNameList(imageTypes, images.ToArray());
					}
				}

				// loop through our names
				var imageTypesList = imageTypes.ToArray();
				// For example, lists [[a/img0, a/img1], [b/img0]] give the types img0 and img1;
				// the img0 entry shows a/img0 and b/img0.
				foreach (var imageType in imageTypesList)
				{
					// retrieve images of each type
					var imageNamesByType = getImagePathsByName(imageList, imageType);
					if (imageNamesByType == null || imageNamesByType.Count == 0) continue;
					multiImageCtrl.AddMultiImageItem(string.Format(Messages.UI_Input, imageType), imageNamesByType);
				}

				if (!string.IsNullOrEmpty(selectedImage))
				{
					multiImageCtrl.SelectedImage = selectedImage;
				}
			}
			finally
			{
				// all done - show the control
				multiImageCtrl.Visible = true;
			}
		}

		/// <summary>
		/// Contains is case-sensitive, so names differing only in case become separate types. Each
		/// of those types still matches both files in getImagePathsByName, which ignores case.
		/// </summary>
		private void addToNameList(List<string> imageList, string[] images)
		{
			foreach (var img in images)
			{
				// extract name without directory and extension
				string imageName = Path.GetFileNameWithoutExtension(img);

				// add to master list if not already there
				if (!imageList.Contains(imageName))
				{
					imageList.Add(imageName);
				}
			}
		}

		// for a specific name, search all array entries and
		// find every file/path that matches the name
		private List<string> getImagePathsByName( List<List<string>> scanImages, string name )
		{
			var imageList = new List<string>();

			foreach (var images in scanImages)
			{
				if (images == null) continue;
				// scroll thru images in array entry
				foreach (var img in images)
				{
					// extract name without directory and extension
					string imageName = Path.GetFileNameWithoutExtension(img);
					
					if ( imageName.Equals(name, StringComparison.OrdinalIgnoreCase ) )
					{
						imageList.Add(img);
					}
				}
			}

			return imageList;
		}

		/// <summary>
		/// The group is fetched again by _GroupID on each selection, and the scan is found by its
		/// listed name. If either lookup fails, SelectScan receives null or is skipped.
		/// </summary>
		private void ScanList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( ScanList.SelectedItem == null )
			{
				return;
			}

			// Refresh the info
			ScanGroup group = Project.getGroup( _GroupID );
			if ( group == null )
			{
				return;
			}

			// get the images of the selected scan
			Scan scan = group.Get( ScanList.SelectedItem as string) ;
			SelectScan(scan);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanDetail));
			this.Ok = new System.Windows.Forms.Button();
			this.ScanGroupSplitter = new DevExpress.XtraEditors.SplitContainerControl();
			this.ScanListGroup = new DevExpress.XtraEditors.GroupControl();
			this.ScanList = new DevExpress.XtraEditors.ListBoxControl();
			this.multiImageCtrl = new CommonUI.MultiImageCtrl();
			((System.ComponentModel.ISupportInitialize)(this.ScanGroupSplitter)).BeginInit();
			this.ScanGroupSplitter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ScanListGroup)).BeginInit();
			this.ScanListGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ScanList)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.Ok, "Ok");
			this.Ok.Name = "Ok";
			this.Ok.UseVisualStyleBackColor = true;
			this.Ok.Click += new System.EventHandler(this.Ok_Click);
			resources.ApplyResources(this.ScanGroupSplitter, "ScanGroupSplitter");
			this.ScanGroupSplitter.Name = "ScanGroupSplitter";
			this.ScanGroupSplitter.Panel1.Controls.Add(this.ScanListGroup);
			this.ScanGroupSplitter.Panel1.MinSize = 50;
			this.ScanGroupSplitter.Panel2.Controls.Add(this.multiImageCtrl);
			this.ScanGroupSplitter.Panel2.MinSize = 300;
			this.ScanGroupSplitter.SplitterPosition = 78;
			resources.ApplyResources(this.ScanListGroup, "ScanListGroup");
			this.ScanListGroup.Controls.Add(this.ScanList);
			this.ScanListGroup.Name = "ScanListGroup";
			resources.ApplyResources(this.ScanList, "ScanList");
			this.ScanList.Name = "ScanList";
			this.ScanList.SelectedIndexChanged += new System.EventHandler(this.ScanList_SelectedIndexChanged);
			resources.ApplyResources(this.multiImageCtrl, "multiImageCtrl");
			this.multiImageCtrl.LookAndFeel.SkinName = "Money Twins";
			this.multiImageCtrl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.multiImageCtrl.Name = "multiImageCtrl";
			this.multiImageCtrl.SelectedImage = null;
			this.multiImageCtrl.SelectedIndex = -1;
			this.AcceptButton = this.Ok;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ScanGroupSplitter);
			this.Controls.Add(this.Ok);
			this.MinimizeBox = false;
			this.Name = "ScanDetail";
			((System.ComponentModel.ISupportInitialize)(this.ScanGroupSplitter)).EndInit();
			this.ScanGroupSplitter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ScanListGroup)).EndInit();
			this.ScanListGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ScanList)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
