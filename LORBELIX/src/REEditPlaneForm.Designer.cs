namespace LORBELIX
{
    partial class REEditPlaneForm
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(REEditPlaneForm));
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.spinEditMovePlane = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditBoxSize = new DevExpress.XtraEditors.SpinEdit();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMovePlane.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBoxSize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // spinEditMovePlane
            // 
            resources.ApplyResources(this.spinEditMovePlane, "spinEditMovePlane");
            this.spinEditMovePlane.Name = "spinEditMovePlane";
            this.spinEditMovePlane.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditMovePlane.Properties.Mask.EditMask = resources.GetString("spinEditMovePlane.Properties.Mask.EditMask");
            this.spinEditMovePlane.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEditMovePlane.Properties.Mask.IgnoreMaskBlank")));
            this.spinEditMovePlane.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinEditMovePlane.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spinEditMovePlane.Properties.ValidateOnEnterKey = true;
            this.spinEditMovePlane.Spin += new DevExpress.XtraEditors.Controls.SpinEventHandler(this.spinEditMovePlane_Spin);
            // 
            // spinEditBoxSize
            // 
            resources.ApplyResources(this.spinEditBoxSize, "spinEditBoxSize");
            this.spinEditBoxSize.Name = "spinEditBoxSize";
            this.spinEditBoxSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditBoxSize.Properties.Mask.EditMask = resources.GetString("spinEditBoxSize.Properties.Mask.EditMask");
            this.spinEditBoxSize.Properties.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("spinEditBoxSize.Properties.Mask.IgnoreMaskBlank")));
            this.spinEditBoxSize.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinEditBoxSize.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spinEditBoxSize.Properties.ValidateOnEnterKey = true;
            this.spinEditBoxSize.EditValueChanged += new System.EventHandler(this.spinEditBoxSize_EditValueChanged);
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // REEditPlaneForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spinEditBoxSize);
            this.Controls.Add(this.spinEditMovePlane);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.labelControl4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "REEditPlaneForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formClosing);
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMovePlane.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditBoxSize.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.SpinEdit spinEditMovePlane;
        private DevExpress.XtraEditors.SpinEdit spinEditBoxSize;
        private DevExpress.XtraEditors.LabelControl labelControl5;
    }
}
