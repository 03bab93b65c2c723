/*
 * Hosts an image exposed through getImage and ties it to one static XtraBox and one static zoom
 * factor that every ImageCtrl instance shares. Entering the control, its inner group panel or its
 * drop-down button refreshes the button icon from XtraBox.config, shows the button and starts a
 * timer. Mouse moves and wheel turns show the shared box for this control. Each timer tick checks
 * that the control is still visible and under the cursor; if not, it stops the timer, hides the
 * box when the box points at this control, and hides the button and its menu. The menu is rebuilt
 * each time it opens, and its check items write XtraBox.config and XtraBox.largeSize, which all
 * instances then read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Common.Resources;

namespace CommonUI
{
    public class ImageCtrl : XtraUserControl
    {
        private IContainer components;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu popupMenuViewWindow;
        private GroupControl groupControl2;
        private DropDownButton dropDownViewWindow;
        private BarButtonItem barButtonItem2;
        private Timer timer;

        public float preZoom = 1;
        /// <summary>
        /// Static, so only the first ImageCtrl ever constructed creates it, passing itself and
        /// CONFIG.ZOOM; later instances reuse that box through Show(this) and Hide(this).
        /// </summary>
        private static XtraBox xtraBox = null;

        /// <summary>
        /// Shared by all instances, so a wheel turn over one control changes the zoom seen through
        /// every other one.
        /// </summary>
        public static float zoom = 1;

        /// <summary>
        /// Returns BackgroundImage unless a subclass overrides it.
        /// </summary>
        public virtual System.Drawing.Image getImage()
        {
            return this.BackgroundImage;
        }

        public ImageCtrl()
        {
            InitializeComponent();
            barManager1.Controller = UIUtility.GetBarAndDockingController(this.components);          
            // After this check xtraBox is non-null for every instance, which lets the wheel
            // handler call Show without testing for null.
            if (xtraBox == null)
            {
                xtraBox = new XtraBox(this,XtraBox.CONFIG.ZOOM);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Stopping the timer first keeps OnTimedEvent from ticking against a control that is
            // being torn down.
            timer.Stop();
            if (xtraBox != null)
                xtraBox.Hide(this);
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        void ImageCtrl_OnMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A standard wheel notch of 120 adds 120/3000 = 0.04, so five notches take zoom from 1
            // to 1.2; a downward notch of -120 from 1 gives 0.96, which is raised back to 1 below.
            zoom = zoom + e.Delta/3000f;
            if (zoom < 1)
            {
                zoom = 1;
            }
            xtraBox.Show(this);
        }

        void ImageCtrl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (xtraBox != null)
            {
                xtraBox.Show(this);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            if (xtraBox != null && xtraBox.Visible)
            {
                // Repaints the shared box while it is visible, so its contents follow the
                // repainted background.
                xtraBox.Invalidate();
            }
            base.OnPaintBackground(pe);
        }

        private void OnTimedEvent(Object sender, EventArgs e)
        {
            // Polls rather than relying on MouseLeave, because the cursor can move between this
            // control, groupControl2 and the button without truly leaving.
            if (this.Visible == false || MouseWithinBounds() == false)
            {
                timer.Stop();               
                // Hides the box only when it points at this control, so a tick here cannot close a
                // box that another ImageCtrl is currently using.
                if (xtraBox != null && xtraBox.imageCtrl == this)      //Point to this image                                   
                    xtraBox.Hide(this);
                
                this.dropDownViewWindow.Visible = false;
                this.popupMenuViewWindow.HidePopup();
            }
        }

        private bool MouseWithinBounds()
        {
            // Tests a 1x1 rectangle at the cursor's screen position against the client area in
            // screen coordinates; for a client area at (100,100) of size 50x50, a cursor at
            // (149,149) is inside and one at (150,150) is not.
            var bound = new System.Drawing.Rectangle(System.Windows.Forms.Control.MousePosition.X, System.Windows.Forms.Control.MousePosition.Y,1,1);
            return RectangleToScreen(ClientRectangle).IntersectsWith(bound);
        }

        void button_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (sender == null)
            {
                return;
            }
            BarCheckItem button = new BarCheckItem();
            // Only an exact BarCheckItem passes; the new instance is created only to obtain that
            // type.
            if (sender.GetType()==button.GetType())
            {
                button = sender as BarCheckItem;
                // Items are identified by caption text, so the captions set in the BeforePopup
                // handler must match these Messages entries.
                if (button.Caption == Messages.UI_LargeWindow)
                {
                    // The large-window toggle is copied whether it is checked or unchecked.
                    XtraBox.largeSize = button.Checked;
                }
                else if (button.Checked)
                {
                    if (button.Caption == Messages.UI_Zoom)
                    {
                        XtraBox.config = XtraBox.CONFIG.ZOOM;
                    }
                    else if (button.Caption == Messages.UI_Lines)
                    {
                        XtraBox.config = XtraBox.CONFIG.LINE;
                    }
                    else if (button.Caption == Messages.UI_None)
                    {
                        XtraBox.config = XtraBox.CONFIG.NONE;
                    }
                }
            }
        }

        private void updateIcon()
        {
            // Runs on mouse enter, so the icon also reflects a config change made through another
            // instance's menu.
            switch (XtraBox.config)
            {
                case XtraBox.CONFIG.ZOOM:
                    dropDownViewWindow.Image = Properties.Resources._16x16_view_zoom;
                        break;
                case XtraBox.CONFIG.LINE:
                       dropDownViewWindow.Image = Properties.Resources._16x16_view_lines;
                        break;
                case XtraBox.CONFIG.NONE:
                     dropDownViewWindow.Image = Properties.Resources._16x16_view_none;
                         break;
            }
        }
        private void dropDownViewWindow_Click(object sender, EventArgs e)
        {
            this.popupMenuViewWindow.ShowPopup(this.PointToScreen(new System.Drawing.Point(dropDownViewWindow.Left, dropDownViewWindow.Bottom)));
        }

        private void popupMenuViewWindow_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clearing first keeps the links from building up, since four new items are created on
            // every opening.
            this.popupMenuViewWindow.ClearLinks();

            BarCheckItem buttonZoom = new BarCheckItem();
            // Zoom, Lines and None share nonzero GroupIndex 1, so checking one unchecks the
            // others; GroupIndex 0 leaves the large-window item as an independent toggle.
            buttonZoom.GroupIndex = 1;
            buttonZoom.Caption = Messages.UI_Zoom;
            buttonZoom.CheckedChanged += new ItemClickEventHandler(button_CheckedChanged);

            BarCheckItem buttonLine = new BarCheckItem();
            buttonLine.GroupIndex = 1;
            buttonLine.Caption = Messages.UI_Lines;
            buttonLine.CheckedChanged += new ItemClickEventHandler(button_CheckedChanged);

            BarCheckItem buttonNone = new BarCheckItem();
            buttonNone.GroupIndex = 1;
            buttonNone.Caption = Messages.UI_None;
            buttonNone.CheckedChanged += new ItemClickEventHandler(button_CheckedChanged);

            BarCheckItem buttonLarge = new BarCheckItem();
            buttonLarge.GroupIndex = 0;
            buttonLarge.Caption = Messages.UI_LargeWindow;
            buttonLarge.CheckedChanged += new ItemClickEventHandler(button_CheckedChanged);

            // Handlers are already attached, so setting these initial check states raises
            // button_CheckedChanged and writes the current values back to XtraBox unchanged.
            buttonLarge.Checked = XtraBox.largeSize;
            switch (XtraBox.config)
            {
                case XtraBox.CONFIG.LINE:
                    buttonLine.Checked =true;
                    break;
                case XtraBox.CONFIG.NONE:
                    buttonNone.Checked =true;
                    break;
                // Any config value other than LINE or NONE shows Zoom as checked.
                default:
                    buttonZoom.Checked = true;
                    break;
            }
            
            this.popupMenuViewWindow.AddItem(buttonZoom);
            this.popupMenuViewWindow.AddItem(buttonLine);
            this.popupMenuViewWindow.AddItem(buttonNone);
            BarItemLink button = this.popupMenuViewWindow.AddItem(buttonLarge);
            // Starts a new group so that the large-window toggle appears apart from the three view
            // choices.
            button.BeginGroup = true;
        }

        private void ImageCtrl_MouseEnter(object sender, EventArgs e)
        {
            updateIcon();
            dropDownViewWindow.Visible = true;
            // Starts the polling that later hides the button and the box once the cursor leaves.
            timer.Start();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageCtrl));
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenuViewWindow = new DevExpress.XtraBars.PopupMenu();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.dropDownViewWindow = new DevExpress.XtraEditors.DropDownButton();
            this.timer = new System.Windows.Forms.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuViewWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem2});
            this.barManager1.MaxItemId = 7;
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
            // barButtonItem2
            // 
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // popupMenuViewWindow
            // 
            this.popupMenuViewWindow.Manager = this.barManager1;
            this.popupMenuViewWindow.Name = "popupMenuViewWindow";
            this.popupMenuViewWindow.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuViewWindow_BeforePopup);
            // 
            // groupControl2
            // 
            this.groupControl2.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("groupControl2.Appearance.BackColor")));
            this.groupControl2.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("groupControl2.Appearance.BackColor2")));
            this.groupControl2.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("groupControl2.Appearance.BorderColor")));
            this.groupControl2.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("groupControl2.Appearance.ForeColor")));
            this.groupControl2.Appearance.Options.UseBackColor = true;
            this.groupControl2.Appearance.Options.UseBorderColor = true;
            this.groupControl2.Appearance.Options.UseForeColor = true;
            this.groupControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.groupControl2.Controls.Add(this.dropDownViewWindow);
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.ShowCaption = false;
            this.groupControl2.MouseEnter += new System.EventHandler(this.ImageCtrl_MouseEnter);
            this.groupControl2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageCtrl_MouseMove);
            // 
            // dropDownViewWindow
            // 
            this.dropDownViewWindow.AllowFocus = false;
            this.dropDownViewWindow.Cursor = System.Windows.Forms.Cursors.Default;
            this.dropDownViewWindow.DropDownControl = this.popupMenuViewWindow;
            resources.ApplyResources(this.dropDownViewWindow, "dropDownViewWindow");
            this.dropDownViewWindow.MenuManager = this.barManager1;
            this.dropDownViewWindow.Name = "dropDownViewWindow";
            this.dropDownViewWindow.Click += new System.EventHandler(this.dropDownViewWindow_Click);
            this.dropDownViewWindow.MouseEnter += new System.EventHandler(this.ImageCtrl_MouseEnter);
            this.dropDownViewWindow.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageCtrl_MouseMove);
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.OnTimedEvent);
            // 
            // ImageCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Name = "ImageCtrl";
            this.MouseEnter += new System.EventHandler(this.ImageCtrl_MouseEnter);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageCtrl_MouseMove);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.ImageCtrl_OnMouseWheel);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuViewWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
