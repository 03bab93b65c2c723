/*
 * Provides the scripting tab: a read-only output box, a one-line command box with method-name
 * completion, and buttons to create, edit and run a script file. The current script path lives in
 * Settings.Default.Scripting_File_EditScript. The new-script dialog, the browse dialog and the
 * recent-files menu write that path, while updateUI, the editor launch, the run button and the
 * startup-script item read it. Recent paths are kept newest first in
 * Settings.Default._RecentScripts and are trimmed by AddScriptToRecent. Script output reaches the
 * memo through LogMessage, which the Load handler passes to ScriptManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace LORBELIX {
  using Common;
  using DevExpress.Utils.Menu;
  using DevExpress.XtraBars;
  using DevExpress.XtraBars.Ribbon;
  using DevExpress.XtraEditors;
  using Properties;

  public partial class AutomationTab : BaseTab {
    public AutomationTab() {
      InitializeComponent();

      // Runs after InitializeComponent, because barManager1 and components exist only once that
      // call has built them.
      barManager1.Controller = CommonUI.UIUtility.GetBarAndDockingController(components);

      scriptOutputMemo.Properties.Appearance.Font = (Font)CommonUI.UIUtility.ScaleFontToDPI(scriptOutputMemo.Properties.Appearance.Font);
      System.Windows.Forms.AutoCompleteStringCollection source = new System.Windows.Forms.AutoCompleteStringCollection();
      // Completion suggestions are taken once, when the tab is constructed; method names that
      // ScriptManager reports later are not offered.
      source.AddRange(ScriptManager.GetMethodNames().ToArray());

      (scriptRunCommandText.MaskBox).AutoCompleteSource = AutoCompleteSource.CustomSource;
      (scriptRunCommandText.MaskBox).AutoCompleteMode = AutoCompleteMode.SuggestAppend;
      (scriptRunCommandText.MaskBox).AutoCompleteCustomSource = source;
    }

    private void AutomationTab_Load(object sender, EventArgs e) {
      // Logging is attached only when UI.Exists; without it, script output never reaches the memo.
      if (UI.Exists) {
        ScriptManager.EnableLogging(LogMessage);
      }
      updateUI();
    }

    private void updateUI() {
      // Edit and Run both need an existing file on disk. An empty or unset path, or a file that
      // has since been deleted, disables both buttons.
      var enabledButtons = System.IO.File.Exists(Settings.Default.Scripting_File_EditScript);
      ScriptEditButton.Enabled = enabledButtons;
      ScriptRunButton.Enabled = enabledButtons;
    }

    /// <summary>
    /// Can be called from any thread. When Common.EngineHandler reports that a switch is needed,
    /// the call re-posts itself and returns, and the re-posted call does the appending.
    /// </summary>
    private void LogMessage(string message) {
      if (Common.EngineHandler.InvokeRequired) {
        Common.EngineHandler.BeginInvoke(new System.Action(() => { LogMessage(message); }));
        return;
      }
      scriptOutputMemo.Text += message;
      scriptOutputMemo.Text += "\r\n";
      // Moving the caret to the end and scrolling keeps the newest line in view after each append.
      scriptOutputMemo.SelectionStart = scriptOutputMemo.Text.Length;
      scriptOutputMemo.ScrollToCaret();
      scriptOutputMemo.Refresh();
    }
    #region Events

    /// <summary>
    /// Keeps the recent list newest first and capped at Global_MaxRecentFiles. A path already
    /// present is left where it is. Example with a cap of 3: [a,b,c] plus d becomes [d,a,b,c], and
    /// the loop then drops c to give [d,a,b]; adding b again changes nothing.
    /// </summary>
    private void AddScriptToRecent(string scriptPath) {
      if (Settings.Default._RecentScripts == null) {
        Settings.Default._RecentScripts = new System.Collections.Specialized.StringCollection();
      }
      if (!Settings.Default._RecentScripts.Contains(scriptPath)) {
        Settings.Default._RecentScripts.Insert(0, scriptPath);
      }
      while (Settings.Default._RecentScripts.Count > Settings.Default.Global_MaxRecentFiles) {
        Settings.Default._RecentScripts.RemoveAt(Settings.Default._RecentScripts.Count - 1);
      }
    }
    #endregion
    private void ScriptRunButton_Click(object sender, EventArgs e) {
      ScriptManager.RunScriptFile(Settings.Default.Scripting_File_EditScript);
    }

    private void ScriptEditButton_Click(object sender, EventArgs e) {
      EditScript();
    }

    private void EditScript() {
      // Open script in external editor
      try {
        System.Diagnostics.Process process = new System.Diagnostics.Process();
        process.StartInfo.FileName = Settings.Default.Paths_ScriptEditor;
        // The path is wrapped in quotes so that a path containing spaces reaches the editor as a
        // single argument.
        process.StartInfo.Arguments = "\"" + Settings.Default.Scripting_File_EditScript + "\"";
        process.Start();
      } catch (System.Exception ex) {
        // Start failures, such as an unset or missing editor path, are turned into a Report error
        // instead of escaping the click handler.
        Report.Error(Common.Resources.Errors.Exception, ex.Message);
      }
    }

    private void ScriptNewButton_Click(object sender, EventArgs e) {
      System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
      dialog.FileName = "MyScript";
      dialog.CheckPathExists = true;
      dialog.AddExtension = true;
      dialog.DefaultExt = "script";
      dialog.InitialDirectory = Paths.ScriptDataPath;
      dialog.Filter = CommonUI.Properties.Resources.ScriptFileFilter;
      dialog.ValidateNames = true;

      if (dialog.ShowDialog() == DialogResult.OK) {
        try {
          string scriptPath = dialog.FileName;
          // Writing an empty string creates the file, or empties it if the user chose an existing
          // file and confirmed the overwrite.
          System.IO.File.WriteAllText(scriptPath, string.Empty);
          Settings.Default.Scripting_File_EditScript = scriptPath;
          AddScriptToRecent(Settings.Default.Scripting_File_EditScript);
          EditScript();
        } catch (System.Exception ex) {
          Report.Error(Common.Resources.Errors.Exception, ex.Message);
        }
      }
      // Runs whether the dialog was accepted or cancelled, so the Edit and Run buttons always
      // match the current path.
      updateUI();
    }

    /// <summary>
    /// Wired to CheckedChanged, so it fires on checking or unchecking. The item's Tag carries the
    /// full path that the menu builder stored.
    /// </summary>
    private void recentScriptItemClick(object sender, ItemClickEventArgs e) {
      Settings.Default.Scripting_File_EditScript = e.Item.Tag as string;
      updateUI();
    }

    /// <summary>
    /// Rebuilds the drop-down from scratch each time it opens. ClearLinks drops the previous links
    /// first, so entries are never duplicated.
    /// </summary>
    private void popupMenuScripts_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e) {
      popupMenuScripts.ClearLinks();

      DevExpress.XtraBars.BarButtonItem ba1 = new DevExpress.XtraBars.BarButtonItem();
      ba1.Caption = Common.Resources.Messages.UI_Browse;
      ba1.ItemClick += recentScriptBrowseClick;
        popupMenuScripts.ItemLinks.Add(ba1, false);
      ba1 = new DevExpress.XtraBars.BarButtonItem();
      ba1.Caption = Common.Resources.Messages.SetStartupScript;
      ba1.ItemClick += setAsStartupClick;
      // Setting a startup script only makes sense for a file that exists, so this item is disabled
      // otherwise.
      ba1.Enabled = System.IO.File.Exists(Settings.Default.Scripting_File_EditScript);
      popupMenuScripts.ItemLinks.Add(ba1, false);

      // With no recent list yet, the menu holds only the two fixed items.
      if (Settings.Default._RecentScripts == null) {
        return;
      }

      bool first = true;
      foreach (string file in Settings.Default._RecentScripts) {
        // Paths whose file no longer exists are hidden from the menu but stay in the stored list.
        if (System.IO.File.Exists(file)) {
          DevExpress.XtraBars.BarCheckItem menuItem = new DevExpress.XtraBars.BarCheckItem();
          menuItem.Caption = System.IO.Path.GetFileNameWithoutExtension((string)file);
          menuItem.Tag = file;
          if (file == Settings.Default.Scripting_File_EditScript) {
            // The checked state is set before the handler is attached, so marking the current
            // script does not fire recentScriptItemClick.
            menuItem.Checked = true;
          }
          menuItem.CheckedChanged += recentScriptItemClick;
          // Only the first listed file starts a new group, which separates the recent files from
          // the two fixed items.
          popupMenuScripts.ItemLinks.Add(menuItem).BeginGroup = first;
          first = false;
        }
      }
    }

    private void setAsStartupClick(object sender, ItemClickEventArgs e) {
      Settings.Default.Scripting_File_Startup = Settings.Default.Scripting_File_EditScript;
      // Saves the settings right away, so the startup choice persists; edits made by the other
      // handlers are not saved here.
      Settings.Default.Save();
    }

    private void recentScriptBrowseClick(object sender, ItemClickEventArgs e) {
      // Preselects the current script. The dialog falls back to Paths.ScriptDataPath only when
      // there is no current path.
      openScriptFileDialog.FileName = Settings.Default.Scripting_File_EditScript;
      if (string.IsNullOrWhiteSpace(openScriptFileDialog.FileName)) {
        openScriptFileDialog.InitialDirectory = Paths.ScriptDataPath;
      }
      DialogResult result = openScriptFileDialog.ShowDialog();
      if (result == DialogResult.OK) {
        Settings.Default.Scripting_File_EditScript = openScriptFileDialog.FileName;
        // The chosen folder becomes Paths.ScriptDataPath, which the new-script dialog later uses
        // as its starting folder.
        Paths.ScriptDataPath = System.IO.Path.GetDirectoryName((openScriptFileDialog.FileName));
        AddScriptToRecent(Settings.Default.Scripting_File_EditScript);
      }
      updateUI();
    }
    private void scriptClearOutputButton_Click(object sender, EventArgs e) {
      scriptOutputMemo.Text = string.Empty;
    }

    private void scriptRunCommandButton_Click(object sender, EventArgs e) {
      RunCommand();
    }

    private void RunCommand() {
      // The text is left in the box after running, so the same command can be run again.
      ScriptManager.RunScript(scriptRunCommandText.Text);
    }
    private void scriptRunCommandText_KeyDown(object sender, KeyEventArgs e) {
      // Pressing Return runs the command, just as the button does.
      if (e.KeyCode == Keys.Return) {
        RunCommand();
      }
    }
  }
}
