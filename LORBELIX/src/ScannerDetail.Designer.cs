namespace LORBELIX
{
	partial class ScannerDetail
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScannerDetail));
            this.Ok = new System.Windows.Forms.Button();
            this.multiImageCtrl = new CommonUI.MultiImageCtrl();
            this.SuspendLayout();
            // 
            // Ok
            // 
            resources.ApplyResources(this.Ok, "Ok");
            this.Ok.Name = "Ok";
            this.Ok.UseVisualStyleBackColor = true;
            this.Ok.Click += new System.EventHandler(this.Ok_Click);
            // 
            // multiImageCtrl
            // 
            resources.ApplyResources(this.multiImageCtrl, "multiImageCtrl");
            this.multiImageCtrl.LookAndFeel.SkinName = "Money Twins";
            this.multiImageCtrl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.multiImageCtrl.Name = "multiImageCtrl";
            this.multiImageCtrl.SelectedImage = null;
            this.multiImageCtrl.SelectedIndex = -1;
            // 
            // ScannerDetail
            // 
            this.AcceptButton = this.Ok;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.multiImageCtrl);
            this.Controls.Add(this.Ok);
            this.MinimizeBox = false;
            this.Name = "ScannerDetail";
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.Button Ok;
        private CommonUI.MultiImageCtrl multiImageCtrl;
	}
}
