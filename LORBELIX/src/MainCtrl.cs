/*
 * Hosts the current tab in the first panel of a splitter and the scanner hardware panes in the
 * second, with a menu bar on the right that carries the scanner buttons. Init must be called after
 * construction to hand the bar manager and splitter to the hardware control.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Common;
using CommonUI;
using DevExpress.XtraBars;

namespace LORBELIX
{
    public partial class MainCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        public MainCtrl()
        {
            InitializeComponent();
            barManager.Controller = UIUtility.GetBarAndDockingController(components);
        }

        public void SetCurrentTab(XtraUserControl tab)
        {
            // The stored index uses exact type matches: 0, 1 and 2 for the three known tabs, and 3
            // for any other type, subclasses included.
            if (tab.GetType() == typeof(GettingStartedTab)) Common.Properties.Settings.Default._Current_UI_Tab = 0;
            else if (tab.GetType() == typeof(ScannerTab)) Common.Properties.Settings.Default._Current_UI_Tab = 1;
            else if (tab.GetType() == typeof(ProjectTab)) Common.Properties.Settings.Default._Current_UI_Tab = 2;
            else Common.Properties.Settings.Default._Current_UI_Tab = 3;

            SuspendLayout();
            mainSplitter.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            mainSplitter.SetPanelBorderStyle(DevExpress.XtraEditors.Controls.BorderStyles.Default);
            // Whatever sits first in Panel1 is cast to BaseTab and notified before it is removed.
            if (mainSplitter.Panel1.Controls.Count > 0) ((BaseTab)mainSplitter.Panel1.Controls[0]).OnSuspendLayout();
            mainSplitter.Panel1.Controls.Clear();
            mainSplitter.Panel1.Controls.Add(tab);
            tab.Dock = DockStyle.Fill;
            tab.BorderStyle = BorderStyle.None;
            ResumeLayout(true);
        }


        private void mainSplitter_Resize(object sender, EventArgs e)
        {
            if (UI.AppForm == null) return;
            // Keeps the tab panel at least half the form's width, a limit that can stop
            // HardwareCtrl's requested splitter position from being taken.
            mainSplitter.Panel1.MinSize = UI.AppForm.Width / 2;
        }

        public bool MenuBarVisible
        {
            get { return mainBar.Visible; }
            set
            {
                // Unchanged values skip the relayout. The hardware panes are relaid because they
                // are shown only while this bar is visible.
                if (mainBar.Visible == value)
                    return;

                mainBar.Visible = value;

                hardwareCtrl.UpdateUI();
            }
        }

        #region Initialization

        public void Init()
        {
            this.hardwareCtrl.Init(barManager, mainSplitter);
        }

        #endregion Initialization
    }
}
