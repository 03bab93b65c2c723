namespace CommonUI
{
    partial class ProcessingProgress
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessingProgress));
            this.labelProcess = new System.Windows.Forms.Label();
            this.progressProcess = new System.Windows.Forms.ProgressBar();
            this.Abort = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelProcess
            // 
            resources.ApplyResources(this.labelProcess, "labelProcess");
            this.labelProcess.Name = "labelProcess";
            this.labelProcess.UseWaitCursor = true;
            // 
            // progressProcess
            // 
            resources.ApplyResources(this.progressProcess, "progressProcess");
            this.progressProcess.Name = "progressProcess";
            this.progressProcess.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressProcess.UseWaitCursor = true;
            // 
            // Abort
            // 
            resources.ApplyResources(this.Abort, "Abort");
            this.Abort.Name = "Abort";
            this.Abort.UseVisualStyleBackColor = true;
            this.Abort.Click += new System.EventHandler(this.Abort_Click);
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ProcessingProgress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.Abort);
            this.Controls.Add(this.labelProcess);
            this.Controls.Add(this.progressProcess);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProcessingProgress";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.ProcessingProgress_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelProcess;
        private System.Windows.Forms.ProgressBar progressProcess;
        private System.Windows.Forms.Button Abort;
        private System.Windows.Forms.Timer timer;
    }
}
