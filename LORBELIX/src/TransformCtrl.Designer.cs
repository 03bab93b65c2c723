namespace LORBELIX {
    partial class TransformCtrl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformCtrl));
            this.groupControlCoordinateSystem = new DevExpress.XtraEditors.GroupControl();
            this.label9 = new System.Windows.Forms.Label();
            this.simpleButtonRotateToAxisByPoint = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditMoveLocal = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonMoveLocalTo = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditAxis = new DevExpress.XtraEditors.ComboBoxEdit();
            this.simpleButtonMakeCenter = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonRotateToAxisByRegion = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.buttonResetRotation = new DevExpress.XtraEditors.SimpleButton();
            this.buttonResetTranslation = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonClearTransform = new DevExpress.XtraEditors.SimpleButton();
            this.checkBoxApplySavedTransformInUpcommingScan = new System.Windows.Forms.CheckBox();
            this.simpleButtonApplyTransform = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonSaveTransform = new DevExpress.XtraEditors.SimpleButton();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxBBcenterZ = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxBBcenterY = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxBBcenterX = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.textBoxTZ = new System.Windows.Forms.TextBox();
            this.button19 = new System.Windows.Forms.Button();
            this.button20 = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.textBoxTY = new System.Windows.Forms.TextBox();
            this.button21 = new System.Windows.Forms.Button();
            this.button22 = new System.Windows.Forms.Button();
            this.panel6 = new System.Windows.Forms.Panel();
            this.textBoxTX = new System.Windows.Forms.TextBox();
            this.button23 = new System.Windows.Forms.Button();
            this.button24 = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.textBoxRZ = new System.Windows.Forms.TextBox();
            this.button17 = new System.Windows.Forms.Button();
            this.button18 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxRY = new System.Windows.Forms.TextBox();
            this.button15 = new System.Windows.Forms.Button();
            this.button16 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxRX = new System.Windows.Forms.TextBox();
            this.button14 = new System.Windows.Forms.Button();
            this.button13 = new System.Windows.Forms.Button();
            this.simpleButtonRotate = new DevExpress.XtraEditors.SimpleButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label0 = new System.Windows.Forms.Label();
            this.simpleButtonTranslate = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCoordinateSystem)).BeginInit();
            this.groupControlCoordinateSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMoveLocal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAxis.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControlCoordinateSystem
            // 
            this.groupControlCoordinateSystem.Controls.Add(this.label9);
            this.groupControlCoordinateSystem.Controls.Add(this.simpleButtonRotateToAxisByPoint);
            this.groupControlCoordinateSystem.Controls.Add(this.comboBoxEditMoveLocal);
            this.groupControlCoordinateSystem.Controls.Add(this.simpleButtonMoveLocalTo);
            this.groupControlCoordinateSystem.Controls.Add(this.comboBoxEditAxis);
            this.groupControlCoordinateSystem.Controls.Add(this.simpleButtonMakeCenter);
            this.groupControlCoordinateSystem.Controls.Add(this.simpleButtonRotateToAxisByRegion);
            resources.ApplyResources(this.groupControlCoordinateSystem, "groupControlCoordinateSystem");
            this.groupControlCoordinateSystem.Name = "groupControlCoordinateSystem";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Name = "label9";
            // 
            // simpleButtonRotateToAxisByPoint
            // 
            resources.ApplyResources(this.simpleButtonRotateToAxisByPoint, "simpleButtonRotateToAxisByPoint");
            this.simpleButtonRotateToAxisByPoint.Name = "simpleButtonRotateToAxisByPoint";
            this.simpleButtonRotateToAxisByPoint.Click += new System.EventHandler(this.simpleButtonRotateToAxisByPoint_Click);
            // 
            // comboBoxEditMoveLocal
            // 
            resources.ApplyResources(this.comboBoxEditMoveLocal, "comboBoxEditMoveLocal");
            this.comboBoxEditMoveLocal.Name = "comboBoxEditMoveLocal";
            this.comboBoxEditMoveLocal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditMoveLocal.Properties.Buttons"))))});
            this.comboBoxEditMoveLocal.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditMoveLocal.Properties.Items"),
            resources.GetString("comboBoxEditMoveLocal.Properties.Items1"),
            resources.GetString("comboBoxEditMoveLocal.Properties.Items2")});
            this.comboBoxEditMoveLocal.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // simpleButtonMoveLocalTo
            // 
            resources.ApplyResources(this.simpleButtonMoveLocalTo, "simpleButtonMoveLocalTo");
            this.simpleButtonMoveLocalTo.Name = "simpleButtonMoveLocalTo";
            this.simpleButtonMoveLocalTo.Click += new System.EventHandler(this.simpleButtonMoveLocalTo_Click);
            // 
            // comboBoxEditAxis
            // 
            resources.ApplyResources(this.comboBoxEditAxis, "comboBoxEditAxis");
            this.comboBoxEditAxis.Name = "comboBoxEditAxis";
            this.comboBoxEditAxis.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditAxis.Properties.Buttons"))))});
            this.comboBoxEditAxis.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditAxis.Properties.Items"),
            resources.GetString("comboBoxEditAxis.Properties.Items1"),
            resources.GetString("comboBoxEditAxis.Properties.Items2")});
            this.comboBoxEditAxis.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // simpleButtonMakeCenter
            // 
            resources.ApplyResources(this.simpleButtonMakeCenter, "simpleButtonMakeCenter");
            this.simpleButtonMakeCenter.Name = "simpleButtonMakeCenter";
            this.simpleButtonMakeCenter.Click += new System.EventHandler(this.simpleButtonMakeCenter_Click);
            // 
            // simpleButtonRotateToAxisByRegion
            // 
            resources.ApplyResources(this.simpleButtonRotateToAxisByRegion, "simpleButtonRotateToAxisByRegion");
            this.simpleButtonRotateToAxisByRegion.Name = "simpleButtonRotateToAxisByRegion";
            this.simpleButtonRotateToAxisByRegion.Click += new System.EventHandler(this.simpleButtonRotateToAxisByRegion_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.buttonResetRotation);
            this.groupControl1.Controls.Add(this.buttonResetTranslation);
            this.groupControl1.Controls.Add(this.simpleButtonClearTransform);
            this.groupControl1.Controls.Add(this.checkBoxApplySavedTransformInUpcommingScan);
            this.groupControl1.Controls.Add(this.simpleButtonApplyTransform);
            this.groupControl1.Controls.Add(this.simpleButtonSaveTransform);
            this.groupControl1.Controls.Add(this.label8);
            this.groupControl1.Controls.Add(this.textBoxBBcenterZ);
            this.groupControl1.Controls.Add(this.label7);
            this.groupControl1.Controls.Add(this.textBoxBBcenterY);
            this.groupControl1.Controls.Add(this.label6);
            this.groupControl1.Controls.Add(this.textBoxBBcenterX);
            this.groupControl1.Controls.Add(this.panel4);
            this.groupControl1.Controls.Add(this.panel5);
            this.groupControl1.Controls.Add(this.panel6);
            this.groupControl1.Controls.Add(this.panel3);
            this.groupControl1.Controls.Add(this.panel2);
            this.groupControl1.Controls.Add(this.panel1);
            this.groupControl1.Controls.Add(this.simpleButtonRotate);
            this.groupControl1.Controls.Add(this.label5);
            this.groupControl1.Controls.Add(this.label4);
            this.groupControl1.Controls.Add(this.label3);
            this.groupControl1.Controls.Add(this.label2);
            this.groupControl1.Controls.Add(this.label1);
            this.groupControl1.Controls.Add(this.label0);
            this.groupControl1.Controls.Add(this.simpleButtonTranslate);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // buttonResetRotation
            // 
            resources.ApplyResources(this.buttonResetRotation, "buttonResetRotation");
            this.buttonResetRotation.Name = "buttonResetRotation";
            this.buttonResetRotation.Click += new System.EventHandler(this.buttonResetRotation_Click);
            // 
            // buttonResetTranslation
            // 
            resources.ApplyResources(this.buttonResetTranslation, "buttonResetTranslation");
            this.buttonResetTranslation.Name = "buttonResetTranslation";
            this.buttonResetTranslation.Click += new System.EventHandler(this.buttonResetTranslation_Click);
            // 
            // simpleButtonClearTransform
            // 
            resources.ApplyResources(this.simpleButtonClearTransform, "simpleButtonClearTransform");
            this.simpleButtonClearTransform.Name = "simpleButtonClearTransform";
            this.simpleButtonClearTransform.Click += new System.EventHandler(this.simpleButtonClearTransform_Click);
            // 
            // checkBoxApplySavedTransformInUpcommingScan
            // 
            resources.ApplyResources(this.checkBoxApplySavedTransformInUpcommingScan, "checkBoxApplySavedTransformInUpcommingScan");
            this.checkBoxApplySavedTransformInUpcommingScan.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxApplySavedTransformInUpcommingScan.Name = "checkBoxApplySavedTransformInUpcommingScan";
            this.checkBoxApplySavedTransformInUpcommingScan.UseVisualStyleBackColor = false;
            this.checkBoxApplySavedTransformInUpcommingScan.CheckedChanged += new System.EventHandler(this.checkBoxApplySavedTransformInUpcommingScan_CheckedChanged);
            // 
            // simpleButtonApplyTransform
            // 
            resources.ApplyResources(this.simpleButtonApplyTransform, "simpleButtonApplyTransform");
            this.simpleButtonApplyTransform.Name = "simpleButtonApplyTransform";
            this.simpleButtonApplyTransform.Click += new System.EventHandler(this.simpleButtonApplyTransform_Click);
            // 
            // simpleButtonSaveTransform
            // 
            resources.ApplyResources(this.simpleButtonSaveTransform, "simpleButtonSaveTransform");
            this.simpleButtonSaveTransform.Name = "simpleButtonSaveTransform";
            this.simpleButtonSaveTransform.Click += new System.EventHandler(this.simpleButtonSaveTransform_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Name = "label8";
            // 
            // textBoxBBcenterZ
            // 
            resources.ApplyResources(this.textBoxBBcenterZ, "textBoxBBcenterZ");
            this.textBoxBBcenterZ.Name = "textBoxBBcenterZ";
            this.textBoxBBcenterZ.TextChanged += new System.EventHandler(this.textBoxBBcenterXYZ_TextChanged);
            this.textBoxBBcenterZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlusMinus_KeyPress);
            this.textBoxBBcenterZ.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxBBcenterXYZ_KeyUp);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Name = "label7";
            // 
            // textBoxBBcenterY
            // 
            resources.ApplyResources(this.textBoxBBcenterY, "textBoxBBcenterY");
            this.textBoxBBcenterY.Name = "textBoxBBcenterY";
            this.textBoxBBcenterY.TextChanged += new System.EventHandler(this.textBoxBBcenterXYZ_TextChanged);
            this.textBoxBBcenterY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlusMinus_KeyPress);
            this.textBoxBBcenterY.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxBBcenterXYZ_KeyUp);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Name = "label6";
            // 
            // textBoxBBcenterX
            // 
            resources.ApplyResources(this.textBoxBBcenterX, "textBoxBBcenterX");
            this.textBoxBBcenterX.Name = "textBoxBBcenterX";
            this.textBoxBBcenterX.TextChanged += new System.EventHandler(this.textBoxBBcenterXYZ_TextChanged);
            this.textBoxBBcenterX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlusMinus_KeyPress);
            this.textBoxBBcenterX.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxBBcenterXYZ_KeyUp);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.textBoxTZ);
            this.panel4.Controls.Add(this.button19);
            this.panel4.Controls.Add(this.button20);
            this.panel4.Name = "panel4";
            // 
            // textBoxTZ
            // 
            resources.ApplyResources(this.textBoxTZ, "textBoxTZ");
            this.textBoxTZ.Name = "textBoxTZ";
            this.textBoxTZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlus_KeyPress);
            // 
            // button19
            // 
            this.button19.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            resources.ApplyResources(this.button19, "button19");
            this.button19.Image = global::LORBELIX.Properties.Resources.arrow_back_color_32xLG;
            this.button19.Name = "button19";
            this.button19.UseVisualStyleBackColor = true;
            this.button19.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // button20
            // 
            resources.ApplyResources(this.button20, "button20");
            this.button20.Image = global::LORBELIX.Properties.Resources.arrow_Forward_color_32xLG;
            this.button20.Name = "button20";
            this.button20.UseVisualStyleBackColor = true;
            this.button20.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.textBoxTY);
            this.panel5.Controls.Add(this.button21);
            this.panel5.Controls.Add(this.button22);
            this.panel5.Name = "panel5";
            // 
            // textBoxTY
            // 
            resources.ApplyResources(this.textBoxTY, "textBoxTY");
            this.textBoxTY.Name = "textBoxTY";
            this.textBoxTY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlus_KeyPress);
            // 
            // button21
            // 
            this.button21.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            resources.ApplyResources(this.button21, "button21");
            this.button21.Image = global::LORBELIX.Properties.Resources.arrow_back_color_32xLG;
            this.button21.Name = "button21";
            this.button21.UseVisualStyleBackColor = true;
            this.button21.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // button22
            // 
            resources.ApplyResources(this.button22, "button22");
            this.button22.Image = global::LORBELIX.Properties.Resources.arrow_Forward_color_32xLG;
            this.button22.Name = "button22";
            this.button22.UseVisualStyleBackColor = true;
            this.button22.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Controls.Add(this.textBoxTX);
            this.panel6.Controls.Add(this.button23);
            this.panel6.Controls.Add(this.button24);
            this.panel6.Name = "panel6";
            // 
            // textBoxTX
            // 
            resources.ApplyResources(this.textBoxTX, "textBoxTX");
            this.textBoxTX.Name = "textBoxTX";
            this.textBoxTX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlus_KeyPress);
            // 
            // button23
            // 
            this.button23.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            resources.ApplyResources(this.button23, "button23");
            this.button23.Image = global::LORBELIX.Properties.Resources.arrow_back_color_32xLG;
            this.button23.Name = "button23";
            this.button23.UseVisualStyleBackColor = true;
            this.button23.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // button24
            // 
            resources.ApplyResources(this.button24, "button24");
            this.button24.Image = global::LORBELIX.Properties.Resources.arrow_Forward_color_32xLG;
            this.button24.Name = "button24";
            this.button24.UseVisualStyleBackColor = true;
            this.button24.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.textBoxRZ);
            this.panel3.Controls.Add(this.button17);
            this.panel3.Controls.Add(this.button18);
            this.panel3.Name = "panel3";
            // 
            // textBoxRZ
            // 
            resources.ApplyResources(this.textBoxRZ, "textBoxRZ");
            this.textBoxRZ.Name = "textBoxRZ";
            this.textBoxRZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlus_KeyPress);
            // 
            // button17
            // 
            this.button17.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            resources.ApplyResources(this.button17, "button17");
            this.button17.Image = global::LORBELIX.Properties.Resources.arrow_back_color_32xLG;
            this.button17.Name = "button17";
            this.button17.UseVisualStyleBackColor = true;
            this.button17.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // button18
            // 
            resources.ApplyResources(this.button18, "button18");
            this.button18.Image = global::LORBELIX.Properties.Resources.arrow_Forward_color_32xLG;
            this.button18.Name = "button18";
            this.button18.UseVisualStyleBackColor = true;
            this.button18.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.textBoxRY);
            this.panel2.Controls.Add(this.button15);
            this.panel2.Controls.Add(this.button16);
            this.panel2.Name = "panel2";
            // 
            // textBoxRY
            // 
            resources.ApplyResources(this.textBoxRY, "textBoxRY");
            this.textBoxRY.Name = "textBoxRY";
            this.textBoxRY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlus_KeyPress);
            // 
            // button15
            // 
            this.button15.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            resources.ApplyResources(this.button15, "button15");
            this.button15.Image = global::LORBELIX.Properties.Resources.arrow_back_color_32xLG;
            this.button15.Name = "button15";
            this.button15.UseVisualStyleBackColor = true;
            this.button15.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // button16
            // 
            resources.ApplyResources(this.button16, "button16");
            this.button16.Image = global::LORBELIX.Properties.Resources.arrow_Forward_color_32xLG;
            this.button16.Name = "button16";
            this.button16.UseVisualStyleBackColor = true;
            this.button16.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.textBoxRX);
            this.panel1.Controls.Add(this.button14);
            this.panel1.Controls.Add(this.button13);
            this.panel1.Name = "panel1";
            // 
            // textBoxRX
            // 
            resources.ApplyResources(this.textBoxRX, "textBoxRX");
            this.textBoxRX.Name = "textBoxRX";
            this.textBoxRX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onlyAllowNumberPlus_KeyPress);
            // 
            // button14
            // 
            this.button14.BackColor = System.Drawing.Color.FromArgb(235, 236, 239);
            resources.ApplyResources(this.button14, "button14");
            this.button14.Image = global::LORBELIX.Properties.Resources.arrow_back_color_32xLG;
            this.button14.Name = "button14";
            this.button14.UseVisualStyleBackColor = false;
            this.button14.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // button13
            // 
            resources.ApplyResources(this.button13, "button13");
            this.button13.Image = global::LORBELIX.Properties.Resources.arrow_Forward_color_32xLG;
            this.button13.Name = "button13";
            this.button13.UseVisualStyleBackColor = true;
            this.button13.Click += new System.EventHandler(this.RotateTranslateButton_Click);
            // 
            // simpleButtonRotate
            // 
            resources.ApplyResources(this.simpleButtonRotate, "simpleButtonRotate");
            this.simpleButtonRotate.Name = "simpleButtonRotate";
            this.simpleButtonRotate.Click += new System.EventHandler(this.simpleButtonRotate_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // label0
            // 
            resources.ApplyResources(this.label0, "label0");
            this.label0.BackColor = System.Drawing.Color.Transparent;
            this.label0.Name = "label0";
            // 
            // simpleButtonTranslate
            // 
            resources.ApplyResources(this.simpleButtonTranslate, "simpleButtonTranslate");
            this.simpleButtonTranslate.Name = "simpleButtonTranslate";
            this.simpleButtonTranslate.Click += new System.EventHandler(this.simpleButtonTranslate_Click);
            // 
            // TransformCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.groupControlCoordinateSystem);
            this.Name = "TransformCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlCoordinateSystem)).EndInit();
            this.groupControlCoordinateSystem.ResumeLayout(false);
            this.groupControlCoordinateSystem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMoveLocal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditAxis.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private DevExpress.XtraEditors.GroupControl groupControlCoordinateSystem;
        private DevExpress.XtraEditors.SimpleButton simpleButtonMakeCenter;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditAxis;
        private DevExpress.XtraEditors.SimpleButton simpleButtonMoveLocalTo;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditMoveLocal;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox textBoxTZ;
        private System.Windows.Forms.Button button19;
        private System.Windows.Forms.Button button20;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TextBox textBoxTY;
        private System.Windows.Forms.Button button21;
        private System.Windows.Forms.Button button22;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox textBoxTX;
        private System.Windows.Forms.Button button23;
        private System.Windows.Forms.Button button24;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox textBoxRZ;
        private System.Windows.Forms.Button button17;
        private System.Windows.Forms.Button button18;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBoxRY;
        private System.Windows.Forms.Button button15;
        private System.Windows.Forms.Button button16;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBoxRX;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.Button button13;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRotate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label0;
        private DevExpress.XtraEditors.SimpleButton simpleButtonTranslate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxBBcenterZ;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxBBcenterY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxBBcenterX;
        private DevExpress.XtraEditors.SimpleButton simpleButtonApplyTransform;
        private DevExpress.XtraEditors.SimpleButton simpleButtonSaveTransform;
        private System.Windows.Forms.CheckBox checkBoxApplySavedTransformInUpcommingScan;
        private DevExpress.XtraEditors.SimpleButton simpleButtonClearTransform;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRotateToAxisByRegion;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRotateToAxisByPoint;
        private System.Windows.Forms.Label label9;
        private DevExpress.XtraEditors.SimpleButton buttonResetTranslation;
        private DevExpress.XtraEditors.SimpleButton buttonResetRotation;
    }
}
