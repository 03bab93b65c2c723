using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommonUI;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using PluggableScannerBase;

namespace PluggableScannerBaseUI
{
    /// <summary>
    /// The live view of one camera of a scanner: a menu bar that plug-ins fill, above the image that
    /// VideoManager hands to Listener until ShutDown.
    /// </summary>
    public class CameraPanel : XtraUserControl
    {
        private IContainer components;
        private BarManager barManager;
        protected Bar menuBar;
        protected CameraImageCtrl imageCtrlCamera;
        private bool listening;

        public Scanner scanner { get; private set; }
        public int cameraID { get; private set; }

        public CameraPanel(Scanner scanner, int cameraID)
        {
            this.scanner = scanner;
            this.cameraID = cameraID;

            components = new Container();
            barManager = new BarManager(components);
            menuBar = new Bar();
            imageCtrlCamera = new CameraImageCtrl();
            imageCtrlCamera.Dock = DockStyle.Fill;
            Controls.Add(imageCtrlCamera);
            barManager.Bars.Add(menuBar);
            barManager.Form = this;
            menuBar.BarName = "menuBar";
            menuBar.DockStyle = BarDockStyle.Top;
            Name = "CameraPanel";

            if (scanner != null)
                listening = VideoManager.AddListener(scanner.scannerID, cameraID, Listener);
        }

        /// <summary>Called on the UI thread with each new frame of this camera.</summary>
        protected virtual void Listener(Bitmap bmp)
        {
            imageCtrlCamera.OriginalImage = bmp;
        }

        /// <summary>Stops the frames; the panel's users call it before they let the panel go.</summary>
        public void ShutDown()
        {
            if (!listening) return;
            listening = false;
            VideoManager.RemoveListener(scanner.scannerID, cameraID, Listener);
        }

        protected override void Dispose(bool disposing)
        {
            ShutDown();
            if (disposing && components != null)
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>An ImageCtrl that shows a camera frame at full size in its zoomed background.</summary>
    public class CameraImageCtrl : ImageCtrl
    {
        /// <summary>The frame shown; VideoManager refills one bitmap, so each set repaints.</summary>
        public Image OriginalImage
        {
            get { return BackgroundImage; }
            set { BackgroundImage = value; Invalidate(); }
        }
    }
}
