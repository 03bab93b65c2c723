namespace LORBELIX {
  partial class AutomationTab {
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
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationTab));
        this.scriptOutputMemo = new DevExpress.XtraEditors.MemoEdit();
        this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
        this.scriptRunCommandText = new DevExpress.XtraEditors.TextEdit();
        this.scriptRunCommandButton = new DevExpress.XtraEditors.SimpleButton();
        this.scriptClearOutputButton = new DevExpress.XtraEditors.SimpleButton();
        this.popupMenuScripts = new DevExpress.XtraBars.PopupMenu(this.components);
        this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
        this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
        this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
        this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
        this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
        this.openScriptFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.ScriptNewButton = new DevExpress.XtraEditors.DropDownButton();
        this.ScriptEditButton = new DevExpress.XtraEditors.SimpleButton();
        this.ScriptRunButton = new DevExpress.XtraEditors.SimpleButton();
        ((System.ComponentModel.ISupportInitialize)(this.scriptOutputMemo.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.scriptRunCommandText.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.popupMenuScripts)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
        this.SuspendLayout();
        // 
        // scriptOutputMemo
        // 
        resources.ApplyResources(this.scriptOutputMemo, "scriptOutputMemo");
        this.scriptOutputMemo.Name = "scriptOutputMemo";
        this.scriptOutputMemo.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("scriptOutputMemo.Properties.Appearance.Font")));
        this.scriptOutputMemo.Properties.Appearance.Options.UseFont = true;
        this.scriptOutputMemo.Properties.ReadOnly = true;
        // 
        // labelControl1
        // 
        resources.ApplyResources(this.labelControl1, "labelControl1");
        this.labelControl1.Name = "labelControl1";
        // 
        // scriptRunCommandText
        // 
        resources.ApplyResources(this.scriptRunCommandText, "scriptRunCommandText");
        this.scriptRunCommandText.Name = "scriptRunCommandText";
        this.scriptRunCommandText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.scriptRunCommandText_KeyDown);
        // 
        // scriptRunCommandButton
        // 
        resources.ApplyResources(this.scriptRunCommandButton, "scriptRunCommandButton");
        this.scriptRunCommandButton.Name = "scriptRunCommandButton";
        this.scriptRunCommandButton.Click += new System.EventHandler(this.scriptRunCommandButton_Click);
        // 
        // scriptClearOutputButton
        // 
        resources.ApplyResources(this.scriptClearOutputButton, "scriptClearOutputButton");
        this.scriptClearOutputButton.Name = "scriptClearOutputButton";
        this.scriptClearOutputButton.Click += new System.EventHandler(this.scriptClearOutputButton_Click);
        // 
        // popupMenuScripts
        // 
        this.popupMenuScripts.Manager = this.barManager1;
        this.popupMenuScripts.Name = "popupMenuScripts";
        this.popupMenuScripts.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuScripts_BeforePopup);
        // 
        // barManager1
        // 
        this.barManager1.DockControls.Add(this.barDockControlTop);
        this.barManager1.DockControls.Add(this.barDockControlBottom);
        this.barManager1.DockControls.Add(this.barDockControlLeft);
        this.barManager1.DockControls.Add(this.barDockControlRight);
        this.barManager1.Form = this;
        this.barManager1.MaxItemId = 0;
        // 
        // barDockControlTop
        // 
        this.barDockControlTop.CausesValidation = false;
        resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
        // 
        // barDockControlBottom
        // 
        this.barDockControlBottom.CausesValidation = false;
        resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
        // 
        // barDockControlLeft
        // 
        this.barDockControlLeft.CausesValidation = false;
        resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
        // 
        // barDockControlRight
        // 
        this.barDockControlRight.CausesValidation = false;
        resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
        // 
        // openScriptFileDialog
        // 
        this.openScriptFileDialog.DefaultExt = "script";
        resources.ApplyResources(this.openScriptFileDialog, "openScriptFileDialog");
        // 
        // ScriptNewButton
        // 
        this.ScriptNewButton.AllowFocus = false;
        this.ScriptNewButton.DropDownControl = this.popupMenuScripts;
        this.ScriptNewButton.Image = global::LORBELIX.Properties.Resources._32x32_script_new;
        resources.ApplyResources(this.ScriptNewButton, "ScriptNewButton");
        this.ScriptNewButton.Name = "ScriptNewButton";
        this.ScriptNewButton.Click += new System.EventHandler(this.ScriptNewButton_Click);
        // 
        // ScriptEditButton
        // 
        this.ScriptEditButton.Image = global::LORBELIX.Properties.Resources._32x32_script_edit;
        resources.ApplyResources(this.ScriptEditButton, "ScriptEditButton");
        this.ScriptEditButton.Name = "ScriptEditButton";
        this.ScriptEditButton.Click += new System.EventHandler(this.ScriptEditButton_Click);
        // 
        // ScriptRunButton
        // 
        this.ScriptRunButton.Image = global::LORBELIX.Properties.Resources._32x32_script;
        resources.ApplyResources(this.ScriptRunButton, "ScriptRunButton");
        this.ScriptRunButton.Name = "ScriptRunButton";
        this.ScriptRunButton.Click += new System.EventHandler(this.ScriptRunButton_Click);
        // 
        // AutomationTab
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.ScriptRunButton);
        this.Controls.Add(this.ScriptEditButton);
        this.Controls.Add(this.ScriptNewButton);
        this.Controls.Add(this.scriptClearOutputButton);
        this.Controls.Add(this.scriptRunCommandButton);
        this.Controls.Add(this.scriptRunCommandText);
        this.Controls.Add(this.labelControl1);
        this.Controls.Add(this.scriptOutputMemo);
        this.Controls.Add(this.barDockControlLeft);
        this.Controls.Add(this.barDockControlRight);
        this.Controls.Add(this.barDockControlBottom);
        this.Controls.Add(this.barDockControlTop);
        this.Name = "AutomationTab";
        resources.ApplyResources(this, "$this");
        this.Load += new System.EventHandler(this.AutomationTab_Load);
        ((System.ComponentModel.ISupportInitialize)(this.scriptOutputMemo.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.scriptRunCommandText.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.popupMenuScripts)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

      private DevExpress.XtraEditors.MemoEdit scriptOutputMemo;
      private DevExpress.XtraEditors.LabelControl labelControl1;
      private DevExpress.XtraEditors.TextEdit scriptRunCommandText;
      private DevExpress.XtraEditors.SimpleButton scriptRunCommandButton;
      private DevExpress.XtraEditors.SimpleButton scriptClearOutputButton;
      private DevExpress.XtraBars.PopupMenu popupMenuScripts;
      private System.Windows.Forms.OpenFileDialog openScriptFileDialog;
      private DevExpress.XtraEditors.DropDownButton ScriptNewButton;
      private DevExpress.XtraEditors.SimpleButton ScriptEditButton;
      private DevExpress.XtraEditors.SimpleButton ScriptRunButton;
      private DevExpress.XtraBars.BarManager barManager1;
      private DevExpress.XtraBars.BarDockControl barDockControlTop;
      private DevExpress.XtraBars.BarDockControl barDockControlBottom;
      private DevExpress.XtraBars.BarDockControl barDockControlLeft;
      private DevExpress.XtraBars.BarDockControl barDockControlRight;
  }
}
