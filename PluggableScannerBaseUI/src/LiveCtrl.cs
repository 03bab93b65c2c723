using System.ComponentModel;
using DevExpress.XtraBars;

namespace PluggableScannerBaseUI
{
    /// <summary>
    /// The Live pane of a scanner: a tool bar on top, whose scanner-settings button a plug-in may show and
    /// handle, above the controls that the plug-in adds.
    /// </summary>
    public class LiveCtrl : ScannerCtrl
    {
        private IContainer components;
        private BarManager barManager;
        private Bar toolBar;
        protected BarButtonItem buttonScannerSettings;

        public LiveCtrl(string scannerID) : base(scannerID)
        {
            components = new Container();
            barManager = new BarManager(components);
            toolBar = new Bar();
            buttonScannerSettings = new BarButtonItem();
            barManager.Bars.Add(toolBar);
            barManager.Form = this;
            barManager.Items.Add(buttonScannerSettings);
            toolBar.BarName = "toolBar";
            toolBar.DockStyle = BarDockStyle.Top;
            // Hidden until a plug-in that has scanner settings shows it.
            buttonScannerSettings.Caption = Properties.Resources.ScannerSettings;
            buttonScannerSettings.Glyph = Properties.Resources._16x16_camera_settings;
            buttonScannerSettings.Visibility = BarItemVisibility.Never;
            toolBar.AddItem(buttonScannerSettings);
            Name = "LiveCtrl";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }
    }
}
