using DevExpress.XtraEditors;
using PluggableScannerBase;

namespace PluggableScannerBaseUI
{
    /// <summary>A control that shows and edits one scanner, named by its ID.</summary>
    public class ScannerCtrl : XtraUserControl
    {
        public string scannerID { get; set; }

        /// <summary>Looked up on each read, so a reconnected scanner is found again; null for an unknown ID.</summary>
        public Scanner scanner
        {
            get { return string.IsNullOrEmpty(scannerID) ? null : ScannerManager.GetScannerByID(scannerID); }
        }

        protected ScannerCtrl() { }

        public ScannerCtrl(string scannerID)
        {
            this.scannerID = scannerID;
        }
    }
}
