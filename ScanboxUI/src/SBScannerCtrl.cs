/*
 * Base control exposing the scanner as an SBScanner, or null when it is another type.
 */
using System.Windows.Forms;
using ScanboxEngine;
using PluggableScannerBaseUI;

namespace ScanboxUI
{
	public class SBScannerCtrl : ScannerCtrl
	{
		protected SBScanner sbScanner { get { return scanner as SBScanner; } }
		private SBScannerCtrl() : base()
		{
		}

		public SBScannerCtrl(string scannerID) : base(scannerID)
		{
		}
	}
}
