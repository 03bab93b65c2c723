/*
 * Lets the user view and change a G3 scanner's network settings. ShowDialog reads the scanner's
 * current address, mask, gateway and DHCP flag into the editors and keeps both the scanner and
 * that information object in fields. The Apply button checks all three fields, asks for
 * confirmation, writes the edited values back into the same object and sends it to the scanner
 * under a progress display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;
using Common;
using Common.Resources;
using CommonUI;

namespace G3UI
{
	public partial class G3NetworkConfig : IconnedForm
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Both fields are set by ShowDialog and used again by the Apply handler, which edits
		/// netInfo in place and passes that same object back to the scanner.
		/// </summary>
		private G3Engine.G3Scanner scanner;
		private G3Engine.G3Scanner.NetworkInformation netInfo;
		public G3NetworkConfig()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the DPI-scaled fonts replace the label fonts set
			// by the designer.
			labelControl_Address.Appearance.Font = UIUtility.ScaleFontToDPI(labelControl_Address.Appearance.Font);
			labelControl_Mask.Appearance.Font = UIUtility.ScaleFontToDPI(labelControl_Mask.Appearance.Font);
			labelControl_Gateway.Appearance.Font = UIUtility.ScaleFontToDPI(labelControl_Gateway.Appearance.Font);
		}

		/// <summary>
		/// Declared with new, so it hides Form.ShowDialog and runs only when called through a
		/// G3NetworkConfig reference; with no scanner it returns OK without showing the form.
		/// </summary>
		new public DialogResult ShowDialog(IWin32Window owner, G3Engine.G3Scanner _scanner)
		{
			if (_scanner == null)
			{
				return DialogResult.OK;
			}

			scanner = _scanner;
			// netInfo comes back null when the sensor is not found; then the editors keep their designer
			// defaults.
			scanner.GetNetworkInfo(out netInfo);
			if (netInfo != null)
			{
				string[] ipSeg = netInfo.IPAddress.Split('.');
				string[] maskSeg = netInfo.Mask.Split('.');
				string[] gatewaySeg = netInfo.Gateway.Split('.');
				// Each editor is rebuilt from the first four dot-separated parts, so any parts
				// after the fourth are dropped.
				ipEdit.Text = string.Format("{0}.{1}.{2}.{3}", ipSeg[0], ipSeg[1], ipSeg[2], ipSeg[3]);
				subnetEdit.Text = string.Format("{0}.{1}.{2}.{3}", maskSeg[0], maskSeg[1], maskSeg[2], maskSeg[3]);
				gatewayEdit.Text = string.Format("{0}.{1}.{2}.{3}", gatewaySeg[0], gatewaySeg[1], gatewaySeg[2], gatewaySeg[3]);
				dhcpCheckEdit.Checked = netInfo.UseDHCP;
			}

			return ShowDialog(owner);
		}

		private void sbOK_Click(object sender, EventArgs e)
		{
			Close();
		}

		private bool ValidateIPv4(string ipString)
		{
			if (String.IsNullOrWhiteSpace(ipString))
				return false;

			string[] splitValues = ipString.Split('.');
			if (splitValues.Length != 4)
				return false;

			byte tempForParsing;

			return splitValues.All(r => byte.TryParse(r, out tempForParsing));
		}

		/// <summary>
		/// Checks the IP address, then the mask, then the gateway, and reports only the first bad
		/// field by name.
		/// </summary>
		private bool ValidateIPAddresses()
		{
			if (ValidateIPv4(ipEdit.Text) == false)
			{
				LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.UI_InvalidG3NetworkSettingsValue, "IP Address"));
				return false;
			}

			if (ValidateIPv4(subnetEdit.Text) == false)
			{
				LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.UI_InvalidG3NetworkSettingsValue, "Subnet Mask"));
				return false;
			}

			if (ValidateIPv4(gatewayEdit.Text) == false)
			{
				LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.UI_InvalidG3NetworkSettingsValue, "Gateway"));
				return false;
			}

			return true;
		}

		private void applyNetworkButton_Click(object sender, EventArgs e)
		{
			if (ValidateIPAddresses() == false)
				return;


			// Confirmation is asked only after all three fields pass, and declining leaves the
			// dialog open.
			if (LORBELIXMsg.ShowYesNo((Common.Resources.Messages.UI_ChangeNetworkConfiguration)) != DialogResult.Yes)
				return;
			
			try
			{
				// If netInfo was never filled, this throws, the catch reports it and the dialog
				// then closes.
				netInfo.IPAddress = ipEdit.Text;
				netInfo.Mask = subnetEdit.Text;
				netInfo.Gateway = gatewayEdit.Text;
				netInfo.UseDHCP = dhcpCheckEdit.Checked;
				{
					bool applied = false;
					// The lambda writes the outer flag so the result can be read after perform
					// returns; if the flag is still false, the failure message is shown.
					UnabortableJob job = new UnabortableJob(() =>
					{
						applied = scanner.SetNetworkInfo(netInfo);
					});

					Utility.ProcessingProgress.perform(job, Common.Resources.Messages.UI_Processing, Common.Resources.Messages.UI_ApplyingNetworkConfiguration);
					if (!applied) LORBELIXMsg.ShowOK(Common.Resources.Errors.NetworkApplyFailed);
				}
			}
			catch (Exception ex)
			{
				LORBELIXMsg.ShowOK(ex.Message);
			}
			finally
			{
				// Closes after every confirmed attempt, whether it succeeded, failed or threw;
				// validation failures return earlier and keep the form open.
				Close();
			}
		}
	}
}
