namespace LORBELIX
{
    partial class HoleFillCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HoleFillCtrl));
            this.groupControlFill = new DevExpress.XtraEditors.GroupControl();
            this.labelHoleFill = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonUndo = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.tbAutoHoleFilling = new DevExpress.XtraEditors.TrackBarControl();
            this.simpleButtonFillAuto = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonFillSelected = new DevExpress.XtraEditors.SimpleButton();
            this.groupControlGuidelines = new DevExpress.XtraEditors.GroupControl();
            this.ceFillFromSelection = new DevExpress.XtraEditors.CheckEdit();
            this.tbSmoothness = new DevExpress.XtraEditors.TrackBarControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.toolTipController = new DevExpress.Utils.ToolTipController();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlFill)).BeginInit();
            this.groupControlFill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlGuidelines)).BeginInit();
            this.groupControlGuidelines.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceFillFromSelection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothness.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlFill
            // 
            this.groupControlFill.Controls.Add(this.labelHoleFill);
            this.groupControlFill.Controls.Add(this.simpleButtonUndo);
            this.groupControlFill.Controls.Add(this.labelControl1);
            this.groupControlFill.Controls.Add(this.tbAutoHoleFilling);
            this.groupControlFill.Controls.Add(this.simpleButtonFillAuto);
            this.groupControlFill.Controls.Add(this.simpleButtonFillSelected);
            resources.ApplyResources(this.groupControlFill, "groupControlFill");
            this.groupControlFill.Name = "groupControlFill";
            // 
            // labelHoleFill
            // 
            resources.ApplyResources(this.labelHoleFill, "labelHoleFill");
            this.labelHoleFill.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.labelHoleFill.Name = "labelHoleFill";
            // 
            // simpleButtonUndo
            // 
            resources.ApplyResources(this.simpleButtonUndo, "simpleButtonUndo");
            this.simpleButtonUndo.Image = global::LORBELIX.Properties.Resources._16x16_3D_control_widget;
            this.simpleButtonUndo.Name = "simpleButtonUndo";
            this.simpleButtonUndo.Click += new System.EventHandler(this.simpleButtonUndo_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // tbAutoHoleFilling
            // 
            resources.ApplyResources(this.tbAutoHoleFilling, "tbAutoHoleFilling");
            this.tbAutoHoleFilling.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Processing_Merging_AutoHoleFilling", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbAutoHoleFilling.EditValue = global::LORBELIX.Properties.Settings.Default.Processing_Merging_AutoHoleFilling;
            this.tbAutoHoleFilling.Name = "tbAutoHoleFilling";
            this.tbAutoHoleFilling.Properties.AutoSize = false;
            this.tbAutoHoleFilling.Properties.Maximum = 100;
            this.tbAutoHoleFilling.Properties.ShowValueToolTip = true;
            this.tbAutoHoleFilling.Properties.TickFrequency = 10;
            this.tbAutoHoleFilling.Value = 10;
            this.tbAutoHoleFilling.EditValueChanged += new System.EventHandler(this.tbAutoHoleFilling_EditValueChanged);
            // 
            // simpleButtonFillAuto
            // 
            resources.ApplyResources(this.simpleButtonFillAuto, "simpleButtonFillAuto");
            this.simpleButtonFillAuto.Image = global::LORBELIX.Properties.Resources._16x16_autofill;
            this.simpleButtonFillAuto.Name = "simpleButtonFillAuto";
            this.simpleButtonFillAuto.Click += new System.EventHandler(this.simpleButtonFillAuto_Click);
            // 
            // simpleButtonFillSelected
            // 
            resources.ApplyResources(this.simpleButtonFillSelected, "simpleButtonFillSelected");
            this.simpleButtonFillSelected.Image = global::LORBELIX.Properties.Resources._16x16_fill_selected;
            this.simpleButtonFillSelected.Name = "simpleButtonFillSelected";
            this.simpleButtonFillSelected.Click += new System.EventHandler(this.simpleButtonFillSelected_Click);
            // 
            // groupControlGuidelines
            // 
            this.groupControlGuidelines.Controls.Add(this.ceFillFromSelection);
            this.groupControlGuidelines.Controls.Add(this.tbSmoothness);
            this.groupControlGuidelines.Controls.Add(this.labelControl2);
            resources.ApplyResources(this.groupControlGuidelines, "groupControlGuidelines");
            this.groupControlGuidelines.Name = "groupControlGuidelines";
            // 
            // ceFillFromSelection
            // 
            resources.ApplyResources(this.ceFillFromSelection, "ceFillFromSelection");
            this.ceFillFromSelection.Name = "ceFillFromSelection";
            this.ceFillFromSelection.Properties.Caption = resources.GetString("ceFillFromSelection.Properties.Caption");
            // 
            // tbSmoothness
            // 
            resources.ApplyResources(this.tbSmoothness, "tbSmoothness");
            this.tbSmoothness.Name = "tbSmoothness";
            this.tbSmoothness.Properties.AutoSize = false;
            this.tbSmoothness.Properties.Maximum = 100;
            this.tbSmoothness.Properties.ShowValueToolTip = true;
            this.tbSmoothness.Properties.TickFrequency = 10;
            this.tbSmoothness.Value = 10;
            this.tbSmoothness.EditValueChanged += new System.EventHandler(this.tbAutoHoleFilling_EditValueChanged);
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 5000000;
            // 
            // HoleFillCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlGuidelines);
            this.Controls.Add(this.groupControlFill);
            this.Name = "HoleFillCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlFill)).EndInit();
            this.groupControlFill.ResumeLayout(false);
            this.groupControlFill.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlGuidelines)).EndInit();
            this.groupControlGuidelines.ResumeLayout(false);
            this.groupControlGuidelines.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceFillFromSelection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothness)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.GroupControl groupControlFill;
        private DevExpress.XtraEditors.SimpleButton simpleButtonFillSelected;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TrackBarControl tbAutoHoleFilling;
        private DevExpress.XtraEditors.SimpleButton simpleButtonFillAuto;
        private DevExpress.XtraEditors.SimpleButton simpleButtonUndo;
        private DevExpress.XtraEditors.GroupControl groupControlGuidelines;
        private DevExpress.XtraEditors.CheckEdit ceFillFromSelection;
        private DevExpress.XtraEditors.TrackBarControl tbSmoothness;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelHoleFill;
        private DevExpress.Utils.ToolTipController toolTipController;
    }
}
