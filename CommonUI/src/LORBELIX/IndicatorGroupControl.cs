/*
 * Shows up to five icon labels along the top right of a group panel; each carries a super tip and
 * an optional one-item context menu. AddIndicator fills the labels in order from a running count,
 * and ClearIndicators resets that count and hides all five labels. On every size change the labels
 * are laid out right to left from the panel's right edge, so the first label added sits at the far
 * right.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;

namespace LORBELIX
{
    public class IndicatorGroupControl : GroupControl
    {
        /// <summary>
        /// Counts additions since the last clear; it is used modulo 5, so it may grow past the
        /// number of labels.
        /// </summary>
        private int NumIndicators;
        private System.ComponentModel.IContainer components;
        private LabelControl indicator5;
        private LabelControl indicator4;
        private LabelControl indicator3;
        private LabelControl indicator2;
        private LabelControl indicator1;

        public IndicatorGroupControl()
        {
            InitializeComponent();
            // Hides all five labels at construction, whatever state the designer resources gave
            // them.
            ClearIndicators();
        }

        public void ClearIndicators()
        {
            NumIndicators = 0;

            indicator1.Appearance.Image = null;
            indicator1.ContextMenu = null;
            indicator1.Visible = false;

            indicator2.Appearance.Image = null;
            indicator2.ContextMenu = null;
            indicator2.Visible = false;

            indicator3.Appearance.Image = null;
            indicator3.ContextMenu = null;
            indicator3.Visible = false;

            indicator4.Appearance.Image = null;
            indicator4.ContextMenu = null;
            indicator4.Visible = false;

            indicator5.Appearance.Image = null;
            indicator5.ContextMenu = null;
            indicator5.Visible = false;
        }

        private LabelControl GetIndicator(int idx)
        {
            // Wraps the count, so a sixth AddIndicator (count 5) reuses indicator1 and replaces
            // its icon and tip.
            idx %= 5;

            switch (idx)
            {
                case 0:
                    return indicator1;
                case 1:
                    return indicator2;
                case 2:
                    return indicator3;
                case 3:
                    return indicator4;
                case 4:
                    return indicator5;
            }
            // Reached only for a negative idx, which the count never produces since it only
            // increases from zero.
            return null;
        }

        public void AddIndicator(Image icon, string caption, string text, EventHandler menuHandler, string menuItemText)
        {
            LabelControl indicator = GetIndicator(NumIndicators);

            // Set up the icon.
            indicator.Appearance.Image = icon;

            CommonUI.UIUtility.SetSuperTip(indicator, caption, text);

            indicator.Visible = true;

            // Set up the context menu.
            if (menuHandler != null && !String.IsNullOrEmpty(menuItemText))
            {
                indicator.ContextMenu = new System.Windows.Forms.ContextMenu();
                indicator.ContextMenu.MenuItems.Add(menuItemText, menuHandler);
            }

            NumIndicators++;
        }

        /// <summary>
        /// Positions all five labels, including hidden ones, so a label's slot does not depend on
        /// how many are showing.
        /// </summary>
        private void IndicatorGroupControl_SizeChanged(object sender, EventArgs e)
        {
            // Adjust the layout based on the new containing control size.
            indicator1.Location = new System.Drawing.Point(Size.Width - indicator1.Size.Width - indicator1.Margin.Right, indicator1.Margin.Top);
            // Each label is placed left of the previous one by its own width plus right margin;
            // with width 200 and labels 16 wide with right margin 3, indicator1 is at X 181 and
            // indicator2 at 181 - 19 = 162.
            indicator2.Location = new System.Drawing.Point(indicator1.Location.X - indicator2.Size.Width - indicator2.Margin.Right, indicator2.Margin.Top);
            indicator3.Location = new System.Drawing.Point(indicator2.Location.X - indicator3.Size.Width - indicator3.Margin.Right, indicator3.Margin.Top);
            indicator4.Location = new System.Drawing.Point(indicator3.Location.X - indicator4.Size.Width - indicator4.Margin.Right, indicator4.Margin.Top);
            indicator5.Location = new System.Drawing.Point(indicator4.Location.X - indicator5.Size.Width - indicator5.Margin.Right, indicator5.Margin.Top);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorGroupControl));
            this.indicator5 = new DevExpress.XtraEditors.LabelControl();
            this.indicator4 = new DevExpress.XtraEditors.LabelControl();
            this.indicator3 = new DevExpress.XtraEditors.LabelControl();
            this.indicator2 = new DevExpress.XtraEditors.LabelControl();
            this.indicator1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // indicator5
            // 
            resources.ApplyResources(this.indicator5, "indicator5");
            this.indicator5.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.indicator5.Name = "indicator5";
            // 
            // indicator4
            // 
            resources.ApplyResources(this.indicator4, "indicator4");
            this.indicator4.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.indicator4.Name = "indicator4";
            // 
            // indicator3
            // 
            resources.ApplyResources(this.indicator3, "indicator3");
            this.indicator3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.indicator3.Name = "indicator3";
            // 
            // indicator2
            // 
            resources.ApplyResources(this.indicator2, "indicator2");
            this.indicator2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.indicator2.Name = "indicator2";
            // 
            // indicator1
            // 
            resources.ApplyResources(this.indicator1, "indicator1");
            this.indicator1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.indicator1.Name = "indicator1";
            // 
            // IndicatorGroupControl
            // 
            this.Controls.Add(this.indicator5);
            this.Controls.Add(this.indicator4);
            this.Controls.Add(this.indicator3);
            this.Controls.Add(this.indicator2);
            this.Controls.Add(this.indicator1);
            resources.ApplyResources(this, "$this");
            this.SizeChanged += new System.EventHandler(this.IndicatorGroupControl_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
