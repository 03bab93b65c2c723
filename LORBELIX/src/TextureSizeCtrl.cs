/*
 * Lets the user choose a texture size from a fixed list of entries or enter a custom width and
 * height, and stores the choice in the Processing_Reproject_Texture_Size setting. Picking a list
 * entry writes its text to that setting, and editing either spin box writes a "WxH" string
 * instead. UpdateUI then enables the spin boxes only in custom mode and reloads them from the
 * setting. textureSize reads the spin boxes back as a Size.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Common;
using Common.Resources;
using CommonUI;

namespace LORBELIX
{
    public class TextureSizeCtrl : UserControl
    {
        #region Members:
        private IContainer components;
        private DevExpress.XtraEditors.SpinEdit spinEditWidth;
        private DevExpress.XtraEditors.SpinEdit spinEditHeight;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxTextureSize;
        private DevExpress.XtraEditors.LabelControl labelControlWidth;
        private DevExpress.XtraEditors.LabelControl labelControlHeight;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        #endregion

        #region Constructor:
        public TextureSizeCtrl()
        {
            InitializeComponent();

            // Custom is the fallback: it stays shown unless the saved setting exactly matches a
            // list item, in which case the loop below shows that item instead.
            comboBoxTextureSize.Text = Messages.UI_Custom;

            for (int i = 0; i < comboBoxTextureSize.Properties.Items.Count; i++)
            {
                string szResolution = (string)comboBoxTextureSize.Properties.Items[i];
                if (szResolution == Properties.Settings.Default.Processing_Reproject_Texture_Size)
                {
                    comboBoxTextureSize.Text = Properties.Settings.Default.Processing_Reproject_Texture_Size;
                }
            }
            UIUtility.SetSuperTip(comboBoxTextureSize,
                CommonUI.Properties.Resources.Generated_Texture_Size,
                CommonUI.Properties.Resources.Generated_Texture_Size_Text);
            UpdateUI();
        }
        #endregion

        #region User Defined:
        public Size textureSize
        {
            get
            {
                // Both spin values are converted from decimal to int here.
                return new Size((int)spinEditWidth.Value, (int)spinEditHeight.Value);
            }
        }

        void UpdateUI()
        {
            // Width and height can be edited only in custom mode; for a list entry they just show
            // its size.
            bool bEnable = (comboBoxTextureSize.Text == Messages.UI_Custom);

            labelControlHeight.Enabled = bEnable;
            labelControlWidth.Enabled = bEnable;
            spinEditHeight.Enabled = bEnable;
            spinEditWidth.Enabled = bEnable;

            // The spin values always come from the saved setting, so in custom mode they start
            // from the last stored size.
            Size sz = Common.Utility.resolution(Properties.Settings.Default.Processing_Reproject_Texture_Size);
            spinEditHeight.Value = (decimal)sz.Height;
            spinEditWidth.Value = (decimal)sz.Width;
        }

        private void comboBoxTextureSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool bCustom = (comboBoxTextureSize.Text == Messages.UI_Custom);
            // Choosing custom leaves the setting unchanged, because from then on the spin boxes
            // supply the size.
            if (!bCustom)
            {
                Properties.Settings.Default.Processing_Reproject_Texture_Size = comboBoxTextureSize.Text;
            }
            UpdateUI();
        }

        private void spinEditHeight_EditValueChanged(object sender, EventArgs e)
        {
            // With width 1024 and height 512 this stores "1024x512"; the width handler below
            // builds the same string.
            string strTmp = spinEditWidth.Value + "x" + spinEditHeight.Value;
            Properties.Settings.Default.Processing_Reproject_Texture_Size = strTmp;
        }

        private void spinEditWidth_EditValueChanged(object sender, EventArgs e)
        {
            string strTmp = spinEditWidth.Value + "x" + spinEditHeight.Value;
            Properties.Settings.Default.Processing_Reproject_Texture_Size = strTmp;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// Sets up the child editors. The combo items and spin masks come from resources, and both
        /// spin boxes take whole values from 100 to 20000.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(LORBELIX.TextureSizeCtrl));
            this.spinEditWidth = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditHeight = new DevExpress.XtraEditors.SpinEdit();
            this.comboBoxTextureSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlWidth = new DevExpress.XtraEditors.LabelControl();
            this.labelControlHeight = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)this.spinEditWidth.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.spinEditHeight.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.comboBoxTextureSize.Properties).BeginInit();
            this.SuspendLayout();
            // 
            // spinEditWidth
            // 
            componentResourceManager.ApplyResources(this.spinEditWidth, "spinEditWidth");
            this.spinEditWidth.Name = "spinEditWidth";
            this.spinEditWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditWidth.Properties.IsFloatValue = false;
            this.spinEditWidth.Properties.Mask.EditMask = componentResourceManager.GetString("spinEditWidth.Properties.Mask.EditMask");
            this.spinEditWidth.Properties.MaxValue = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.spinEditWidth.Properties.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditWidth.EditValueChanged += new System.EventHandler(this.spinEditWidth_EditValueChanged);
            // 
            // spinEditHeight
            // 
            componentResourceManager.ApplyResources(this.spinEditHeight, "spinEditHeight");
            this.spinEditHeight.Name = "spinEditHeight";
            this.spinEditHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinEditHeight.Properties.IsFloatValue = false;
            this.spinEditHeight.Properties.Mask.EditMask = componentResourceManager.GetString("spinEditHeight.Properties.Mask.EditMask");
            this.spinEditHeight.Properties.MaxValue = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.spinEditHeight.Properties.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinEditHeight.EditValueChanged += new System.EventHandler(this.spinEditHeight_EditValueChanged);
            // 
            // comboBoxTextureSize
            // 
            componentResourceManager.ApplyResources(this.comboBoxTextureSize, "comboBoxTextureSize");
            this.comboBoxTextureSize.Name = "comboBoxTextureSize";
            this.comboBoxTextureSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(componentResourceManager.GetObject("comboBoxTextureSize.Properties.Buttons"))))}
            );
            this.comboBoxTextureSize.Properties.Items.AddRange(new object[] {
            componentResourceManager.GetString("comboBoxTextureSize.Properties.Items"),
            componentResourceManager.GetString("comboBoxTextureSize.Properties.Items1"),
            componentResourceManager.GetString("comboBoxTextureSize.Properties.Items2"),
            componentResourceManager.GetString("comboBoxTextureSize.Properties.Items3"),
            componentResourceManager.GetString("comboBoxTextureSize.Properties.Items4"),
            componentResourceManager.GetString("comboBoxTextureSize.Properties.Items5")});
            this.comboBoxTextureSize.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxTextureSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxTextureSize_SelectedIndexChanged);
            // 
            // labelControlWidth
            // 
            this.labelControlWidth.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            componentResourceManager.ApplyResources(this.labelControlWidth, "labelControlWidth");
            this.labelControlWidth.Name = "labelControlWidth";
            // 
            // labelControlHeight
            // 
            this.labelControlHeight.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            componentResourceManager.ApplyResources(this.labelControlHeight, "labelControlHeight");
            this.labelControlHeight.Name = "labelControlHeight";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            componentResourceManager.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // TextureSizeCtrl
            // 
            componentResourceManager.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.Controls.Add(this.comboBoxTextureSize);
            this.Controls.Add(this.labelControlWidth);
            this.Controls.Add(this.labelControlHeight);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.spinEditWidth);
            this.Controls.Add(this.spinEditHeight);
            this.Name = "TextureSizeCtrl";
            ((System.ComponentModel.ISupportInitialize)this.spinEditWidth.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.spinEditHeight.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.comboBoxTextureSize.Properties).EndInit();
            this.ResumeLayout(false);

        }
    }
}
