using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;

namespace G3UI
{
	partial class G3NetworkConfig
	{
		private CheckEdit dhcpCheckEdit;
		private void InitializeComponent()
		{
			this.dhcpCheckEdit = new DevExpress.XtraEditors.CheckEdit();
			this.labelControl_Gateway = new DevExpress.XtraEditors.LabelControl();
			this.labelControl_Address = new DevExpress.XtraEditors.LabelControl();
			this.applyNetworkButton = new DevExpress.XtraEditors.SimpleButton();
			this.subnetEdit = new DevExpress.XtraEditors.TextEdit();
			this.labelControl_Mask = new DevExpress.XtraEditors.LabelControl();
			this.ipEdit = new DevExpress.XtraEditors.TextEdit();
			this.gatewayEdit = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.dhcpCheckEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.subnetEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ipEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gatewayEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// dhcpCheckEdit
			// 
			this.dhcpCheckEdit.Location = new System.Drawing.Point(116, 12);
			this.dhcpCheckEdit.Name = "dhcpCheckEdit";
			this.dhcpCheckEdit.Properties.Caption = "Use DHCP";
			this.dhcpCheckEdit.Size = new System.Drawing.Size(111, 24);
			this.dhcpCheckEdit.TabIndex = 22;
			// 
			// labelControl_Gateway
			// 
			this.labelControl_Gateway.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl_Gateway.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl_Gateway.Location = new System.Drawing.Point(3, 86);
			this.labelControl_Gateway.Name = "labelControl_Gateway";
			this.labelControl_Gateway.Size = new System.Drawing.Size(107, 24);
			this.labelControl_Gateway.TabIndex = 16;
			this.labelControl_Gateway.Text = "Gateway:";
			// 
			// labelControl_Address
			// 
			this.labelControl_Address.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl_Address.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl_Address.Location = new System.Drawing.Point(3, 38);
			this.labelControl_Address.Name = "labelControl_Address";
			this.labelControl_Address.Size = new System.Drawing.Size(107, 13);
			this.labelControl_Address.TabIndex = 15;
			this.labelControl_Address.Text = "IP Address:";
			// 
			// applyNetworkButton
			// 
			this.applyNetworkButton.Location = new System.Drawing.Point(90, 121);
			this.applyNetworkButton.Name = "applyNetworkButton";
			this.applyNetworkButton.Size = new System.Drawing.Size(185, 23);
			this.applyNetworkButton.TabIndex = 21;
			this.applyNetworkButton.Text = "Apply Network Settings";
			this.applyNetworkButton.Click += new System.EventHandler(this.applyNetworkButton_Click);
			// 
			// subnetEdit
			// 
			this.subnetEdit.Location = new System.Drawing.Point(118, 63);
			this.subnetEdit.Name = "subnetEdit";
			this.subnetEdit.Properties.Mask.EditMask = "(\\d{0,3}).(\\d{0,3}).(\\d{0,3}).(\\d{1,3})";
			this.subnetEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.subnetEdit.Size = new System.Drawing.Size(157, 26);
			this.subnetEdit.TabIndex = 19;
			// 
			// labelControl_Mask
			// 
			this.labelControl_Mask.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.labelControl_Mask.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl_Mask.Location = new System.Drawing.Point(3, 66);
			this.labelControl_Mask.Name = "labelControl_Mask";
			this.labelControl_Mask.Size = new System.Drawing.Size(107, 13);
			this.labelControl_Mask.TabIndex = 17;
			this.labelControl_Mask.Text = "Subnet Mask:";
			// 
			// ipEdit
			// 
			this.ipEdit.Location = new System.Drawing.Point(118, 37);
			this.ipEdit.Name = "ipEdit";
			this.ipEdit.Properties.Mask.EditMask = "(\\d{0,3}).(\\d{0,3}).(\\d{0,3}).(\\d{1,3})";
			this.ipEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.ipEdit.Size = new System.Drawing.Size(157, 26);
			this.ipEdit.TabIndex = 18;
			// 
			// gatewayEdit
			// 
			this.gatewayEdit.Location = new System.Drawing.Point(118, 89);
			this.gatewayEdit.Name = "gatewayEdit";
			this.gatewayEdit.Properties.Mask.EditMask = "(\\d{0,3}).(\\d{0,3}).(\\d{0,3}).(\\d{1,3})";
			this.gatewayEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.gatewayEdit.Size = new System.Drawing.Size(157, 26);
			this.gatewayEdit.TabIndex = 20;
			// 
			// G3NetworkConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(312, 175);
			this.Controls.Add(this.dhcpCheckEdit);
			this.Controls.Add(this.labelControl_Gateway);
			this.Controls.Add(this.labelControl_Address);
			this.Controls.Add(this.applyNetworkButton);
			this.Controls.Add(this.subnetEdit);
			this.Controls.Add(this.labelControl_Mask);
			this.Controls.Add(this.ipEdit);
			this.Controls.Add(this.gatewayEdit);
			this.Name = "G3NetworkConfig";
			this.Text = "G3 Network Configuration";
			((System.ComponentModel.ISupportInitialize)(this.dhcpCheckEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.subnetEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ipEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gatewayEdit.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		private LabelControl labelControl_Gateway;
		private LabelControl labelControl_Address;
		private SimpleButton applyNetworkButton;
		private TextEdit subnetEdit;
		private LabelControl labelControl_Mask;
		private TextEdit ipEdit;
		private TextEdit gatewayEdit;
	}
}
