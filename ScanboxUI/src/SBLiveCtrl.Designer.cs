namespace ScanboxUI
{
    partial class SBLiveCtrl
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SBLiveCtrl));
            this.splitView = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitView2 = new DevExpress.XtraEditors.SplitContainerControl();
            this.panelScannerSettings = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitView2)).BeginInit();
            this.splitView.SuspendLayout();
            this.splitView2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelScannerSettings)).BeginInit();
            this.SuspendLayout();
            // 
            // splitView
            // 
            this.splitView.AlwaysScrollActiveControlIntoView = false;
            resources.ApplyResources(this.splitView, "splitView");
            this.splitView.Horizontal = false;
            this.splitView.Name = "splitView";
            this.splitView.SplitterPosition = 181;
            this.splitView.Panel2.Controls.Add(this.splitView2);
            // 
            // splitView2
            // 
            this.splitView2.AlwaysScrollActiveControlIntoView = false;
            resources.ApplyResources(this.splitView2, "splitView");
            this.splitView2.Horizontal = false;
            this.splitView2.Name = "splitView";
            this.splitView2.SplitterPosition = 181;
            // 
            // panelScannerSettings
            // 
            resources.ApplyResources(this.panelScannerSettings, "panelScannerSettings");
            this.panelScannerSettings.Name = "panelScannerSettings";
            // 
            // SBLiveCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.splitView);
            this.Controls.Add(this.panelScannerSettings);
            this.Name = "SBLiveCtrl";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.SBLiveCtrl_Resize);
            this.Controls.SetChildIndex(this.panelScannerSettings, 0);
            this.Controls.SetChildIndex(this.splitView, 0);
            ((System.ComponentModel.ISupportInitialize)(this.splitView)).EndInit();
            this.splitView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitView2)).EndInit();
            this.splitView2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelScannerSettings)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.PanelControl panelScannerSettings;
        private DevExpress.XtraEditors.SplitContainerControl splitView;
        private DevExpress.XtraEditors.SplitContainerControl splitView2;
    }
}
