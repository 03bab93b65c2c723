namespace LORBELIX
{
    partial class REEditCircleForm
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(REEditCircleForm));
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEditZ = new DevExpress.XtraEditors.TextEdit();
            this.textEditY = new DevExpress.XtraEditors.TextEdit();
            this.textEditX = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.textEditRadius = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonEditLine = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.textEditNormZ = new DevExpress.XtraEditors.TextEdit();
            this.textEditNormY = new DevExpress.XtraEditors.TextEdit();
            this.textEditNormX = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEditZ.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRadius.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNormZ.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNormY.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNormX.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // textEditZ
            // 
            resources.ApplyResources(this.textEditZ, "textEditZ");
            this.textEditZ.Name = "textEditZ";
            this.textEditZ.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditZ.Properties.Mask.MaskType")));
            this.textEditZ.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditZ.Properties.Mask.ShowPlaceHolders")));
            // 
            // textEditY
            // 
            resources.ApplyResources(this.textEditY, "textEditY");
            this.textEditY.Name = "textEditY";
            this.textEditY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditY.Properties.Mask.MaskType")));
            this.textEditY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditY.Properties.Mask.ShowPlaceHolders")));
            // 
            // textEditX
            // 
            resources.ApplyResources(this.textEditX, "textEditX");
            this.textEditX.Name = "textEditX";
            this.textEditX.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditX.Properties.Mask.MaskType")));
            this.textEditX.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditX.Properties.Mask.ShowPlaceHolders")));
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // labelControl2
            // 
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // textEditRadius
            // 
            resources.ApplyResources(this.textEditRadius, "textEditRadius");
            this.textEditRadius.Name = "textEditRadius";
            this.textEditRadius.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditRadius.Properties.Mask.MaskType")));
            this.textEditRadius.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditRadius.Properties.Mask.ShowPlaceHolders")));
            // 
            // simpleButtonEditLine
            // 
            resources.ApplyResources(this.simpleButtonEditLine, "simpleButtonEditLine");
            this.simpleButtonEditLine.Name = "simpleButtonEditLine";
            this.simpleButtonEditLine.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // labelControl6
            // 
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // textEditNormZ
            // 
            resources.ApplyResources(this.textEditNormZ, "textEditNormZ");
            this.textEditNormZ.Name = "textEditNormZ";
            this.textEditNormZ.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditNormZ.Properties.Mask.MaskType")));
            this.textEditNormZ.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditNormZ.Properties.Mask.ShowPlaceHolders")));
            // 
            // textEditNormY
            // 
            resources.ApplyResources(this.textEditNormY, "textEditNormY");
            this.textEditNormY.Name = "textEditNormY";
            this.textEditNormY.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditNormY.Properties.Mask.MaskType")));
            this.textEditNormY.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditNormY.Properties.Mask.ShowPlaceHolders")));
            // 
            // textEditNormX
            // 
            resources.ApplyResources(this.textEditNormX, "textEditNormX");
            this.textEditNormX.Name = "textEditNormX";
            this.textEditNormX.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditNormX.Properties.Mask.MaskType")));
            this.textEditNormX.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("textEditNormX.Properties.Mask.ShowPlaceHolders")));
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // labelControl8
            // 
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // REEditCircleForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.textEditNormZ);
            this.Controls.Add(this.textEditNormY);
            this.Controls.Add(this.textEditNormX);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.simpleButtonEditLine);
            this.Controls.Add(this.textEditRadius);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.textEditZ);
            this.Controls.Add(this.textEditY);
            this.Controls.Add(this.textEditX);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "REEditCircleForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formClosing);
            ((System.ComponentModel.ISupportInitialize)(this.textEditZ.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRadius.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNormZ.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNormY.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNormX.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEditZ;
        private DevExpress.XtraEditors.TextEdit textEditY;
        private DevExpress.XtraEditors.TextEdit textEditX;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.TextEdit textEditRadius;
        private DevExpress.XtraEditors.SimpleButton simpleButtonEditLine;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit textEditNormZ;
        private DevExpress.XtraEditors.TextEdit textEditNormY;
        private DevExpress.XtraEditors.TextEdit textEditNormX;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
    }
}
