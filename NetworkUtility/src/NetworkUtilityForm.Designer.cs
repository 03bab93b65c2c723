namespace NetworkUtility
{
    partial class NetworkUtilityForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkUtilityForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.comboBoxInterface = new System.Windows.Forms.ComboBox();
            this.pictureBoxStatusGreen = new System.Windows.Forms.PictureBox();
            this.pictureBoxStatusRed = new System.Windows.Forms.PictureBox();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.comboBoxPreset = new System.Windows.Forms.ComboBox();
            this.buttonTest = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelDHCPCurrentValue = new System.Windows.Forms.Label();
            this.labelCurrentIP = new System.Windows.Forms.Label();
            this.labelCurrentSubnet = new System.Windows.Forms.Label();
            this.labelCurrentGateway = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.labelDHCPValue = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelDHCP = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ipAddressControlGate = new IPAddressControlLib.IPAddressControl();
            this.label5 = new System.Windows.Forms.Label();
            this.ipAddressControlSubnet = new IPAddressControlLib.IPAddressControl();
            this.ipAddressControlIP = new IPAddressControlLib.IPAddressControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusGreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusRed)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::NetworkUtility.Properties.Resources.visual_instructions_3;
            this.pictureBox1.Location = new System.Drawing.Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(289, 286);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // buttonApply
            // 
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(194, 45);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(50, 25);
            this.buttonApply.TabIndex = 2;
            this.buttonApply.Text = "Apply";
            this.toolTip.SetToolTip(this.buttonApply, "Apply Configuration");
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // comboBoxInterface
            // 
            this.comboBoxInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInterface.FormattingEnabled = true;
            this.comboBoxInterface.Location = new System.Drawing.Point(39, 19);
            this.comboBoxInterface.Name = "comboBoxInterface";
            this.comboBoxInterface.Size = new System.Drawing.Size(149, 21);
            this.comboBoxInterface.TabIndex = 5;
            this.toolTip.SetToolTip(this.comboBoxInterface, "Choose Ethernet adapter to configure");
            this.comboBoxInterface.SelectedIndexChanged += new System.EventHandler(this.comboBoxInterface_SelectedIndexChanged);
            // 
            // pictureBoxStatusGreen
            // 
            this.pictureBoxStatusGreen.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxStatusGreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxStatusGreen.Image = global::NetworkUtility.Properties.Resources.status_green;
            this.pictureBoxStatusGreen.Location = new System.Drawing.Point(16, 20);
            this.pictureBoxStatusGreen.Name = "pictureBoxStatusGreen";
            this.pictureBoxStatusGreen.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxStatusGreen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxStatusGreen.TabIndex = 11;
            this.pictureBoxStatusGreen.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBoxStatusGreen, "Active");
            this.pictureBoxStatusGreen.Visible = false;
            // 
            // pictureBoxStatusRed
            // 
            this.pictureBoxStatusRed.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxStatusRed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxStatusRed.Image = global::NetworkUtility.Properties.Resources.status_red;
            this.pictureBoxStatusRed.Location = new System.Drawing.Point(16, 20);
            this.pictureBoxStatusRed.Name = "pictureBoxStatusRed";
            this.pictureBoxStatusRed.Size = new System.Drawing.Size(18, 18);
            this.pictureBoxStatusRed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxStatusRed.TabIndex = 10;
            this.pictureBoxStatusRed.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBoxStatusRed, "Inactive. Connect cable to connector to configure the adapter");
            this.pictureBoxStatusRed.Visible = false;
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Image = global::NetworkUtility.Properties.Resources._16x16_3D_control_widget;
            this.buttonRefresh.Location = new System.Drawing.Point(194, 17);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(50, 25);
            this.buttonRefresh.TabIndex = 9;
            this.toolTip.SetToolTip(this.buttonRefresh, "Refresh the list of adapter");
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // comboBoxPreset
            // 
            this.comboBoxPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPreset.Enabled = false;
            this.comboBoxPreset.FormattingEnabled = true;
            this.comboBoxPreset.Items.AddRange(new object[] {
            "Scanner Default",
            "DHCP",
            "Custom"});
            this.comboBoxPreset.Location = new System.Drawing.Point(39, 47);
            this.comboBoxPreset.Name = "comboBoxPreset";
            this.comboBoxPreset.Size = new System.Drawing.Size(149, 21);
            this.comboBoxPreset.TabIndex = 5;
            this.toolTip.SetToolTip(this.comboBoxPreset, "1. Scanner Default\r\nMelraria Default Network Setting\r\n\r\n2. DHCP\r\nDynamic IP setting for general internet use\r\n\r\n3. Custom\r\nCustomized Setting for advanced Melraria user");
            this.comboBoxPreset.SelectedIndexChanged += new System.EventHandler(this.comboBoxPreset_SelectedIndexChanged);
            // 
            // buttonTest
            // 
            this.buttonTest.Enabled = false;
            this.buttonTest.Location = new System.Drawing.Point(194, 73);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(50, 25);
            this.buttonTest.TabIndex = 10;
            this.buttonTest.Text = "Test";
            this.toolTip.SetToolTip(this.buttonTest, "How to Test\r\n1. Connect Melraria 3D Scanner to computer\r\n2. Configure Network Interface\r\n3. Click Test button");
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 298);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 12, 0);
            this.statusStrip1.Size = new System.Drawing.Size(563, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 11;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(10, 17);
            this.toolStripStatusLabel1.Text = " ";
            // 
            // labelDHCPCurrentValue
            // 
            this.labelDHCPCurrentValue.AutoSize = true;
            this.labelDHCPCurrentValue.Location = new System.Drawing.Point(84, 110);
            this.labelDHCPCurrentValue.Name = "labelDHCPCurrentValue";
            this.labelDHCPCurrentValue.Size = new System.Drawing.Size(24, 13);
            this.labelDHCPCurrentValue.TabIndex = 22;
            this.labelDHCPCurrentValue.Text = "text";
            // 
            // labelCurrentIP
            // 
            this.labelCurrentIP.AutoSize = true;
            this.labelCurrentIP.Location = new System.Drawing.Point(84, 20);
            this.labelCurrentIP.Name = "labelCurrentIP";
            this.labelCurrentIP.Size = new System.Drawing.Size(24, 13);
            this.labelCurrentIP.TabIndex = 21;
            this.labelCurrentIP.Text = "text";
            // 
            // labelCurrentSubnet
            // 
            this.labelCurrentSubnet.AutoSize = true;
            this.labelCurrentSubnet.Location = new System.Drawing.Point(84, 50);
            this.labelCurrentSubnet.Name = "labelCurrentSubnet";
            this.labelCurrentSubnet.Size = new System.Drawing.Size(24, 13);
            this.labelCurrentSubnet.TabIndex = 20;
            this.labelCurrentSubnet.Text = "text";
            // 
            // labelCurrentGateway
            // 
            this.labelCurrentGateway.AutoSize = true;
            this.labelCurrentGateway.Location = new System.Drawing.Point(84, 80);
            this.labelCurrentGateway.Name = "labelCurrentGateway";
            this.labelCurrentGateway.Size = new System.Drawing.Size(24, 13);
            this.labelCurrentGateway.TabIndex = 19;
            this.labelCurrentGateway.Text = "text";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(38, 110);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 13);
            this.label6.TabIndex = 17;
            this.label6.Text = "DHCP:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(29, 80);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Gateway:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 50);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Subnet Mask:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(20, 20);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(61, 13);
            this.label9.TabIndex = 10;
            this.label9.Text = "IP Address:";
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 250;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 250;
            this.toolTip.ReshowDelay = 50;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBoxStatusGreen);
            this.panel1.Controls.Add(this.pictureBoxStatusRed);
            this.panel1.Controls.Add(this.buttonApply);
            this.panel1.Controls.Add(this.buttonTest);
            this.panel1.Controls.Add(this.comboBoxPreset);
            this.panel1.Controls.Add(this.tabControl1);
            this.panel1.Controls.Add(this.buttonRefresh);
            this.panel1.Controls.Add(this.comboBoxInterface);
            this.panel1.Location = new System.Drawing.Point(301, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(256, 286);
            this.panel1.TabIndex = 20;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(9, 110);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(25, 3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(235, 167);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabControl1.TabIndex = 24;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.Transparent;
            this.tabPage1.Controls.Add(this.labelDHCPValue);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.labelDHCP);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.ipAddressControlGate);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.ipAddressControlSubnet);
            this.tabPage1.Controls.Add(this.ipAddressControlIP);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(227, 141);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "New Setting";
            // 
            // labelDHCPValue
            // 
            this.labelDHCPValue.AutoSize = true;
            this.labelDHCPValue.Location = new System.Drawing.Point(84, 110);
            this.labelDHCPValue.Name = "labelDHCPValue";
            this.labelDHCPValue.Size = new System.Drawing.Size(24, 13);
            this.labelDHCPValue.TabIndex = 23;
            this.labelDHCPValue.Text = "text";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "IP Address";
            // 
            // labelDHCP
            // 
            this.labelDHCP.AutoSize = true;
            this.labelDHCP.Location = new System.Drawing.Point(38, 110);
            this.labelDHCP.Name = "labelDHCP";
            this.labelDHCP.Size = new System.Drawing.Size(40, 13);
            this.labelDHCP.TabIndex = 17;
            this.labelDHCP.Text = "DHCP:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Subnet Mask";
            // 
            // ipAddressControlGate
            // 
            this.ipAddressControlGate.AllowInternalTab = false;
            this.ipAddressControlGate.AutoHeight = true;
            this.ipAddressControlGate.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlGate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlGate.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlGate.Location = new System.Drawing.Point(80, 76);
            this.ipAddressControlGate.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlGate.Name = "ipAddressControlGate";
            this.ipAddressControlGate.ReadOnly = true;
            this.ipAddressControlGate.Size = new System.Drawing.Size(129, 20);
            this.ipAddressControlGate.TabIndex = 16;
            this.ipAddressControlGate.Text = "...";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(29, 80);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Gateway";
            // 
            // ipAddressControlSubnet
            // 
            this.ipAddressControlSubnet.AllowInternalTab = false;
            this.ipAddressControlSubnet.AutoHeight = true;
            this.ipAddressControlSubnet.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlSubnet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlSubnet.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlSubnet.Location = new System.Drawing.Point(80, 46);
            this.ipAddressControlSubnet.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlSubnet.Name = "ipAddressControlSubnet";
            this.ipAddressControlSubnet.ReadOnly = true;
            this.ipAddressControlSubnet.Size = new System.Drawing.Size(129, 20);
            this.ipAddressControlSubnet.TabIndex = 15;
            this.ipAddressControlSubnet.Text = "...";
            // 
            // ipAddressControlIP
            // 
            this.ipAddressControlIP.AllowInternalTab = false;
            this.ipAddressControlIP.AutoHeight = true;
            this.ipAddressControlIP.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlIP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ipAddressControlIP.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.ipAddressControlIP.Location = new System.Drawing.Point(80, 16);
            this.ipAddressControlIP.MinimumSize = new System.Drawing.Size(87, 20);
            this.ipAddressControlIP.Name = "ipAddressControlIP";
            this.ipAddressControlIP.ReadOnly = true;
            this.ipAddressControlIP.Size = new System.Drawing.Size(129, 20);
            this.ipAddressControlIP.TabIndex = 14;
            this.ipAddressControlIP.Text = "...";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.Transparent;
            this.tabPage2.Controls.Add(this.labelDHCPCurrentValue);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.labelCurrentIP);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.labelCurrentSubnet);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.labelCurrentGateway);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(227, 141);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Current Setting";
            // 
            // NetworkUtilityForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(563, 320);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NetworkUtilityForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "ElbeLor";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusGreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatusRed)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.ComboBox comboBoxInterface;
        private System.Windows.Forms.ComboBox comboBoxPreset;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonTest;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelCurrentIP;
        private System.Windows.Forms.Label labelCurrentSubnet;
        private System.Windows.Forms.Label labelCurrentGateway;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox pictureBoxStatusRed;
        private System.Windows.Forms.PictureBox pictureBoxStatusGreen;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelDHCPCurrentValue;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label labelDHCPValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelDHCP;
        private System.Windows.Forms.Label label4;
        private IPAddressControlLib.IPAddressControl ipAddressControlGate;
        private System.Windows.Forms.Label label5;
        private IPAddressControlLib.IPAddressControl ipAddressControlSubnet;
        private IPAddressControlLib.IPAddressControl ipAddressControlIP;
        private System.Windows.Forms.TabPage tabPage2;
    }
}
