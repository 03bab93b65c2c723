namespace LORBELIX {
  partial class GettingStartedTab {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager _resources = new System.ComponentModel.ComponentResourceManager(typeof(GettingStartedTab));
        this.webBrowserOnline = new System.Windows.Forms.WebBrowser();
        this.webBrowserOffline = new System.Windows.Forms.WebBrowser();
        this.SuspendLayout();
        // 
        // webBrowserOnline
        // 
        this.webBrowserOnline.AllowWebBrowserDrop = false;
        _resources.ApplyResources(this.webBrowserOnline, "webBrowserOnline");
        this.webBrowserOnline.Name = "webBrowserOnline";
        this.webBrowserOnline.Url = new System.Uri("", System.UriKind.Relative);
        // 
        // webBrowserOffline
        // 
        this.webBrowserOffline.AllowWebBrowserDrop = false;
        _resources.ApplyResources(this.webBrowserOffline, "webBrowserOffline");
        this.webBrowserOffline.Name = "webBrowserOffline";
        this.webBrowserOffline.Url = new System.Uri("", System.UriKind.Relative);
        // 
        // GettingStartedTab
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.webBrowserOnline);
        this.Controls.Add(this.webBrowserOffline);
        this.DoubleBuffered = true;
        this.Name = "GettingStartedTab";
        _resources.ApplyResources(this, "$this");
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.WebBrowser webBrowserOnline;
    private System.Windows.Forms.WebBrowser webBrowserOffline;

  }
}
