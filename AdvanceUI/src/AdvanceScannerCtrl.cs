/*
 * Scanner control that only adds an AdvanceScanner view of the base scanner, null when the scanner
 * is another type.
 */
using PluggableScannerBaseUI;
using AdvanceEngine;

namespace AdvanceUI
{
    public class AdvanceScannerCtrl : ScannerCtrl
    {
        #region Properties
        // Safe way to get cast from scanner.
        protected AdvanceScanner advanceScanner { get { return scanner as AdvanceScanner; } }
        #endregion

        private AdvanceScannerCtrl() { }

        public AdvanceScannerCtrl(string scannerID) : base(scannerID) { }
    }
}
