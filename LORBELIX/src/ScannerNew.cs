/*
 * Lists scanners the user can add and then adds or imports the chosen one. The type combo selects
 * one plugin, UpdateUI runs detection inside a progress job and fills the list with scanner IDs
 * not yet configured, and the Advance plugin also gets a synthesized "create new" entry. The
 * selected item's ID and new-flag are kept in _scannerID and _isNew for Ok_Click. _ignoreEvents
 * blocks the combo and list handlers while the constructor or UpdateUI changes those controls. The
 * import constructor forces the Advance plugin with a camera type, and on load it accepts by
 * itself when exactly one scanner is listed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Common;
using CommonUI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using System.Linq;
using Microsoft.Win32;

namespace LORBELIX
{
    public partial class ScannerNew : IconnedForm
    {
        /// <summary>
        /// IDs passed to PluginManagerBase&lt;Plugin&gt;.GetPlugin; DetectScanner compares a plugin
        /// against ADVANCE_PLUGIN_ID to choose camera-based detection.
        /// </summary>
        private const string ADVANCE_PLUGIN_ID = "AdvancePlugin";
        private const string G3_PLUGIN_ID = "G3Plugin";
        private const string SCANBOX_PLUGIN_ID = "SBPlugin";
        private const string GOCATOR_PLUGIN_ID = "GocatorPlugin";
        /// <summary>
        /// Null until a list item is selected; AddScanner reports an error and adds nothing when it
        /// is still null.
        /// </summary>
        private string _scannerID = null;
        private bool _ignoreEvents = false;
        /// <summary>
        /// True when the selected item is the synthesized "create new" entry; AddScanner then
        /// invalidates the status instead of connecting.
        /// </summary>
        private bool _isNew = false;
        private bool _importAdvanceScanner = false;
        /// <summary>
        /// Only used by the Advance plugin; while it is null, DetectScanner returns no IDs for that
        /// plugin.
        /// </summary>
        private string _cameraType = null;

        internal ScannerNew()
        {
            InitializeComponent();
            // Filling the combo sets SelectedIndex, which would otherwise run UpdateUI during
            // construction; the first detection is left to the Load handler.
            _ignoreEvents = true;

            try
            {
                // The designer's items are cleared so that the licensing flags alone decide which
                // types are offered.
                cbScannerType.Properties.Items.Clear(); 
                if (Common.Licensing.AllowAdvance)
                {
                    cbScannerType.Properties.Items.Add(Common.Resources.Messages.UI_Plugin_Friendly_Name_Advance);
                }
                if (Common.Licensing.AllowHDI)
                {
                    cbScannerType.Properties.Items.Add(Common.Resources.Messages.UI_Plugin_Friendly_Name_G3);
                    cbScannerType.Properties.Items.Add(Common.Resources.Messages.UI_Plugin_Friendly_Name_ScanBox);
                }
                var lastScanner = LORBELIX.Properties.Settings.Default._LastScannerType;
                // If the saved type is no longer offered, IndexOf gives -1 and the first item is
                // selected instead.
                int index = cbScannerType.Properties.Items.IndexOf(lastScanner);
                if (index < 0)
                {
                    index = 0;
                }
                cbScannerType.SelectedIndex = index;
                _ignoreEvents = false;
            }
            catch (Exception ex)
            {
                Common.ApplicationTracker.Log(ex.Message);
                Common.ApplicationTracker.Log(ex.Source);
                Common.ApplicationTracker.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the combo is still filled; both fields are
        /// set before Load runs the detection.
        /// </summary>
        public ScannerNew(bool importAdvanceScanner, string cameraType)
            : this()
        {
            _importAdvanceScanner = importAdvanceScanner;
            _cameraType = cameraType;
        }

        /// <summary>
        ///  Detects scanners with the given plugin and updates the UI list box.
        /// </summary>
        /// <returns>true if scanners were found, false otherwise.</returns>
        private bool UpdateUI()
        {
            bool retVal = false;
            
            try
            {
                try
                {
                    // The flag is reset in the finally block, so it is cleared even on an early
                    // return or an exception.
                    _ignoreEvents = true;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    pluginScannerList.Items.Clear();
                    var pluginImages = new ImageList();
                    pluginImages.ImageSize = new Size(32, 32);
                    pluginImages.ColorDepth = ColorDepth.Depth32Bit;
                    pluginScannerList.ImageList = pluginImages;
                    pluginScannerList.SelectedIndexChanged += new EventHandler(pluginScannerList_SelectedIndexChanged);

                    // In import mode only the Advance plugin is used; otherwise the combo text
                    // picks one plugin, and text matching none leaves the list empty, which ends
                    // as "no scanners found".
                    List<Plugin> plugins = null;

                    if (_importAdvanceScanner)
                    {
                        plugins = new List<Plugin>();
                        plugins.Add(PluginManagerBase<Plugin>.GetPlugin(ADVANCE_PLUGIN_ID));
                    }
                    else
                    {
                        plugins = new List<Plugin>();
                        var scannerType = cbScannerType.Text;
                        if (scannerType.Equals(Common.Resources.Messages.UI_Plugin_Friendly_Name_Advance))
                        {
                            plugins.Add(PluginManagerBase<Plugin>.GetPlugin(ADVANCE_PLUGIN_ID));
                        }
                        else if (scannerType.Equals(Common.Resources.Messages.UI_Plugin_Friendly_Name_G3))
                        {
                            plugins.Add(PluginManagerBase<Plugin>.GetPlugin(G3_PLUGIN_ID));
                        }
                        else if (scannerType.Equals(Common.Resources.Messages.UI_Plugin_Friendly_Name_ScanBox))
                        {
                            plugins.Add(PluginManagerBase<Plugin>.GetPlugin(SCANBOX_PLUGIN_ID));
                        }
                        else if (scannerType.Equals(Common.Resources.Messages.UI_Plugin_Friendly_Name_LegacyHDI))
                        {
                            plugins.Add(PluginManagerBase<Plugin>.GetPlugin(GOCATOR_PLUGIN_ID));
                        }
                    }

                    // The job adds one entry per plugin in the same order, so index pId here
                    // matches plugins[pId]; the count check below catches a job that stopped
                    // early.
                    List<List<string>> scannerIDsFull = new List<List<string>>();

                    // Exceptions inside detection are caught by DetectScanner, which then returns
                    // an empty list.
                    var job = new GenericJob(() =>
                    {
                        for (int pId = 0; pId < plugins.Count; pId++)
                        {
                            scannerIDsFull.Add(DetectScanner(plugins[pId], _cameraType));
                        }
                    });

                    Engine.processingProgress.perform(job, Common.Resources.Messages.UI_Scanners, Common.Resources.Messages.FindingScanners);

                    if (scannerIDsFull == null || scannerIDsFull.Count != plugins.Count)
                    {
                        return Report.Error(Common.Resources.Errors.ScannerInvalid);
                    }


                    for (int pId = 0; pId < plugins.Count; pId++)
                    {
                        var plugin = plugins[pId];
                        var scannerIDs = scannerIDsFull[pId];

                        //  Add detected scanner IDs to the UI list
                        if (plugin.canCreateNew || (scannerIDs != null && scannerIDs.Count > 0))
                        {
                            PluginUI pluginUI = PluginManagerBase<PluginUI>.GetPlugin(plugin.pluginID);
                            if (pluginUI != null)
                            {
                                pluginImages.Images.Add(pluginUI.PluginIcon32x32);
                            }

                            foreach (var scannerID in scannerIDs)
                            {
                                //  Only list scanners that are not already configured.
                                if (ScannerManager.GetScannerByID(scannerID) == null)
                                {
                                    var scannerDisplayInfo = new PluginScannerDisplayInfo(scannerID, null);

                                    //  if the plugin has a UI then show the appropriate icon, if not, use the default icon 
                                    if (pluginUI != null)
                                    {
                                        // The index Count - 1 points at the icon this plugin just
                                        // appended.
                                        pluginScannerList.Items.Add(scannerDisplayInfo, pluginImages.Images.Count - 1);
                                    }
                                    else
                                    {
                                        pluginScannerList.Items.Add(scannerDisplayInfo);
                                    }
                                }
                            }
                        }
                    }

                    // Add the New scanner item to end of the scanners list for advance scanner.
                    if (!_importAdvanceScanner)
                    {
                        // Each matching plugin appends its add icon and one entry with a freshly
                        // generated ID, marked IsNew so AddScanner treats it as a new scanner.
                        for (int pId = 0; pId < plugins.Count; pId++)
                        {
                            var plugin = plugins[pId];
                            if (plugin.canCreateNew && plugin.pluginID.Contains(ADVANCE_PLUGIN_ID))
                            {
                                PluginUI pluginUI = PluginManagerBase<PluginUI>.GetPlugin(plugin.pluginID);
                                pluginImages.Images.Add(pluginUI.PluginAddIcon32x32);
                                var scannerID = Utility.GenerateScannerID(plugin.pluginID);
                                var scannerDisplayInfo = new PluginScannerDisplayInfo(scannerID, String.Format(Common.Resources.Messages.ScannerCreateNew, plugin.friendlyID));
                                scannerDisplayInfo.IsNew = true;
                                pluginScannerList.Items.Add(scannerDisplayInfo, pluginImages.Images.Count - 1);
                            }

                        }
                    }

                    retVal = (pluginScannerList.Items.Count > 0);

                    if (retVal)
                    {


                        // The initial selection is copied here because the selection handler
                        // ignores changes while _ignoreEvents is set.
                        ListBoxItem item = pluginScannerList.SelectedItem as ListBoxItem;

                        PluginScannerDisplayInfo itemInfo = item.Value as PluginScannerDisplayInfo;

                        _scannerID = itemInfo.ScannerID;
                        _isNew = itemInfo.IsNew;

                        okButton.Enabled = true;
                    }
                    else
                    {
                        // With nothing listed, OK stays disabled, so Ok_Click cannot run with a
                        // stale _scannerID.
                        okButton.Enabled = false;
                    }
                }
                catch (Exception e)
                {
                    Report.Error(Common.Resources.Errors.Exception, e.Message);
                    Common.ApplicationTracker.Log(e.Message);
                    Common.ApplicationTracker.Log(e.Source);
                    Common.ApplicationTracker.Log(e.StackTrace);
                }
            }
            finally
            {
                _ignoreEvents = false;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            if (!retVal)
            {
                // Shown whenever nothing was listed, including after the error paths above.
                Report.Error(Common.Resources.Errors.NoScannersFound);
            }

            return retVal;
        }

        /// <summary>
        /// Returns an empty list for a missing plugin or plugin ID, for the Advance plugin without
        /// a camera type, and on any exception. The Advance plugin is asked for IDs by camera type;
        /// other plugins give their scannerIDs.
        /// </summary>
        private List<string> DetectScanner(Plugin plugin, string cameraType = null)
        {
            List<string> scannerIDs = new List<string>();

            try
            {
                if (plugin == null || plugin.pluginID == null)
                {
                    return scannerIDs;
                }

                if (plugin.pluginID == ADVANCE_PLUGIN_ID)
                {
                    if (cameraType == null)
                    {
                        return scannerIDs;
                    }
                    scannerIDs = plugin.getAdvanceScannerIDs(cameraType);
                }
                else
                {
                    scannerIDs = plugin.scannerIDs;
                }

                return scannerIDs;
            }
            catch (Exception e)
            {
                Common.ApplicationTracker.Log(e.Message);
                Common.ApplicationTracker.Log(e.Source);
                Common.ApplicationTracker.Log(e.StackTrace);
                return scannerIDs;
            }
        }

        void pluginScannerList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents == true)
                return;
            UpdateSelection(sender);
        }

        private void UpdateSelection(object sender)
        {
            try
            {
                // Any exception here, such as a sender of another type or an item without display
                // info, is swallowed and the previous selection stays in effect.
                ImageListBoxControl ctrl = sender as ImageListBoxControl;
                if (ctrl.SelectedItem != null)
                {
                    ListBoxItem item = ctrl.SelectedItem as ListBoxItem;
                    PluginScannerDisplayInfo itemInfo = item.Value as PluginScannerDisplayInfo;

                    _scannerID = itemInfo.ScannerID;
                    _isNew = itemInfo.IsNew;

                    okButton.Enabled = true;
                }
            }
            catch
            {
                //  ignore.
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // An explicit Cancel result makes ScannerNew_FormClosing allow the close.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // Also reached by double-clicking the list. In import mode the scanner description is
            // read from the camera as a stream, passed to Engine.ImportScanner and then closed.
            if (_importAdvanceScanner)
            {
                var advancePlugin = PluginManagerBase<Plugin>.GetPlugin(ADVANCE_PLUGIN_ID);
                var scannerInfoXmlSteam = advancePlugin.ExtractScannerInfoFromCamera(_scannerID, _cameraType);
                Engine.ImportScanner(scannerInfoXmlSteam);
                scannerInfoXmlSteam.Close();
            }
            else
            {
                // A false result keeps the dialog open so the user can choose again.
                if (!AddScanner(_scannerID))
                    return;
            }
            
            DialogResult = DialogResult.OK;
            Hide();
            Close();
            // Restores the form that AddScanner disabled on success, then raises the new-scanner
            // event after the dialog has closed.
            Enabled = true;

            EngineHandler.CallNewScanner();
        }
        
        /// <summary>
        /// Returns false when the engine fails to add the scanner, so the dialog stays open.
        /// </summary>
        private bool AddScanner(string scannerID)
        {
            if (scannerID == null)
            {
                // Nothing is added; the dialog still closes.
                Report.Error(Common.Resources.Errors.Calibration_NoScannerSelected);
                return true;
            }

            // Every false return below re-enables the form; on success Ok_Click enables it again.
            Enabled = false;
            Update();

            try
            {
                if (!Engine.AddScanner(scannerID))
                {
                    Enabled = true;
                    return false;
                }

                // A newly created scanner gets a status refresh and a ScannerIncompatible
                // calibration event instead of a connection attempt.
                if (_isNew)
                {
                    Status.Invalidate();
                    EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ScannerIncompatible);
                }
                else
                {
                    Engine.ScannerConnect();
                }
                return true;
            }
            catch (Exception e)
            {
                Common.ApplicationTracker.Log(e.StackTrace);
                Report.Error(Common.Resources.Errors.Exception, e.Message);
                Enabled = true;
                return false;
            }
        }

        private void ScannerNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an Abort result cancels closing; other results let the form close.
            e.Cancel = (DialogResult == System.Windows.Forms.DialogResult.Abort);
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void ScannerNew_Load(object sender, EventArgs e)
        {
            bool foundScanners = UpdateUI();

            // In import mode with exactly one scanner listed, the OK click is simulated, so the
            // import runs without a user choice.
            if (foundScanners && _importAdvanceScanner == true && pluginScannerList.Items.Count == 1)
            {
                okButton.PerformClick();
            }
        }

        private void cbScannerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents == true)
                return;

            // An index of -1 means no type is chosen, so the saved type is not overwritten and no
            // detection is run.
            if (cbScannerType.SelectedIndex == -1)
                return;

            // The constructor reads this value to preselect the type the next time the dialog
            // opens.
            LORBELIX.Properties.Settings.Default._LastScannerType = cbScannerType.Text;

            UpdateUI();
        }
    }
}
