/*
 * Drives the main ribbon window from first display to close: startup setup, ribbon refresh,
 * project commands, scan import and export, and scanner shutdown. On Shown it trims menus for the
 * edition in use, sets up the Geomagic path and temp folder, subscribes to engine events,
 * refreshes the ribbon and starts the live view. updateUI is the central refresh: it sets the
 * visible and enabled state of ribbon groups and buttons from project validity, the pressed mode
 * button, licensing, scanner status and selection counts. Page changes route the main control to
 * the matching tab, then either switch the post-process control or stop live scanning. The
 * isUpdatingExportTypes flag stops barCheckExport_CheckedChanged from rewriting the saved
 * extension while updateExportType syncs the check marks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common;
using CommonUI;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Ribbon;
using MessageBox = System.Windows.Forms.MessageBox;
using Common.Resources;
using LORBELIX.Properties;
using Application = System.Windows.Forms.Application;

namespace LORBELIX
{
    public partial class FS3DMainW : RibbonForm
    {
        /// <summary>
        /// Subscriptions are attached before the first updateUI call and before the live view
        /// starts, so later engine events refresh the ribbon.
        /// </summary>
        void FS3DMainW_Shown(object sender, EventArgs e)
        {
            LORBELIX.Splash.close();

            WindowState = FormWindowState.Maximized;
            
            if (Common.Properties.Settings.Default.Global_ValviNoPro)
            {
                popupMenuExportType.ItemLinks.Clear();
                popupMenuExportType.ItemLinks.Add(barCheckExport3D3, true, "", "", true);
                popupMenuModeSelect.ItemLinks.Clear();
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeScan);
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeMeshEditor);
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeHoleFilling);
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeCoOrdinateTool);
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeScanningVolume);
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeCalculateDeviation);
                barButtonImportScans.Enabled = false;
                rpPostProcess.Groups.Remove(rpgMarkers);
            }
            else if(Common.Licensing.IsLite)
            {
                // The Lite edition keeps only the Scan and Mesh Editor modes, drops both script
                // buttons and marks the version caption.
                popupMenuModeSelect.ItemLinks.Clear();
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeScan);
                popupMenuModeSelect.ItemLinks.Add(barButtonItemModeMeshEditor);
                // GetRecentLink(0) takes the item's most recently created link, and that link is
                // the one removed from the status bar.
                ribbonStatusBar.ItemLinks.Remove(buttonAddScript.Links.GetRecentLink(0));   // Remove load script button
                ribbonStatusBar.ItemLinks.Remove(buttonScriptEditor.Links.GetRecentLink(0));   // Remove script editor button
                // IntPtr.Size * 8 gives the process bitness, for example 8 * 8 = 64 in a 64-bit
                // process and 4 * 8 = 32 in a 32-bit one.
                statusVersionInfo.Caption =
                    string.Format(Messages.UI_VersionAndBits, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + " - Lite",
                                  IntPtr.Size * 8);
            }

            barButtonItemImportScannerSpinnaker.Enabled = Common.Utility.CheckSpinnakerInstall();


            // This runs before updateUI, so Paths_GeomagicLocation is already set when the wrap
            // button's enabled state is worked out at the end of updateUI.
            initGeomagic();

            mainCtrl.SetCurrentTab(gettingStartedTab);

            // Calibration and project changes rebuild the whole ribbon state. Scanner connection
            // changes refresh only the status, the indicator glyph and the export-scanner menu.
            EngineHandler.CalibrationUpdate += delegate { updateUI(); };
            EngineHandler.ProjectUpdate += delegate { updateUI(); };
            EngineHandler.ScannerConnectionChanged += delegate
            {
                Status.Update();
                updateStatusIndicator();
                updateExportScannerButton();
            };
            EngineHandler.LicenseExpired += delegate
            {
            };
            EngineHandler.HandScanStarted += EngineHandler_HandScanStarted;
            EngineHandler.HandScanEnd += EngineHandler_HandScanEnd;
            EngineHandler.HandScanRemovePreviewEvent += EngineHandler_HandScanRemovePreviewEvent;
            HotKeyManager.Updated += updateHotKeyMenu;
            // These ItemPress handlers report the hand-scan mode to the engine. Only Scan mode
            // passes the stored Scanning_HandScan setting; the other three modes pass false.
            barButtonItemModeScan.ItemPress += new ItemClickEventHandler(barButtonItemModeScan_ItemPress);
            barButtonItemModeScanningVolume.ItemPress += new ItemClickEventHandler(barButtonItemModeScanningVolume_ItemPress);
            barButtonItemModeCalculateDeviation.ItemPress += new ItemClickEventHandler(barButtonItemModeCalculateDeviation_ItemPress);
            barButtonItemModeCalibTuning.ItemPress += new ItemClickEventHandler(barButtonItemModeCalibTuning_ItemPress);


            
            // Status popups are parented to this window while it is open; FormClosing sets this
            // back to null.
            StatusString.PopupParentWindow = this;

            updateUI();

            // The startup connection attempt runs inside a Report.Quiet scope, and the using block
            // disposes that scope as soon as ScannerConnect returns.
            if (Settings.Default.Calibrating_Status_CheckOnStartup)
                using (new Report.Quiet())
                    Engine.ScannerConnect();


            // With scanners present, live view setup runs as a GenericJob under the progress
            // display; without scanners it runs directly. initLiveView marshals through
            // InvokeIfRequired, so it works from either path.
            if (PluggableScannerBase.ScannerManager.NumScanners > 0)
            {
                GenericJob liveview = new GenericJob(initLiveView);
                Engine.processingProgress.perform(liveview, Messages.UI_Initializing, Messages.UI_PreparingLiveView);
            }
            else
                initLiveView();
        }

        void EngineHandler_HandScanEnd()
        {
        }

        /// <summary>
        /// Re-enables the ribbon that HandScanStarted disabled. InvokeIfRequired moves the change
        /// onto the UI thread when needed, so any thread can raise the event.
        /// </summary>
        void EngineHandler_HandScanRemovePreviewEvent()
        {
            EngineHandler.InvokeIfRequired(delegate
            {
                ribbon.Enabled = true;
            });
        }

        /// <summary>
        /// Locks the whole ribbon for the length of a hand scan, so no other command can be started
        /// until the preview is removed.
        /// </summary>
        void EngineHandler_HandScanStarted()
        {
            EngineHandler.InvokeIfRequired(delegate
            {
                ribbon.Enabled = false;
            });
        }

        /// <summary>
        /// A null or empty result from getGeomagicWrap clears the stored location and disables the
        /// wrap button. Otherwise the found path is stored. In both cases the temp folder is
        /// created if it is missing.
        /// </summary>
        private void initGeomagic()
        {
            var geopath = getGeomagicWrap();

            if (string.IsNullOrEmpty(geopath))
            {
                Settings.Default.Paths_GeomagicLocation = string.Empty;
                barButtonGeomagicWrap.Enabled = false; // disable menu item if geomagic is not found
            }
            else
            {
                Settings.Default.Paths_GeomagicLocation = geopath;
            }

            // Path.GetTempPath returns a path ending in a separator, so plain concatenation yields
            // a folder inside the user's temp directory. FormClosing deletes the same folder.
            string tempGeomagicPath = Path.GetTempPath() + Settings.Default.Paths_GeomagicTempFolder; // temp directory on local machine
            if (!Directory.Exists(tempGeomagicPath))
            {
                Directory.CreateDirectory(tempGeomagicPath);
            }
        }

        void barButtonItemModeScan_ItemPress(object sender, ItemClickEventArgs e)
        {
            // Switching back to Scan mode re-applies the saved hand-scan preference instead of
            // forcing it off.
            EngineHandler.CallHandScanModeChangedEvent(PluggableScannerBase.Properties.Settings.Default.Scanning_HandScan);
        }

        void barButtonItemModeCalibTuning_ItemPress(object sender, ItemClickEventArgs e)
        {
            EngineHandler.CallHandScanModeChangedEvent(false);
        }

        void barButtonItemModeCalculateDeviation_ItemPress(object sender, ItemClickEventArgs e)
        {
            EngineHandler.CallHandScanModeChangedEvent(false);
        }

        void barButtonItemModeScanningVolume_ItemPress(object sender, ItemClickEventArgs e)
        {
            EngineHandler.CallHandScanModeChangedEvent(false);
        }

        /// <summary>
        /// Shows a menu item's hint as a super tip at the item's top-left corner, converted to
        /// screen coordinates. Links outside menus are ignored, and a blank or whitespace hint
        /// hides any hint already shown.
        /// </summary>
        void Manager_HighlightedLinkChanged(object sender, HighlightedLinkChangedEventArgs e)
        {
            if (e.Link == null || !e.Link.IsLinkInMenu)
                return;
            if (string.IsNullOrWhiteSpace(e.Link.Item.Hint))
                ribbon.Manager.GetToolTipController().HideHint();
            else
            {
                ToolTipControllerShowEventArgs args = new ToolTipControllerShowEventArgs();
                args.ToolTipLocation = ToolTipLocation.LeftTop;
                args.SuperTip = UIUtility.CreateSuperTip(e.Link.Item.Caption, e.Link.Item.Hint);
                ribbon.Manager.GetToolTipController().ShowHint(args, e.Link.LinkPointToScreen(new Point(e.Link.Bounds.Left, e.Link.Bounds.Top)));
            }
        }

        void initLiveView()
        {
            EngineHandler.InvokeIfRequired(delegate
            {
                mainCtrl.Init();
            });
        }

        /// <summary>
        /// Status captions, indicators, the live view, export types, hot keys and script buttons
        /// are refreshed first; then the ribbon groups and buttons are recomputed.
        /// </summary>
        private void updateUI()
        {
            updateStatus();
            updateStatusIndicator();
            updateCameraLiveView();
            updateExportType();
            updateHotKeyMenu();
            updateScriptButtons();

            // validProject and nSelected are computed once and reused by the visibility and enable
            // rules below.
            bool validProject = Project.isValidProject(Project.projectID);
            int nSelected = Project.nSelected();
            rpgProjectMode.Visible = validProject;
            // Unlike the groups that follow, this group's visibility does not depend on
            // validProject; only the pressed mode button decides it.
            rpgProjectProject.Visible = (barButtonItemModeScan.Down || barButtonItemModeMeshEditor.Down || barButtonItemModeHoleFilling.Down || barButtonItemModeTransformTool.Down || barButtonItemModeCoOrdinateTool.Down);
            rpgProjectScan.Visible = validProject && (barButtonItemModeScan.Down || barButtonItemModeMeshEditor.Down || barButtonItemModeTextureTool.Down ||
                barButtonItemModeHoleFilling.Down || barButtonItemModeScanningVolume.Down || barButtonItemModeTransformTool.Down || barButtonItemModeCoOrdinateTool.Down);
            rpgProjectAlignment.Visible = validProject && (barButtonItemModeScan.Down || barButtonItemModeMeshEditor.Down || barButtonItemModeScanningVolume.Down ||
                barButtonItemModeTransformTool.Down || barButtonItemModeCoOrdinateTool.Down);
            rpgCombine.Visible = validProject && (barButtonItemModeScan.Down || barButtonItemModeMeshEditor.Down || barButtonItemModeTransformTool.Down || barButtonItemModeCoOrdinateTool.Down);
            rpgMarkers.Visible = validProject && (barButtonItemModeScan.Down || barButtonItemModeMeshEditor.Down || barButtonItemModeScanningVolume.Down ||
                barButtonItemModeTransformTool.Down || barButtonItemModeCoOrdinateTool.Down);
            // The tuning group appears only in calibration tuning mode with a valid project.
            rpgTuning.Visible = validProject && (barButtonItemModeCalibTuning.Down);
            // With a valid project loaded, the project buttons shrink to small-with-text; with
            // none, they are shown large.
            buttonNewProject.RibbonStyle = validProject ? RibbonItemStyles.SmallWithText : RibbonItemStyles.Large;
            barButtonOpenProject.RibbonStyle = validProject ? RibbonItemStyles.SmallWithText : RibbonItemStyles.Large;
            barButtonDeleteProject.RibbonStyle = validProject ? RibbonItemStyles.SmallWithText : RibbonItemStyles.Large;

            buttonRotaryControl.Visibility = Licensing.AllowRotary ? BarItemVisibility.Always : BarItemVisibility.Never;

            updateExportScannerButton();
            // Import is blocked in texture mode. This line is skipped under Global_ValviNoPro, so
            // the disable set in Shown stays in place.
            if (!Common.Properties.Settings.Default.Global_ValviNoPro)
                barButtonImportScans.Enabled = !barButtonItemModeTextureTool.Down;
            // A scanner whose pluginID is "AdvancePlugin" can export without calibration; any
            // other scanner must be calibrated. When no scanner is selected the button keeps its
            // previous state.
            if (scannerTab.selectedScanner != null)
                barButtonExportScanner.Enabled = scannerTab.selectedScanner.pluginID.Equals("AdvancePlugin") || scannerTab.selectedScanner.IsCalibrated();

            // Use editor tab to select end back to scan tab if it is disabled as active
            bool prevEnabled = barButtonItemModeScan.Enabled;
            // Scan mode needs at least one scanner and either an OK status or the
            // Calibrating_Status_CheckOverride setting.
            barButtonItemModeScan.Enabled = PluggableScannerBase.ScannerManager.NumScanners > 0 &&
                                           (Status.status == Status.StatusInfo.OK || Settings.Default.Calibrating_Status_CheckOverride);
            // Example: with no scanners, Scan is disabled. Once a scanner connects with OK status,
            // Scan goes from disabled to enabled and is pressed. If it later goes from enabled to
            // disabled while pressed, Mesh Editor is pressed instead.
            if (prevEnabled != barButtonItemModeScan.Enabled)
                if (!prevEnabled)
                    barButtonItemModeScan.Down = true;  // if turned Enabled set Down, editor tab otherwise
                else if (barButtonItemModeScan.Down)
                    barButtonItemModeMeshEditor.Down = true;

            barButtonItemModeCalculateDeviation.Enabled = Licensing.AllowDeviation;


            barButtonSaveAll.Enabled = true;
            // Viewing scan images works on exactly one selected scan.
            barButtonDebug.Enabled = Project.nSelected(Project.SelectionFlags.ScanOnly) == 1;


            // Check for ability to combine scans
            int nMesh = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.MeshOnly);
            int nMarkers = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.MarkersOnly);
            int nGroup = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.GroupOnly);
            int nPoints = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.PointsOnly);

            // nMesh plus nMarkers must equal the whole selection, so any other selected item
            // disables the button. Example: 2 meshes + 1 marker with 3 selected gives true; 2
            // meshes + 1 point set gives false; 0 meshes + 2 point sets gives true.
            barButtonCombine.Enabled = ((nMesh >= 2) && (nPoints == 0) && (nMesh + nMarkers == nSelected)) ||
                                     (nMesh == 0 && nPoints >= 2);

            // Finalize is allowed when every selected item is a loaded group (for example 1 group
            // with 1 selected), when point sets are selected with no meshes, or whenever Combine
            // is allowed.
            buttonFinalize.Enabled = ((nGroup > 0 && nGroup == nSelected) ||
                                    (nPoints >= 1 && nMesh == 0)) ||
                                    barButtonCombine.Enabled;

            // Unlike the counts above, this one has no LoadedOnly flag, so unloaded groups also
            // enable uncombining.
            buttonUnCombine.Enabled = Project.nSelected(Project.SelectionFlags.GroupOnly) > 0;
            barButtonExportSelectedScans.Enabled = Project.nSelected(Project.SelectionFlags.SingleOnly) > 0;
            setBarItemVisibility(barButtonAlignMarkers, Licensing.AllowMarkers);

            // The global scale dialog needs exactly one loaded scan selected.
            buttonChangeGlobalScale.Enabled = Project.nSelected(Project.SelectionFlags.ScanOnly | Project.SelectionFlags.LoadedOnly) == 1;

            // Wrapping needs both a Geomagic location found by initGeomagic and exactly one
            // selected mesh.
            barButtonGeomagicWrap.Enabled = !string.IsNullOrEmpty(Settings.Default.Paths_GeomagicLocation) && Project.nSelected(Project.SelectionFlags.MeshOnly) == 1;

        }

        /// <summary>
        /// The menu is rebuilt on every call, so the carbon conversion entry appears only while a
        /// connected scanner's projector ID contains "TB2". When no scanner is connected the camera
        /// item keeps its last caption.
        /// </summary>
        private void updateExportScannerButton()
        {
            popupMenuExportScanner.ItemLinks.Clear();
            popupMenuExportScanner.ItemLinks.Add(barButtonItemExportScannerFile);
            popupMenuExportScanner.ItemLinks.Add(barButtonItemExportScannerCamera);
            if (scannerTab.selectedScanner != null && scannerTab.selectedScanner.IsConnected())
            {
                string projectorID = scannerTab.selectedScanner.GetProjectorID();
                if (projectorID != null && projectorID.Contains("TB2"))
                {
                    barButtonItemExportScannerCamera.Caption = "To Scanner";
                    popupMenuExportScanner.ItemLinks.Add(barButtonItemExportConvertToCarbon);
                }
                else
                    barButtonItemExportScannerCamera.Caption = "To Camera";
            }
            
        }

        /// <summary>
        /// An empty Paths_ScanProject shows UI_StatusNone; otherwise only the file name part is
        /// shown. Any exception while reading it is swallowed and leaves the name empty.
        /// </summary>
        private void updateStatus()
        {
            string projectName = "";
            try
            {
                projectName = !string.IsNullOrEmpty(Settings.Default.Paths_ScanProject) ? Path.GetFileName(Settings.Default.Paths_ScanProject) : Messages.UI_StatusNone;
            }
            catch { }

            statusProjectName.Caption = string.Format(Messages.UI_ProjectName, projectName);
            // The scan count shown is the number of entries in Project.groups.
            statusNumberOfScans.Caption = string.Format(Messages.UI_NumberOfScans, Project.groups.Count.ToString());
            StatusIndicatorButton.Enabled = PluggableScannerBase.ScannerManager.NumScanners > 0;
        }

        private void updateCameraLiveView()
        {
            if (mainCtrl == null)
                return;

            // The live view menu bar shows only on the calibration or post-process page, and only
            // when at least one scanner exists.
            bool liveViewSelected = ribbon.SelectedPage == rpCalibration || ribbon.SelectedPage == rpPostProcess;
            mainCtrl.MenuBarVisible = liveViewSelected && PluggableScannerBase.ScannerManager.NumScanners > 0;
        }

        private void ribbon_SelectedPageChanged(object sender, EventArgs e)
        {
            // tabPageLookup maps each ribbon page to the tab shown in the main control.
            mainCtrl.SetCurrentTab(tabPageLookup[ribbon.SelectedPage]);

            // Entering post-process picks the mode control. Leaving for any other page stops live
            // scanning; the list returned through the out parameter is not used.
            if (ribbon.SelectedPage == rpPostProcess)
                updatePostProcessUI();
            else
            {
                List<string> ignore;
                LiveScanManager.Stop(out ignore);
            }
            updateUI();
        }

        /// <summary>
        /// Acts on the first pressed mode button in processControlLookup. If UI.SetProjectControl
        /// refuses the switch and a control is already active, that control's button is pressed
        /// again. Otherwise the control is recorded and its glyph and caption are copied onto the
        /// mode-select button.
        /// </summary>
        private void updatePostProcessUI()
        {
            foreach (var kv in processControlLookup)
            {
                if (kv.Value.Item1.Down)
                {
                    if (!UI.SetProjectControl(kv.Key, kv.Value.Item2) && currentProjectControl != null)
                    {
                        processControlLookup[currentProjectControl].Item1.Down = true;                        
                    }
                    else
                    {
                        currentProjectControl = kv.Key;
                        barButtonItemModeSelect.LargeGlyph = kv.Value.Item1.LargeGlyph;
                        barButtonItemModeSelect.Caption = kv.Value.Item1.Caption;
                    }
                    // Only one pressed button is handled per call.
                    break;
                }

            }

            updateUI();
        }
        
        /// <summary>
        /// New, open, delete and import share the same rule: on success, go to the post-process
        /// page if it is visible, otherwise to Getting Started.
        /// </summary>
        private void barButtonNewProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (UI.NewProject())
                ribbon.SelectedPage = rpPostProcess.Visible ? rpPostProcess : rpGettingStarted;
        }

        private void barButtonOpenProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (UI.LoadProject())
                ribbon.SelectedPage = rpPostProcess.Visible ? rpPostProcess : rpGettingStarted;
        }

        private void barButtonDeleteProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (UI.DeleteProject())
                ribbon.SelectedPage = rpPostProcess.Visible ? rpPostProcess : rpGettingStarted;
        }

        private void barButtonExportProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.ExportProject();
        }

        private void barButtonImportProject_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (UI.ImportProject())
                ribbon.SelectedPage = rpPostProcess.Visible ? rpPostProcess : rpGettingStarted;
        }

        private void barCheckExport_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Skips the change when updateExportType set Down, so syncing the check marks does not
            // rewrite the saved choice.
            if (isUpdatingExportTypes)
                return;

            // parse extension from menu item caption
            string ext = e.Item.Caption.Substring(e.Item.Caption.LastIndexOf("(.") + 1);
            // Example: for a caption "Mesh (.stl)", LastIndexOf("(.") finds the "(", +1 leaves
            // ".stl)", and cutting at ')' stores ".stl" with its leading dot, the same form as the
            // ".txt" used for marker export.
            ext = ext.Substring(0, ext.IndexOf(')'));
            Settings.Default._ExportSelectedExts = ext;
        }

        /// <summary>
        /// Checks each check-item link whose caption contains the stored extension and unchecks the
        /// rest. Only links of exactly type BarCheckItemLink are touched.
        /// </summary>
        private void updateExportType()
        {
            isUpdatingExportTypes = true;
            string selected = Settings.Default._ExportSelectedExts;
            foreach (BarItemLink link in popupMenuExportType.ItemLinks)
            {
                if (link.GetType()==typeof(BarCheckItemLink))
                {
                    BarCheckItemLink checkLink = (BarCheckItemLink)link;
                    checkLink.Item.Down = checkLink.Item.Caption.Contains(selected);
                }
            }

            isUpdatingExportTypes = false;
        }

        private void barButtonExportSelectedScans_ItemClick(object sender, ItemClickEventArgs e)
        {
            export(false);
        }

        /// <summary>
        /// The license check comes before the loaded-scan check. The folder dialog opens at
        /// Paths.ExportScans, and the chosen folder is saved and persisted before the export
        /// starts.
        /// </summary>
        private void export(bool markers)
        {
            if (!Licensing.AllowScanExport)
            {
                Report.Error(Errors.LicenseRestrictionMessage);
                return;
            }

            if (Project.nLoaded() == 0)
                Common.Report.Error(Errors.NoScansLoaded);
            else
            {
                ExportFolderBrowser.SelectedPath = Paths.ExportScans;
                if (ExportFolderBrowser.ShowDialog(this) == DialogResult.OK)
                {
                    Paths.ExportScans = ExportFolderBrowser.SelectedPath;
                    ApplicationSettings.Save();

                    // Scan export uses the extension picked in the export type menu; marker export
                    // always writes ".txt".
                    if (!markers)
                        Engine.Export(ExportFolderBrowser.SelectedPath, Settings.Default._ExportSelectedExts);                    
                    else
                        Engine.Export(ExportFolderBrowser.SelectedPath, ".txt");
                }
            }
        }

        /// <summary>
        /// The multi-select mode and the last filter index come from settings. A filter index that
        /// cannot be applied is ignored, so the dialog still opens.
        /// </summary>
        private void import(bool markers)
        {
            openFileImport.Multiselect = Settings.Default._ScanTreeAllowMultiSelect;

            try
            {
                openFileImport.FilterIndex = Settings.Default._ImportFilterIndex;
            }
            catch
            { }


            // In single-select mode, loaded groups are unloaded before importing. If
            // UI.CheckGroupsModified returns false, the import stops before the file dialog opens.
            if (!Settings.Default._ScanTreeAllowMultiSelect)
            {
                if (UI.CheckGroupsModified(Project.getLoadedGroups()))
                    Engine.UnloadAll();
                else
                    return;
            }

            if (openFileImport.ShowDialog(this) == DialogResult.OK)
            {
                // The filter index is saved only after a confirmed dialog and is restored on the
                // next import.
                Settings.Default._ImportFilterIndex = openFileImport.FilterIndex;
                Engine.ImportFiles(new List<string>(openFileImport.FileNames), markers);
            }
        }

        private void barButtonImportScan_ItemClick(object sender, ItemClickEventArgs e)
        {
            import(false);
        }

        private void barButtonSaveAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            Engine.SaveProject();
        }

        private void buttonChangeGlobalScale_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The scale dialog is modal and is disposed when it closes.
            using (GlobalScaleForm f = new GlobalScaleForm())
                f.ShowDialog();
        }

        private void barButtonAlignMeshGeometry_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The four align buttons differ only in the Processing_Alignment_Type stored before
            // the same Engine.Align call on the project view's d3dControl.
            Settings.Default.Processing_Alignment_Type = Settings.AlignType.meshGeometry;
            Engine.Align(projectTab.d3dControl);
        }

        private void barButtonAlignSelectedGeometry_ItemClick(object sender, ItemClickEventArgs e)
        {
            Settings.Default.Processing_Alignment_Type = Settings.AlignType.selectedGeometry;
            Engine.Align(projectTab.d3dControl);
        }

        private void barButtonAlignFine_ItemClick(object sender, ItemClickEventArgs e)
        {
            Settings.Default.Processing_Alignment_Type = Settings.AlignType.fine;
            Engine.Align(projectTab.d3dControl);
        }

        private void barButtonAlignMarkers_ItemClick(object sender, ItemClickEventArgs e)
        {
            Settings.Default.Processing_Alignment_Type = Settings.AlignType.markers;
            Engine.Align(projectTab.d3dControl);
        }

        private void Lock_ItemClick(object sender, ItemClickEventArgs e)
        {
            Engine.ReverseLockSelected();
        }

        private void barButtonCombine_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.Combine();
        }

        private void barCheckItemEnableAdvancedCombine_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool isScanSelected = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.MeshOnly) >= 1;
            int nMarkers = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.MarkersOnly);
            bool isGroupSelected = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.GroupOnly) >= 1;
            bool isPointsSelected = Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.PointsOnly) >= 1;

            // When any loaded group is selected, both the scan and points flags are passed as
            // false.
            AdvancedCombineForm f = new AdvancedCombineForm(isGroupSelected ? false : isScanSelected, isGroupSelected ? false : isPointsSelected);
            f.ShowDialog();
        }

        private void buttonFinalizeAddMerge_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.FinalizeSelected();
        }


        private void StatusIndicatorButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Manual retry of the scanner connection from the status indicator.
            Engine.ScannerConnect();
        }

        /// <summary>
        /// With no scanners, the glyph shows invalid and the tooltip is removed. Otherwise the
        /// glyph and tooltip text follow whether Status.status is OK.
        /// </summary>
        private void updateStatusIndicator()
        {
            if (PluggableScannerBase.ScannerManager.NumScanners <= 0)
            {
                StatusIndicatorButton.Glyph = Resources._16x16_status_INVALID;
                StatusIndicatorButton.SuperTip = null;
            }
            else
            {
                SuperToolTip toolTip = new SuperToolTip();
                if (Status.status == Status.StatusInfo.OK)
                {
                    StatusIndicatorButton.Glyph = Resources._16x16_status_OK;
                    toolTip.Items.Add(Messages.UI_ScannerOK);
                }
                else
                {
                    StatusIndicatorButton.Glyph = Resources._16x16_status_INVALID;
                    toolTip.Items.Add(Errors.UI_ScannerError);
                }
                StatusIndicatorButton.SuperTip = toolTip;
            }
        }

        /// <summary>
        /// Does nothing when no scanner is selected. Otherwise the job disconnects a connected
        /// scanner and then connects it again, under the progress display. The selected scanner is
        /// read again when the job runs.
        /// </summary>
        private void RefreshScannerButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (scannerTab.selectedScanner == null)
                return;

            GenericJob job = new GenericJob(delegate
                                                 {
                                                    if (scannerTab.selectedScanner.IsConnected())
                                                        scannerTab.selectedScanner.Disconnect();

                                                    scannerTab.selectedScanner.Connect();
                                                 });
            Engine.processingProgress.perform(job, Messages.ScannerConnectCaption, Messages.ScannerReconnect);
        }

        private void License_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The details form is shown without blocking the main window.
            Details f = new Details();
            f.Show();
        }

        private void barButtonDebug_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.ViewScanImages();
        }

        private void setBarItemVisibility(BarItem item, bool visible)
        {
            // Maps true to Always and false to Never, so a hidden item takes no space.
            item.Visibility = visible ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        private void FS3DMainW_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A false result from UI.CheckProjectModified cancels the close.
            if (!UI.CheckProjectModified())
            {
                e.Cancel = true;
            }

            if (!e.Cancel)
            {
                // stop handscan thread so it doesn't crash
                if (HandScanManager.isActive)
                {
                    // The hand scan is ended before the scanners are shut down.
                    EngineHandler.CallHandScanEnd();
                }

                StatusString.PopupParentWindow = null;
                // disconnect scanner(s)
                GenericJob job = new GenericJob(PluggableScannerBase.ScannerManager.Exit);
                // Scanner shutdown runs as a GenericJob under the progress display with the
                // closing captions.
                Engine.processingProgress.perform(job, Messages.UI_Closing, Messages.DisconnectingScanners);
            }


            // clear contents of temp folder for geo wrap
            string tempGeomagicPath = Path.GetTempPath() + Settings.Default.Paths_GeomagicTempFolder; // temp directory on local machine
            // Failures while deleting the temp folder are only logged, so they never stop the
            // window from closing.
            try
            {
                if (Directory.Exists(tempGeomagicPath))
                {
                    Directory.Delete(tempGeomagicPath, true);
                }
            }
            catch (Exception ex)
            {
                ApplicationTracker.Log(ex.Message);
            }

        }

    }
}
