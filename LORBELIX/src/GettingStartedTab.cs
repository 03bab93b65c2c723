/*
 * Shows a start page that switches between local pages from the Offline folder beside the
 * executable and an online help page, depending on whether a host-name lookup succeeds. All of
 * this happens only when Settings.Default.Global_ShowStartPage is set. The constructor shows a
 * local page, then starts an asynchronous lookup. The lookup's callback calls ShowOnlineBrowser on
 * success, or ShowOfflineBrowser on any exception. Both display methods re-dispatch themselves
 * through Common.EngineHandler when they are called off its thread.
 */
using System;
namespace LORBELIX {

    using System.IO;
    using System.Net;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Common;
    using Properties;

    public partial class GettingStartedTab : BaseTab {
        /// <summary>
        /// The query value carries the application version from settings and is fixed when the tab
        /// is constructed.
        /// </summary>
        private string onlineURL = "http://www.scanner-help.example/FS3DHelp/?appversion=" + Settings.Default._ApplicationVersion;

        public GettingStartedTab() {
            Visible = Settings.Default.Global_ShowStartPage;
            
            if (Visible) {
                // The browser controls are created only inside this branch, so they exist only
                // when the start page is enabled.
                InitializeComponent();

                string filePath1 = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Offline\\checking_internet.htm");
                if (System.IO.File.Exists(filePath1)) {
                    webBrowserOffline.Navigate(filePath1);
                    webBrowserOffline.Visible = true;
                }

                AttemptInternetConnection();
            }
        }

        private void AttemptInternetConnection() {
            // The lookup is started without waiting, so construction does not block; its callback
            // can run on another thread.
            System.Net.Dns.BeginGetHostEntry("scanner-help.example", new AsyncCallback(InternetConnectionCallback), null);
        }


        private void InternetConnectionCallback(IAsyncResult ar) {
            try {
                IPHostEntry hostEntry = System.Net.Dns.EndGetHostEntry(ar);
                ShowOnlineBrowser();
            }
            catch {
                ShowOfflineBrowser();
            }
        }

        private void ShowOnlineBrowser() {
            if (Common.EngineHandler.InvokeRequired) {
                Common.EngineHandler.Invoke((System.Action)ShowOnlineBrowser);
                return;
            }
            webBrowserOnline.Navigate(onlineURL);
            webBrowserOnline.Visible = true;
            webBrowserOffline.Visible = false;
        }

        private void ShowOfflineBrowser() {
            if (Common.EngineHandler.InvokeRequired) {
                Common.EngineHandler.Invoke((System.Action)ShowOfflineBrowser);
                return;
            }
            string filePath2 = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Offline\\start.php");
            if (File.Exists(filePath2)) {
                webBrowserOffline.Navigate(filePath2);
            }
        }
    }
}
