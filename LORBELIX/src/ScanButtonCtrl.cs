/*
 * A user control wrapping one image button that shows the scan label painted onto its bitmap, with
 * a second bitmap swapped in while the pointer is over it. Setting Text rebuilds both bitmaps from
 * the resource images and draws the text onto each. The mouse handlers only switch between those
 * two cached bitmaps. Clicks on the inner button are re-raised as this control's own Click, except
 * while a job is running.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LORBELIX
{
    public class ScanButtonCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        private Bitmap scanImage;
        private Bitmap scanHoverImage;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton simpleButtonScan;

        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                base.Text = value;

                // http://stackoverflow.com/questions/149608/c-sharp-graphics-and-why-some-brushes-are-graphics-brushes-and-others-are-system
                if (scanImage != null) scanImage.Dispose();
                if (scanHoverImage != null) scanHoverImage.Dispose();
                scanImage = new Bitmap(Properties.Resources._130x65_scan);
                scanHoverImage = new Bitmap(Properties.Resources._130x65_scan_hover);
                using (Graphics gfx = Graphics.FromImage(scanImage))
                using (Graphics gfx2 = Graphics.FromImage(scanHoverImage))
                using (Font family = new Font(DefaultFont, FontStyle.Bold))
                using (Font font = CommonUI.UIUtility.ScaleFontToDPI(family))
                using (StringFormat sf = new StringFormat())
                {
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    // Text is centred in the area right of the 52-pixel icon strip, leaving 7
                    // pixels at the right edge; a 130-wide button gives a box 71 pixels wide
                    // starting at x 52.
                    Rectangle rect = new Rectangle(52, 0,
                                                   simpleButtonScan.Width - 52 - 7,
                                                   simpleButtonScan.Height);

                    gfx.DrawString(value, font, Brushes.White, rect, sf);
                    gfx2.DrawString(value, font, Brushes.White, rect, sf);
                }

                // The normal image is shown after every change, even if the pointer is over the
                // button at that moment.
                simpleButtonScan.Image = scanImage;
            }
        }

        public ScanButtonCtrl()
        {
            InitializeComponent();
            // When UI.Exists is false the constructor stops here, so no label is drawn and both
            // cached bitmaps stay null.
            if (!UI.Exists)
                return;
            Text = Common.Resources.Messages.UI_Scan.ToUpper();
        }

        private void simpleButtonScan_MouseEnter(object sender, EventArgs e)
        {
            simpleButtonScan.Image = scanHoverImage;
        }

        private void simpleButtonScan_MouseLeave(object sender, EventArgs e)
        {
            simpleButtonScan.Image = scanImage;
        }

        private void simpleButtonScan_Click(object sender, EventArgs e)
        {
            // Clicks are dropped while a job is recorded as running; otherwise base.OnClick raises
            // this control's Click event for its subscribers.
            if (Common.JobBase.currentRunningJob != null)
                return;
            base.OnClick(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanButtonCtrl));
            simpleButtonScan = new DevExpress.XtraEditors.SimpleButton();
            SuspendLayout();
            // 
            // simpleButtonScan
            // 
            simpleButtonScan.Appearance.Image = Properties.Resources._130x65_scan;
            simpleButtonScan.Appearance.Options.UseImage = true;
            resources.ApplyResources(simpleButtonScan, "simpleButtonScan");
            simpleButtonScan.Image = Properties.Resources._130x65_scan;
            simpleButtonScan.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            simpleButtonScan.Name = "simpleButtonScan";
            simpleButtonScan.Click += new EventHandler(simpleButtonScan_Click);
            simpleButtonScan.MouseEnter += new EventHandler(simpleButtonScan_MouseEnter);
            simpleButtonScan.MouseLeave += new EventHandler(simpleButtonScan_MouseLeave);
            // 
            // ScanButtonCtrl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(simpleButtonScan);
            Name = "ScanButtonCtrl";
            ResumeLayout(false);
        }
    }
}
