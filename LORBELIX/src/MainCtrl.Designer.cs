namespace LORBELIX
{
    partial class MainCtrl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainCtrl));
            this.mainSplitter = new DevExpress.XtraEditors.SplitContainerControl();
            this.hardwareCtrl = new LORBELIX.HardwareCtrl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.mainBar = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitter)).BeginInit();
            this.mainSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // mainSplitter
            // 
            resources.ApplyResources(this.mainSplitter, "mainSplitter");
            this.mainSplitter.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.None;
            this.mainSplitter.Name = "mainSplitter";
            this.mainSplitter.Panel2.Controls.Add(this.hardwareCtrl);
            this.mainSplitter.SplitterPosition = 1026;
            this.mainSplitter.Resize += new System.EventHandler(this.mainSplitter_Resize);
            // 
            // hardwareCtrl
            // 
            resources.ApplyResources(this.hardwareCtrl, "hardwareCtrl");
            this.hardwareCtrl.Name = "hardwareCtrl";
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowMoveBarOnToolbar = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.mainBar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.MainMenu = this.mainBar;
            this.barManager.MaxItemId = 2;
            // 
            // mainBar
            // 
            this.mainBar.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("mainBar.Appearance.Font")));
            this.mainBar.Appearance.Options.UseFont = true;
            this.mainBar.Appearance.Options.UseTextOptions = true;
            this.mainBar.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.mainBar.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.None;
            this.mainBar.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.mainBar.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.mainBar.BarName = "Main menu";
            this.mainBar.DockCol = 0;
            this.mainBar.DockRow = 0;
            this.mainBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Right;
            this.mainBar.OptionsBar.AllowQuickCustomization = false;
            this.mainBar.OptionsBar.DisableClose = true;
            this.mainBar.OptionsBar.DisableCustomization = true;
            this.mainBar.OptionsBar.DrawDragBorder = false;
            this.mainBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.mainBar, "mainBar");
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // MainCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mainSplitter);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MainCtrl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitter)).EndInit();
            this.mainSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public DevExpress.XtraEditors.SplitContainerControl mainSplitter;
        public DevExpress.XtraBars.BarManager barManager;
        public DevExpress.XtraBars.Bar mainBar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        internal HardwareCtrl hardwareCtrl;
    }
}
