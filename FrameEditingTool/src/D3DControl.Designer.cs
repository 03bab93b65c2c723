namespace FrameEditingTool
{
    partial class D3DControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.recenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.renderModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wireFrameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pointCloudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlWidgetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.axisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // RMenuStrip
            // 
            this.RMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renderModeToolStripMenuItem,
            this.axisToolStripMenuItem,
            this.controlWidgetToolStripMenuItem,
            this.toolStripSeparator1,
            this.recenterToolStripMenuItem});
            this.RMenuStrip.Name = "RMenuStrip";
            this.RMenuStrip.Size = new System.Drawing.Size(181, 120);
            // 
            // recenterToolStripMenuItem
            // 
            this.recenterToolStripMenuItem.Name = "recenterToolStripMenuItem";
            this.recenterToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.recenterToolStripMenuItem.Text = "Recenter";
            this.recenterToolStripMenuItem.Click += new System.EventHandler(this.recenterToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // renderModeToolStripMenuItem
            // 
            this.renderModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.meshToolStripMenuItem,
            this.wireFrameToolStripMenuItem,
            this.pointCloudToolStripMenuItem,
            this.textureToolStripMenuItem});
            this.renderModeToolStripMenuItem.Name = "renderModeToolStripMenuItem";
            this.renderModeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.renderModeToolStripMenuItem.Text = "Render Mode";
            // 
            // meshToolStripMenuItem
            // 
            this.meshToolStripMenuItem.Checked = true;
            this.meshToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.meshToolStripMenuItem.Name = "meshToolStripMenuItem";
            this.meshToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.meshToolStripMenuItem.Text = "Mesh";
            this.meshToolStripMenuItem.Click += new System.EventHandler(this.meshToolStripMenuItem_Click);
            // 
            // wireFrameToolStripMenuItem
            // 
            this.wireFrameToolStripMenuItem.Name = "wireFrameToolStripMenuItem";
            this.wireFrameToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.wireFrameToolStripMenuItem.Text = "Wireframe";
            this.wireFrameToolStripMenuItem.Click += new System.EventHandler(this.wireFrameToolStripMenuItem_Click);
            // 
            // pointCloudToolStripMenuItem
            // 
            this.pointCloudToolStripMenuItem.Name = "pointCloudToolStripMenuItem";
            this.pointCloudToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.pointCloudToolStripMenuItem.Text = "Point Cloud";
            this.pointCloudToolStripMenuItem.Click += new System.EventHandler(this.pointCloudToolStripMenuItem_Click);
            // 
            // textureToolStripMenuItem
            // 
            this.textureToolStripMenuItem.Name = "textureToolStripMenuItem";
            this.textureToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.textureToolStripMenuItem.Text = "Texture";
            this.textureToolStripMenuItem.Click += new System.EventHandler(this.textureToolStripMenuItem_Click);
            // 
            // D3DControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "D3DControl";
            this.Size = new System.Drawing.Size(158, 169);
            this.Load += new System.EventHandler(this.D3DControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.D3DControl_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.D3DControl_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.D3DControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.D3DControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.D3DControl_MouseUp);
            this.Resize += new System.EventHandler(this.D3DControl_Resize);
            this.RMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip RMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem recenterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renderModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem meshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wireFrameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pointCloudToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textureToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem axisToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem controlWidgetToolStripMenuItem;
    }
}
