namespace CommonUI
{
    partial class MultiImageCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiImageCtrl));
            this.groupCalImage = new DevExpress.XtraEditors.GroupControl();
            this.imageListControl = new DevExpress.XtraEditors.ImageListBoxControl();
            this.groupImage3 = new DevExpress.XtraEditors.GroupControl();
            this.imageCtrl3 = new CommonUI.ImageCtrl();
            this.groupImage2 = new DevExpress.XtraEditors.GroupControl();
            this.imageCtrl2 = new CommonUI.ImageCtrl();
            this.groupImage1 = new DevExpress.XtraEditors.GroupControl();
            this.imageCtrl1 = new CommonUI.ImageCtrl();
            this.panelImages = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupCalImage)).BeginInit();
            this.groupCalImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageListControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupImage3)).BeginInit();
            this.groupImage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupImage2)).BeginInit();
            this.groupImage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupImage1)).BeginInit();
            this.groupImage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelImages)).BeginInit();
            this.panelImages.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupCalImage
            // 
            resources.ApplyResources(this.groupCalImage, "groupCalImage");
            this.groupCalImage.Controls.Add(this.imageListControl);
            this.groupCalImage.Name = "groupCalImage";
            // 
            // imageListControl
            // 
            this.imageListControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.imageListControl, "imageListControl");
            this.imageListControl.Name = "imageListControl";
            this.imageListControl.SelectedIndexChanged += new System.EventHandler(this.listCalImage_SelectedIndexChanged);
            // 
            // groupImage3
            // 
            this.groupImage3.Controls.Add(this.imageCtrl3);
            resources.ApplyResources(this.groupImage3, "groupImage3");
            this.groupImage3.Name = "groupImage3";
            // 
            // imageCtrl3
            // 
            resources.ApplyResources(this.imageCtrl3, "imageCtrl3");
            this.imageCtrl3.Name = "imageCtrl3";
            this.imageCtrl3.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.imageCtrl_PreviewKeyDown);
            // 
            // groupImage2
            // 
            this.groupImage2.Controls.Add(this.imageCtrl2);
            resources.ApplyResources(this.groupImage2, "groupImage2");
            this.groupImage2.Name = "groupImage2";
            // 
            // imageCtrl2
            // 
            resources.ApplyResources(this.imageCtrl2, "imageCtrl2");
            this.imageCtrl2.Name = "imageCtrl2";
            this.imageCtrl2.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.imageCtrl_PreviewKeyDown);
            // 
            // groupImage1
            // 
            this.groupImage1.Controls.Add(this.imageCtrl1);
            resources.ApplyResources(this.groupImage1, "groupImage1");
            this.groupImage1.Name = "groupImage1";
            // 
            // imageCtrl1
            // 
            resources.ApplyResources(this.imageCtrl1, "imageCtrl1");
            this.imageCtrl1.Name = "imageCtrl1";
            this.imageCtrl1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.imageCtrl_PreviewKeyDown);
            // 
            // panelImages
            // 
            resources.ApplyResources(this.panelImages, "panelImages");
            this.panelImages.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelImages.Controls.Add(this.groupImage3);
            this.panelImages.Controls.Add(this.groupImage2);
            this.panelImages.Controls.Add(this.groupImage1);
            this.panelImages.Name = "panelImages";
            // 
            // MultiImageCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelImages);
            this.Controls.Add(this.groupCalImage);
            this.DoubleBuffered = true;
            this.LookAndFeel.SkinName = "Money Twins";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "MultiImageCtrl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.MultiImageCtrl_Load);
            this.SizeChanged += new System.EventHandler(this.MultiImageCtrl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.groupCalImage)).EndInit();
            this.groupCalImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageListControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupImage3)).EndInit();
            this.groupImage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupImage2)).EndInit();
            this.groupImage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupImage1)).EndInit();
            this.groupImage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelImages)).EndInit();
            this.panelImages.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        protected DevExpress.XtraEditors.GroupControl groupCalImage;
        private DevExpress.XtraEditors.GroupControl groupImage1;
        private CommonUI.ImageCtrl imageCtrl1;
        private DevExpress.XtraEditors.GroupControl groupImage2;
        private CommonUI.ImageCtrl imageCtrl2;
        private DevExpress.XtraEditors.GroupControl groupImage3;
        private CommonUI.ImageCtrl imageCtrl3;
        private DevExpress.XtraEditors.PanelControl panelImages;
        public DevExpress.XtraEditors.ImageListBoxControl imageListControl;
    }
}
