namespace LORBELIX {
  using System.Drawing;
  using System.Windows.Forms;
  using CommonUI;
  using Common;
  using Properties;

  /// <summary>
  /// Routes messages raised through Report to the main form's status bar and, depending on per-kind
  /// flags, to a modal message box. RegisterReportingEvents attaches one handler per kind. Each
  /// handler gives Report_EventHandler a colour-specific status writer, a message-box method and
  /// its popup flag. The status writer always runs first. The message then goes either to a
  /// notification anchored at the status item, or to a dialog whose answer is stored in
  /// PopupResult.
  /// </summary>
  public static class StatusString {
    /// <summary>
    /// Holds the answer from the last dialog; volatile because it is written from marshalled calls
    /// on another thread.
    /// </summary>
    public static volatile DialogResult PopupResult = DialogResult.OK;
    public static volatile Control PopupParentWindow = null;
    /// <summary>
    /// With the defaults, only errors and successes open a dialog; info and warnings get a status
    /// line and a notification.
    /// </summary>
    public static volatile bool PopupMessages = false;
    public static volatile bool PopupErrors = true;
    public static volatile bool PopupWarnings = false;
    public static volatile bool PopupSuccess = true;

    #region Display Message Additions

    private static void Add(string a_Text) {
      if (!UI.Exists || !UI.AppForm.Visible) {
        return;
      }

      // Info text is drawn in the status item's current background colour.
      AddColour(a_Text, UI.AppForm.StatusMessage.Appearance.BackColor);
    }

    private static void AddError(string a_Text) {
      if (!UI.Exists || !UI.AppForm.Visible) {
        return;
      }

      AddColour(a_Text, Color.FromArgb(255, 60, 50));
    }

    private static void AddWarning(string a_Text) {
      if (!UI.Exists || !UI.AppForm.Visible) {
        return;
      }

      AddColour(a_Text, Color.FromArgb(180, 200, 0));
    }

    private static void AddSuccess(string a_Text) {
      if (!UI.Exists || !UI.AppForm.Visible) {
        return;
      }

      AddColour(a_Text, Color.FromArgb(40, 180, 40));
    }

    private static void AddColour(string a_Text, Color colour) {
      // Shared by the four writers. It repeats their visibility check and also skips when the
      // status item is missing.
      if (!UI.Exists || !UI.AppForm.Visible || UI.AppForm.StatusMessage == null) {
        return;
      }

      if (Common.EngineHandler.InvokeRequired) {
        // Re-enters on the UI thread; queued calls keep the order in which messages arrived.
        Common.EngineHandler.BeginInvoke((System.Action)(() => { AddColour(a_Text, colour); }));
        return;
      }

      UI.AppForm.StatusMessage.Strings.Insert(0, a_Text);
      // Newest text goes to index 0 and the oldest entries are trimmed from the end. With a
      // setting of 3 and four entries, the last one is removed.
      while (UI.AppForm.StatusMessage.Strings.Count > Settings.Default.Global_Status_MessageCount) {
        UI.AppForm.StatusMessage.Strings.RemoveAt(UI.AppForm.StatusMessage.Strings.Count - 1);
      }

      // Texts under 83 characters are kept whole. A 100-character text becomes its first 80
      // characters plus "...", 83 in total.
      var shortText = (a_Text.Length < 80 + "...".Length) ? a_Text : a_Text.Substring(0, 80) + "...";
      UI.AppForm.StatusMessage.Caption = shortText;
      UI.AppForm.StatusMessage.Appearance.ForeColor = colour;

    }

    private static void ShowNotification(string message) {
      if (!UI.Exists || !UI.AppForm.Visible) {
        return;
      }

      if (Common.EngineHandler.InvokeRequired) {
        Common.EngineHandler.BeginInvoke((System.Action)(() => { ShowNotification(message); }));
        return;
      }
      var rect = UI.AppForm.StatusMessage.Links[0].Bounds;
      var statusBarRect = UI.AppForm.StatusBar.Bounds;
      // Adds the status bar's origin to the status link's offset inside it, then converts the
      // result to screen coordinates. Example: a bar at (0,700) and a link at (12,4) give client
      // point (12,704).
      var messagePoint = UI.AppForm.PointToScreen(new Point(statusBarRect.X + rect.X, statusBarRect.Y + rect.Y));
      StatusMessageDialog.ShowMessage(messagePoint, message);
    }

    #endregion

    /// <summary>
    /// Attaching twice would make each report run twice, so pair each call with
    /// UnregisterReportingEvents.
    /// </summary>
    public static void RegisterReportingEvents() {
      Report.OnInfoEvent += Report_OnInfoEvent;
      Report.OnErrorEvent += Report_OnErrorEvent;
      Report.OnWarningEvent += Report_OnWarningEvent;
      Report.OnSuccessEvent += Report_OnSuccessEvent;
    }

    public static void UnregisterReportingEvents() {
      Report.OnInfoEvent -= Report_OnInfoEvent;
      Report.OnErrorEvent -= Report_OnErrorEvent;
      Report.OnWarningEvent -= Report_OnWarningEvent;
      Report.OnSuccessEvent -= Report_OnSuccessEvent;
    }

    #region Message Popups

    private static void Report_OnInfoEvent(object sender, Report.ReportArgs e) {
      // Info messages that pop up use the information-icon box that ShowSuccess shows.
      Report_EventHandler(e, Add, ShowSuccess, PopupMessages);
    }

    private static void Report_OnErrorEvent(object sender, Report.ReportArgs e) {
      Report_EventHandler(e, AddError, ShowError, PopupErrors);
    }

    private static void Report_OnWarningEvent(object sender, Report.ReportArgs e) {
      Report_EventHandler(e, AddWarning, ShowWarning, PopupWarnings);
    }


    private static void Report_OnSuccessEvent(object sender, Report.ReportArgs e) {
      Report_EventHandler(e, AddSuccess, ShowSuccess, PopupSuccess);
    }

    private delegate DialogResult ShowMessageHandler(IWin32Window a_Owner, string a_Text);

    private delegate void StatusStringHandler(string str);

    private static void Report_EventHandler(Report.ReportArgs e, StatusStringHandler setStatusString,
    ShowMessageHandler popupMessage, bool popup) {
      setStatusString.Invoke(e.Message);

      // Quiet reports, and kinds whose flag is off, get the small notification instead of a
      // dialog.
      if (!popup || e.Quiet) {
        ShowNotification(e.Message);
        return;
      }

      // Notify through dialog
      if (PopupParentWindow != null && Common.EngineHandler.InvokeRequired) {
        // With a parent window set, the dialog is shown through EngineHandler when needed. With no
        // parent, it opens on the calling thread.
        Common.EngineHandler.Invoke((System.Action)(() => { PopupResult = popupMessage.Invoke(PopupParentWindow, e.Message); }));
        return;
      }
      PopupResult = popupMessage.Invoke(PopupParentWindow, e.Message);
    }


    /// <summary>
    /// Each short overload uses Application.ProductName as the caption and shows a single OK
    /// button.
    /// </summary>
    private static DialogResult ShowSuccess(IWin32Window a_Owner, string a_Text) {
      return ShowSuccess(a_Owner, a_Text, Application.ProductName);
    }


    private static DialogResult ShowSuccess(IWin32Window a_Owner, string a_Text, string a_Caption) {
      return MessageBox.Show(a_Owner, a_Text, a_Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private static DialogResult ShowWarning(string a_Text) {
      return ShowWarning((IWin32Window)null, a_Text, Application.ProductName);
    }

    private static DialogResult ShowWarning(IWin32Window a_Owner, string a_Text) {
      return ShowWarning(a_Owner, a_Text, Application.ProductName);
    }

    private static DialogResult ShowWarning(IWin32Window a_Owner, string a_Text, string a_Caption) {
      return MessageBox.Show(a_Owner, a_Text, a_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    private static DialogResult ShowError(IWin32Window a_Owner, string a_Text) {
      return ShowError(a_Owner, a_Text, Application.ProductName);
    }

    private static DialogResult ShowError(IWin32Window a_Owner, string a_Text, string a_Caption) {
      return MessageBox.Show(a_Owner, a_Text, a_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    #endregion
  }
}
