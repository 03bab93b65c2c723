namespace LORBELIX
  {
    partial class HardwareCtrl
      {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
          {
            if( disposing && (components != null) )
              {
                components.Dispose();
              }
            base.Dispose(disposing);
          }

        #region Component Designer generated code

        private void InitializeComponent()
          {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HardwareCtrl));
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "HardwareCtrl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
          }

        #endregion
      }
  }
