using System.Windows.Forms;

namespace LORBELIX
{
    partial class AutomationForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationForm));
            this.automationTab1 = new AutomationTab();
            this.SuspendLayout();
            // 
            // automationTab1
            // 
            resources.ApplyResources(this.automationTab1, "automationTab1");
            this.automationTab1.Name = "automationTab1";
            // 
            // AutomationForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.automationTab1);
            this.Name = "AutomationForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutomationForm_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private AutomationTab automationTab1;
    }
}
