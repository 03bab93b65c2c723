using AdvanceEngine;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System.ComponentModel;
using System.Windows.Forms;
using Common.Resources;
using CommonUI;

namespace AdvanceUI
{
    partial class InputIPAddressForm
    {
        private IContainer components = null;
        private TextEdit ipEdit;
        private SimpleButton simpleButtonCreate;
        private LabelControl labelDialogMessage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputIPAddressForm));
            ipEdit = new TextEdit();
            simpleButtonCreate = new SimpleButton();
            labelDialogMessage = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)(ipEdit.Properties)).BeginInit();
            SuspendLayout();
            // 
            // ipEdit
            // 
            resources.ApplyResources(ipEdit, "ipEdit");
            ipEdit.Name = "ipEdit";
            ipEdit.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("ipEdit.Properties.Appearance.Font")));
            ipEdit.Properties.Appearance.Options.UseFont = true;
            ipEdit.Properties.Mask.EditMask = resources.GetString("ipEdit.Properties.Mask.EditMask");
            ipEdit.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("ipEdit.Properties.Mask.MaskType");
            ipEdit.KeyPress += EnterPressed;
            // 
            // simpleButtonCreate
            // 
            resources.ApplyResources(simpleButtonCreate, "simpleButtonCreate");
            simpleButtonCreate.Name = "simpleButtonCreate";
            simpleButtonCreate.Click += simpleButtonCreate_Click;
            // 
            // labelDialogMessage
            // 
            labelDialogMessage.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelDialogMessage.Appearance.Font")));
            resources.ApplyResources(labelDialogMessage, "labelDialogMessage");
            labelDialogMessage.Name = "labelDialogMessage";
            // 
            // InputIPAddressForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelDialogMessage);
            Controls.Add(simpleButtonCreate);
            Controls.Add(ipEdit);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "InputIPAddressForm";
            ShowInTaskbar = false;
            FormClosing += ManualNewScannerForm_FormClosing;
            ((System.ComponentModel.ISupportInitialize)(ipEdit.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
