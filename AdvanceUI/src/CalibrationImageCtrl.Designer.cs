namespace AdvanceUI
{
    partial class CalibrationImageCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationImageCtrl));
            this.buttonDelete = new DevExpress.XtraEditors.SimpleButton();
            this.buttonResetCalibration = new DevExpress.XtraEditors.SimpleButton();
            this.buttonImport = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupCalImage)).BeginInit();
            this.groupCalImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageListControl)).BeginInit();
            this.SuspendLayout();
            // 
            // groupCalImage
            // 
            resources.ApplyResources(this.groupCalImage, "groupCalImage");
            // 
            // imageListControl
            // 
            resources.ApplyResources(this.imageListControl, "imageListControl");
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            // 
            // buttonResetCalibration
            // 
            resources.ApplyResources(this.buttonResetCalibration, "buttonResetCalibration");
            this.buttonResetCalibration.Name = "buttonResetCalibration";
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            // 
            // CalibrationImageCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonResetCalibration);
            this.Controls.Add(this.buttonDelete);
            this.LookAndFeel.SkinName = "Money Twins";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "CalibrationImageCtrl";
            this.Controls.SetChildIndex(this.buttonDelete, 0);
            this.Controls.SetChildIndex(this.groupCalImage, 0);
            this.Controls.SetChildIndex(this.buttonResetCalibration, 0);
            this.Controls.SetChildIndex(this.buttonImport, 0);
            ((System.ComponentModel.ISupportInitialize)(this.groupCalImage)).EndInit();
            this.groupCalImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageListControl)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton buttonDelete;
        private DevExpress.XtraEditors.SimpleButton buttonResetCalibration;
        private DevExpress.XtraEditors.SimpleButton buttonImport;
    }
}
