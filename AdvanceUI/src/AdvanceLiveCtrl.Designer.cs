namespace AdvanceUI
{

	partial class AdvanceLiveCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvanceLiveCtrl));
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			this.splitContainerControl2 = new DevExpress.XtraEditors.SplitContainerControl();
			this.panelControlProjector = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			this.splitContainerControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).BeginInit();
			this.splitContainerControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControlProjector)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainerControl1
			// 
			resources.ApplyResources(this.splitContainerControl1, "splitContainerControl1");
			this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
			this.splitContainerControl1.Horizontal = false;
			this.splitContainerControl1.Name = "splitContainerControl1";
			// 
			// splitContainerControl1.Panel2
			// 
			this.splitContainerControl1.Panel2.Controls.Add(this.splitContainerControl2);
			this.splitContainerControl1.SplitterPosition = 181;
			// 
			// splitContainerControl2
			// 
			resources.ApplyResources(this.splitContainerControl2, "splitContainerControl2");
			this.splitContainerControl2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
			this.splitContainerControl2.Horizontal = false;
			this.splitContainerControl2.Name = "splitContainerControl2";
			this.splitContainerControl2.SplitterPosition = 181;
			//
			// panelControlProjector
			// 
			resources.ApplyResources(this.panelControlProjector, "panelControlProjector");
			this.panelControlProjector.Name = "panelControlProjector";
			// 
			// AdvanceLiveCtrl
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.splitContainerControl1);
			this.Controls.Add(this.panelControlProjector);
			this.Name = "AdvanceLiveCtrl";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.panelControlProjector, 0);
			this.Controls.SetChildIndex(this.splitContainerControl1, 0);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl2)).EndInit();
			this.splitContainerControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControlProjector)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
		private DevExpress.XtraEditors.PanelControl panelControlProjector;

		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControl2;
	}
}
