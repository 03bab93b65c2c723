/*
 * Lets the user pick a project folder to open or delete, and also defines a single-instance form
 * base class and a rotary settings window built on it. ProjectOpen fills two lists of NavBarItem
 * entries whose Hint holds the full directory path. The recent list comes from the saved settings,
 * keeping only directories that exist and pass Project.isValidProject. The current list holds
 * every subdirectory of Paths.ProjectDataPath. ShowOpenDialog or ShowDeleteDialog sets the mode
 * before showing the form modally, and buttonOK_Click acts on the selected item in that mode.
 * StaticForm<T> keeps one static instance per T that is hidden, not destroyed, when the user
 * closes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using System.IO;
using Common;
using CommonUI;

namespace LORBELIX
{
	public class ProjectOpen : IconnedForm
	{
		/// <summary>
		/// Chooses what buttonOK_Click does with the selected project; only the two Show*Dialog
		/// methods set it.
		/// </summary>
		private enum Mode
		{
			Open,
			Delete
		}

		/// <summary>
		/// Holds Open, the first enum member, until a Show*Dialog method runs, so calling
		/// ShowDialog directly behaves as the open dialog.
		/// </summary>
		private Mode dialogMode;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.GroupControl groupControlProjects;
		private DevExpress.XtraEditors.ListBoxControl listBoxRecentProjects;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.ListBoxControl listBoxCurrentProjects;
		private DevExpress.XtraEditors.GroupControl groupControlProjectDetails;
		private DevExpress.XtraEditors.LabelControl labelControlNumScans;
		private DevExpress.XtraEditors.LabelControl labelControlDate;
		private DevExpress.XtraEditors.ButtonEdit projectPath;
		private DevExpress.XtraEditors.LabelControl labelControl1;

		public ProjectOpen()
		{
			InitializeComponent();
			// When the setting is null, the recent list stays empty and nothing is pruned.
			if (Properties.Settings.Default._RecentFiles != null)
			{
				// initialize our list with recent opened projects
				var count = Properties.Settings.Default._RecentFiles.Count;
				for (var i = 0; i < count; i++)
				{
					if (Properties.Settings.Default._RecentFiles[i].Length != 0)
						if (Directory.Exists(Properties.Settings.Default._RecentFiles[i]))
						{
							AddRecentFileLink(Properties.Settings.Default._RecentFiles[i]);
						}
				}

				// update recent projects to prune out missing projects
				Properties.Settings.Default._RecentFiles.Clear();
				// The setting is rebuilt from the list items, so only paths accepted by
				// AddRecentFileLink remain, in their original order; for example, three stored
				// paths where the second folder was deleted become two.
				foreach (DevExpress.XtraNavBar.NavBarItem item in listBoxRecentProjects.Items)
				{
					Properties.Settings.Default._RecentFiles.Add(item.Hint);
				}
			}

			// The path box is read-only, so the folder browser button is the only way to change
			// it.
			projectPath.Text = Paths.ProjectDataPath;
			RefreshCurrentProjects();
			// Both lists start with no selection, so OK does nothing until the user picks an item.
			listBoxRecentProjects.SelectedIndex = -1;
			listBoxCurrentProjects.SelectedIndex = -1;
		}

		/// <summary>
		/// Returns OK only after the user confirms and the delete succeeds; otherwise the dialog
		/// stays open or returns Cancel.
		/// </summary>
		public DialogResult ShowDeleteDialog()
		{
			dialogMode = Mode.Delete;
			Text = Common.Resources.Messages.UI_DeleteProject;
			return ShowDialog();
		}

		public DialogResult ShowOpenDialog()
		{
			dialogMode = Mode.Open;
			Text = Common.Resources.Messages.UI_OpenProject;
			return ShowDialog();
		}

		/// <summary>
		/// The selection is reset before the items are cleared. If the data folder is missing, the
		/// list stays empty.
		/// </summary>
		private void RefreshCurrentProjects()
		{
			listBoxCurrentProjects.SelectedIndex = -1;
			listBoxCurrentProjects.Items.Clear();
			if (!Directory.Exists(Paths.ProjectDataPath))
			{
				return;
			}
			// Only immediate subdirectories are listed. Two passes put valid projects first; for
			// example, folders A (valid), B (invalid) and C (valid) are listed as A, C, then B.
			var projects = System.IO.Directory.GetDirectories(Paths.ProjectDataPath);
			
			// first show all the valid projects
			foreach (var project in projects)
			{
				if (Project.isValidProject(project))
				{
					var name = System.IO.Path.GetFileName(project);
                    var item = new DevExpress.XtraNavBar.NavBarItem(name);
                    item.Hint = project;
                    listBoxCurrentProjects.Items.Add(item);
				}
			}

			// then show all the invalid projects
			foreach (var project in projects)
			{
				if (!Project.isValidProject(project))
				{
					var name = System.IO.Path.GetFileName(project);
                    // Only the display text is changed to the upconvert message; Hint keeps the
                    // real path, so OK can still pass it to the converter.
                    var item = new DevExpress.XtraNavBar.NavBarItem(string.Format(Common.Resources.Messages.ProjectNeedsUpconvert, name));
                    item.Hint = project;
                    listBoxCurrentProjects.Items.Add(item);
				}
			}
		}

		/// <summary>
		/// Returns false for a missing folder or a folder that fails isValidProject, adding
		/// nothing.
		/// </summary>
		private bool AddRecentFileLink(string recentFile)
		{
			if (!System.IO.Directory.Exists(recentFile) || !Project.isValidProject(recentFile))
			{
				return false;
			}

			var projectName = System.IO.Path.GetFileName(recentFile);
            var item = new DevExpress.XtraNavBar.NavBarItem(projectName);
            item.Hint = recentFile;
            listBoxRecentProjects.Items.Add(item);
			return true;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
            // The selection handlers clear the other list, so at most one of these casts normally
            // yields an item.
            var item = listBoxRecentProjects.SelectedItem as DevExpress.XtraNavBar.NavBarItem ??
                       listBoxCurrentProjects.SelectedItem as DevExpress.XtraNavBar.NavBarItem;
			// Enter (AcceptButton) or a double-click with nothing selected leaves the dialog open.
			if (item == null) return;

			if (dialogMode == Mode.Open)
			{
				// Items from the current list that need upconversion go to the converter instead
				// of the loader.
				if (Project.IsUpconvertRequired(item.Hint))
				{
					// execute project upconversion tool inside exe
					if (!ProjectConverter.Popup(UI.AppForm, item.Hint))
					{
						// A failed conversion or load returns without setting DialogResult, so the
						// dialog stays open.
						return;
					}
				}
				else
				{
					// just try to open the project normally
					if (!Engine.LoadProjectPath(item.Hint))
					{
						return;
					}
				}
			}

			if (dialogMode == Mode.Delete)
			{
				if (LORBELIXMsg.ShowYesNo(Properties.Resources.Project_PromptDelete) != DialogResult.Yes)
				{
					return;
				}

				// A failed delete is reported and the dialog stays open; after a successful delete
				// the form closes without refreshing the lists.
				if (!Engine.DeleteProjectPath(item.Hint))
				{
					Report.Error(Common.Resources.Errors.UI_ProjectDeleteFail);
					return;
				}
			}

			// DialogResult is set before Close so that ShowDialog returns OK; FormClosing cancels
			// only on Abort.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Changes the shared Paths.ProjectDataPath itself and rebuilds only the current list,
		/// leaving the recent list unchanged. Cancelling the browser changes nothing.
		/// </summary>
		private void projectPath_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			var folder = new System.Windows.Forms.FolderBrowserDialog();
			folder.SelectedPath = Paths.ProjectDataPath;
			if (folder.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			Paths.ProjectDataPath = folder.SelectedPath;
			projectPath.Text = Paths.ProjectDataPath;
			RefreshCurrentProjects();
		}

		#region Selected Item Updates

		/// <summary>
		/// Setting SelectedIndex to -1 from the other handler raises this event too; the early
		/// return keeps the two lists from clearing each other back and forth.
		/// </summary>
		private void listBoxRecentProjects_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxRecentProjects.SelectedIndex == -1) return;

			listBoxRecentProjects.Focus();
			listBoxCurrentProjects.SelectedIndex = -1;

            var item = listBoxRecentProjects.SelectedItem as DevExpress.XtraNavBar.NavBarItem;
			if (item != null)
				updateProjectInfo(item.Hint);
		}

		private void listBoxCurrentProjects_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxCurrentProjects.SelectedIndex == -1) return;

			listBoxCurrentProjects.Focus();
			listBoxRecentProjects.SelectedIndex = -1;

            var item = listBoxCurrentProjects.SelectedItem as DevExpress.XtraNavBar.NavBarItem;
			if (item != null)
				updateProjectInfo(item.Hint);
		}

		#endregion

		#region Project Details

		/// <summary>
		/// Counts subdirectories, other than the temp group, that contain at least one group*.xml
		/// file; for example, temp, g1 (with group1.xml) and g2 (empty) give 1. A missing folder
		/// leaves the labels unchanged.
		/// </summary>
		private void updateProjectInfo(string dir)
		{
			if (!Directory.Exists(dir))
			{
				return;
			}

			//Iterate through the scan groups to get the number of scans
			var subdirs = System.IO.Directory.GetDirectories(dir);
			int numScans = 0;
			foreach (var subDir in subdirs)
			{
				if (!Path.GetFileName(subDir).Equals(Project.tempGroupName) && (Directory.GetFiles(subDir, "group*.xml").Length > 0))
				{
					numScans++;
				}
			}

			//Adjust the labels accordingly
			this.labelControlNumScans.Text = string.Format(Common.Resources.Messages.UI_NumberOfScans, numScans);
			var projInfo = new DirectoryInfo(dir);
			// Uses the project folder's own local last-write time, formatted with the current
			// culture.
			var projTime = projInfo.LastWriteTime;
			this.labelControlDate.Text = string.Format(Common.Resources.Messages.UI_Date, projTime.ToString());
		}

		#endregion

		private void ProjectOpen_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Only an Abort result blocks closing; Cancel and OK close normally.
			e.Cancel = DialogResult == DialogResult.Abort;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Double-clicking either list is wired to buttonOK_Click, and the Cancel button returns
		/// DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectOpen));
			this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
			this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.groupControlProjects = new DevExpress.XtraEditors.GroupControl();
			this.listBoxRecentProjects = new DevExpress.XtraEditors.ListBoxControl();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this.listBoxCurrentProjects = new DevExpress.XtraEditors.ListBoxControl();
			this.groupControlProjectDetails = new DevExpress.XtraEditors.GroupControl();
			this.labelControlDate = new DevExpress.XtraEditors.LabelControl();
			this.labelControlNumScans = new DevExpress.XtraEditors.LabelControl();
			this.projectPath = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.groupControlProjects)).BeginInit();
			this.groupControlProjects.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listBoxRecentProjects)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listBoxCurrentProjects)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlProjectDetails)).BeginInit();
			this.groupControlProjectDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.projectPath.Properties)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			resources.ApplyResources(this.groupControlProjects, "groupControlProjects");
			this.groupControlProjects.Controls.Add(this.listBoxRecentProjects);
			this.groupControlProjects.Name = "groupControlProjects";
			resources.ApplyResources(this.listBoxRecentProjects, "listBoxRecentProjects");
			this.listBoxRecentProjects.Name = "listBoxRecentProjects";
			this.listBoxRecentProjects.SelectedIndexChanged += new System.EventHandler(this.listBoxRecentProjects_SelectedIndexChanged);
			this.listBoxRecentProjects.DoubleClick += new System.EventHandler(this.buttonOK_Click);
			resources.ApplyResources(this.groupControl1, "groupControl1");
			this.groupControl1.Controls.Add(this.listBoxCurrentProjects);
			this.groupControl1.Name = "groupControl1";
			resources.ApplyResources(this.listBoxCurrentProjects, "listBoxCurrentProjects");
			this.listBoxCurrentProjects.Name = "listBoxCurrentProjects";
			this.listBoxCurrentProjects.SelectedIndexChanged += new System.EventHandler(this.listBoxCurrentProjects_SelectedIndexChanged);
			this.listBoxCurrentProjects.DoubleClick += new System.EventHandler(this.buttonOK_Click);
			resources.ApplyResources(this.groupControlProjectDetails, "groupControlProjectDetails");
			this.groupControlProjectDetails.Controls.Add(this.labelControlDate);
			this.groupControlProjectDetails.Controls.Add(this.labelControlNumScans);
			this.groupControlProjectDetails.Name = "groupControlProjectDetails";
			resources.ApplyResources(this.labelControlDate, "labelControlDate");
			this.labelControlDate.Name = "labelControlDate";
			resources.ApplyResources(this.labelControlNumScans, "labelControlNumScans");
			this.labelControlNumScans.Name = "labelControlNumScans";
			resources.ApplyResources(this.projectPath, "projectPath");
			this.projectPath.Name = "projectPath";
			this.projectPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.projectPath.Properties.ReadOnly = true;
			this.projectPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.projectPath_ButtonClick);
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl1.Name = "labelControl1";
			this.AcceptButton = this.buttonOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.buttonCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.projectPath);
			this.Controls.Add(this.groupControlProjectDetails);
			this.Controls.Add(this.groupControl1);
			this.Controls.Add(this.groupControlProjects);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Name = "ProjectOpen";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProjectOpen_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.groupControlProjects)).EndInit();
			this.groupControlProjects.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listBoxRecentProjects)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listBoxCurrentProjects)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlProjectDetails)).EndInit();
			this.groupControlProjectDetails.ResumeLayout(false);
			this.groupControlProjectDetails.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.projectPath.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
	
	/// <summary>
	/// Shows a single shared instance of T non-modally and focuses it. A user close is turned into
	/// a hide, so the instance and its position survive.
	/// </summary>
	public class StaticForm<T> : IconnedForm where T : IconnedForm, new()
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Created by the static initializer of StaticForm&lt;T&gt;, so there is one instance for
		/// each closed generic type.
		/// </summary>
		private static T self = new T();

		public StaticForm()
		{
			InitializeComponent();
		}

		public static void Show()
		{
			Show( null );
		}

		public static void Show(System.Windows.Forms.IWin32Window owner)
		{
			if ( !self.Visible )
			{
				self.Show( owner );
			}
			self.Focus();
		}

		public static void Hide()
		{
			self.Hide();
		}

		/// <summary>
		/// Only UserClosing is cancelled, so closes for other reasons, such as application exit,
		/// still go through. Hide() here resolves to the static method above and hides the shared
		/// instance.
		/// </summary>
		private void StaticForm_FormClosing( object sender, FormClosingEventArgs e )
		{
			if ( e.CloseReason == CloseReason.UserClosing )
			{
				e.Cancel = true;
				Hide();
			}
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
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 262);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "StaticForm";
			this.Text = "StaticForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StaticForm_FormClosing);
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// Static so only one instance can exist, and the position and close
	/// and open state persists.
	/// </summary>
	public class RotarySettingsStatic : StaticForm<RotarySettings>
	{
	}

	/// <summary>
	/// The instance type held by RotarySettingsStatic; it hosts one RotaryCtrl in a fixed-size
	/// window with no minimize box.
	/// </summary>
	public class RotarySettings : RotarySettingsStatic
	{
		private System.ComponentModel.IContainer components;
		private RotaryCtrl rotaryCtrl1;

		public RotarySettings()
		{
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RotarySettings));
			this.rotaryCtrl1 = new RotaryCtrl();
			this.SuspendLayout();
			resources.ApplyResources(this.rotaryCtrl1, "rotaryCtrl1");
			this.rotaryCtrl1.Name = "rotaryCtrl1";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.rotaryCtrl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MinimizeBox = false;
			this.Name = "RotarySettings";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout(false);
		}
	}
	
}
