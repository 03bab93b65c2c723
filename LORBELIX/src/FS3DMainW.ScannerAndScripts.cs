/*
 * Handles the main form's ribbon and status-bar commands: alignment undo and reset, script buttons
 * and the hot-key menu, post-processing actions, marker export, import and scaling, scanner add,
 * remove, import and export, launching an external wrap tool, and drawing a logo in the free
 * right-hand space of the ribbon panel. Split buttons such as UndoAlign and
 * barButtonMarkersDropdown remember the last sub-item chosen by copying its caption, and a click
 * on the main button dispatches by comparing captions. Script buttons are backed by the persisted
 * Settings.Default._ScriptButtonPaths collection, with one slot per entry in scriptButtons and
 * each button's Tag holding its slot index. Adding, removing and running scripts all go through
 * that collection, and updateScriptButtons must run after every change to resync visibility,
 * enabled state and tooltips. Scanner export handlers check in the same order: a scanner is
 * selected, it is calibrated, then its plugin ID is allowed.
 */
using System;
using DevExpress.Utils;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LuaInterface;
using Microsoft.Win32;
using Common;
using CommonUI;
using PluggableScannerBase;
using Point = System.Drawing.Point;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using LORBELIX.Properties;
using PluginRotaryInterface;

namespace LORBELIX
{
    public partial class FS3DMainW : RibbonForm
    {
        #region Debug UI

        /// <summary>
        /// Main part of the split button: it repeats whichever sub-action last wrote its caption
        /// into UndoAlign.Caption; a caption matching neither sub-item does nothing.
        /// </summary>
        private void UndoAlign_ItemClick(object sender, ItemClickEventArgs e)
        {
            string caption = UndoAlign.Caption;
            if(caption.Equals(barButtonItemUndoAlign.Caption))
            {
                undoAlign();
            }
            else if(caption.Equals(barButtonItemResetPosition.Caption))
            {
                resetPosition();
            }
        }

        private void barButtonCopyLastAlign_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.copyLastAlignSelected();
        }

        private void undoAlign()
        {
            UI.UndoAlignSelected();
        }

        private void resetPosition()
        {
            // Resets the object position in the project's 3D control, then raises a project update
            // through the engine handler.
            projectTab.d3dControl.ResetObectPosition();
            Common.EngineHandler.CallProjectUpdate();
        }

        private void barButtonItemUndoAlign_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The caption is copied before the action runs, so the next click on the main button
            // repeats this action.
            UndoAlign.Caption = barButtonItemUndoAlign.Caption;
            undoAlign();
        }

        private void barButtonItemResetPosition_ItemClick(object sender, ItemClickEventArgs e)
        {
            UndoAlign.Caption = barButtonItemResetPosition.Caption;
            resetPosition();
        }
        #endregion

        #region Hot keys

        private void updateScriptButtons()
        {
            int i;

            // When the stored collection is missing or its size differs from the button count, it
            // is rebuilt with one empty string per button and all earlier paths are dropped; for
            // example, 4 stored paths with 5 buttons become 5 empty slots.
            if(Settings.Default._ScriptButtonPaths == null || Settings.Default._ScriptButtonPaths.Count != scriptButtons.Length)
            {
                Settings.Default._ScriptButtonPaths = new StringCollection();
                for(i = 0; i < scriptButtons.Length; i++)
                    Settings.Default._ScriptButtonPaths.Add(string.Empty);
            }

            StringCollection paths = Settings.Default._ScriptButtonPaths;
            int count = 0;
            for(i = 0; i < scriptButtons.Length; i++)
            {
                string fullPath = paths[i];
                bool exists = File.Exists(fullPath);
                // A blank slot hides its button. A non-blank path whose file no longer exists
                // still shows the button, but disabled, with a tooltip that carries the
                // missing-file error.
                scriptButtons[i].Visibility = string.IsNullOrWhiteSpace(fullPath) ? BarItemVisibility.Never : BarItemVisibility.Always;
                scriptButtons[i].Enabled = exists;
                // count tallies assigned slots, including slots whose files are missing.
                if(!string.IsNullOrWhiteSpace(fullPath))
                    count++;
                if(string.IsNullOrWhiteSpace(fullPath))
                {
                    scriptButtons[i].SuperTip = null;
                    continue;
                }
                string fileName = Path.GetFileName(fullPath);
                string error = exists ? null : Common.Resources.Errors.ScriptFileMissing;
                UIUtility.SetSuperTip(scriptButtons[i], fileName, fullPath, error);
            }
            // The add button shows only while at least one slot is blank: 3 of 5 slots assigned
            // leaves it visible, 5 of 5 hides it.
            buttonAddScript.Visibility = count < scriptButtons.Length ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        private void updateHotKeyMenu()
        {
            // Old links are cleared first so repeated calls don't pile up duplicate entries; new
            // BarButtonItems are created on each call.
            barMenuHotKeys.ClearLinks();
            if(HotKeyManager.numHotKeys == 0)
            {
                barMenuHotKeys.Visibility = BarItemVisibility.Never;
                return;
            }

            // For each tuple, Item1 is the menu caption (entries with a blank caption are
            // skipped), Item2 is the hot key whose text becomes the shortcut display, and Item3 is
            // an optional hint.
            List<Tuple<string, HotKey, string>> keyList = HotKeyManager.keyList;
            foreach(var tuple in keyList)
            {
                if(string.IsNullOrWhiteSpace(tuple.Item1))
                    continue;

                HotKey hk = tuple.Item2;
                var buttonItem = new BarButtonItem(ribbon.Manager, tuple.Item1);
                if(!string.IsNullOrWhiteSpace(tuple.Item3))
                    buttonItem.Hint = tuple.Item3;

                buttonItem.ShortcutKeyDisplayString = hk.ToString();
                // hk is declared inside the loop, so each lambda captures its own key rather than
                // the last one.
                buttonItem.ItemClick += ((sender, args) => hk.PerformPressed());
                barMenuHotKeys.AddItem(buttonItem);
            }

            // The menu can still end up hidden when numHotKeys is non-zero but every entry had a
            // blank caption.
            barMenuHotKeys.Visibility = barMenuHotKeys.ItemLinks.Count > 0 ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        private void buttonScriptEditor_ItemClick(object sender, ItemClickEventArgs e)
        {
            Refresh();
            // The editor form is created on first use and reused while the field stays non-null;
            // each click shows it and brings focus to it.
            if(automationForm == null)
            {
                automationForm = new AutomationForm();
            }
            automationForm.Show();
            automationForm.Focus();
        }
        #endregion

        #region postProcess



        private void postProcess_ItemClick(object sender, ItemClickEventArgs e)
        {
            updatePostProcessUI();
        }

        private void buttonUnCombine_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.UnCombine();
        }

        private void buttonClearTuneData_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.DeleteSelectedGroups();
        }

        private void buttonClearAllTuneData_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.DeleteAllGroups();
        }
        #endregion

        #region Panel buttons

        private void barButtonCalibrationPanel_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Switches the ribbon to the calibration page.
            ribbon.SelectedPage = rpCalibration;
        }

        private void barButtonProjectPanel_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Switches the ribbon to the post-process page.
            ribbon.SelectedPage = rpPostProcess;
        }
        #endregion

        #region Markers
        private void barButtonMarkersDropdown_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Uses the same caption-based dispatch as UndoAlign_ItemClick; a caption matching none
            // of the three sub-items does nothing.
            string caption = barButtonMarkersDropdown.Caption;
            if(caption.Equals(barButtonItemMarkersExport.Caption))
            {
                export(true);
            }
            else if(caption.Equals(barButtonItemMarkersImport.Caption))
            {
                import(true);
            }
            else if(caption.Equals(barButtonItemMarkersScale.Caption))
            {
                Engine.scaleAlignMarkers();
            }
        }

        private void barButtonItemMarkersExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Caption and large glyph are switched together so the dropdown both shows and repeats
            // the last chosen marker action.
            barButtonMarkersDropdown.Caption = barButtonItemMarkersExport.Caption;
            barButtonMarkersDropdown.LargeGlyph = Resources._32x32_export_markers;
            export(true);
        }

        private void barButtonItemMarkersImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            barButtonMarkersDropdown.Caption = barButtonItemMarkersImport.Caption;
            barButtonMarkersDropdown.LargeGlyph = Resources._32x32_import_markers;
            import(true);
        }

        private void barButtonItemMarkersScale_ItemClick(object sender, ItemClickEventArgs e)
        {
            barButtonMarkersDropdown.Caption = barButtonItemMarkersScale.Caption;
            barButtonMarkersDropdown.LargeGlyph = Resources._32x32_scale_markers;
            Engine.scaleAlignMarkers();
        }
        #endregion

        #region Scanner

        private void barButtonTest_ItemClick(object sender, ItemClickEventArgs e)
        {
        }


        private void buttonRotaryControl_ItemClick(object sender, ItemClickEventArgs e)
        {
            StaticForm<RotarySettings>.Show(this);
        }


        private void barButtonAddScanner_ItemClick(object sender, ItemClickEventArgs e)
        {
            UI.AddScanner();
        }

        private void barButtonRemoveScanner_ItemClick(object sender, ItemClickEventArgs e)
        {
            scannerTab.RemoveScanner(true);
        }

        private void barButtonScannerRename_ItemClick(object sender, ItemClickEventArgs e)
        {
            scannerTab.RenameScanner();
        }
        #endregion

        /// <summary>
        /// Draws the logo in the ribbon panel, right-aligned, and skips drawing whenever it would
        /// not fit cleanly.
        /// </summary>
        private void ribbon_Paint(object sender, PaintEventArgs e)
        {
            RibbonViewInfo info = ribbon.ViewInfo;
            if(info == null)
                return;

            RibbonPanelViewInfo panel = info.Panel;
            if(panel == null)
                return;

            Rectangle rect = panel.Bounds;

            RibbonPageGroupViewInfoCollection groups = panel.Groups;
            if(groups == null)
                return;

            // With no groups, x stays at the panel's left edge, so the overlap check only tests
            // the panel itself.
            int x = rect.X;
            if(groups.Count > 0)
            {
                Rectangle lrect = groups[groups.Count - 1].Bounds;
                x = lrect.Right;
            }

            Image img = Resources.logo;
            // A logo taller than the panel is not drawn at all rather than being clipped.
            if(rect.Height < img.Height)
                return;

            const int xPad = 15;
            // Centres the logo vertically: a 100 px panel with a 60 px logo gives 50 - 30 = 20.
            int yOff = rect.Height / 2 - img.Height / 2;

            // The left edge is computed as the panel width minus the logo width minus 15; for
            // example, 1000 - 120 - 15 = 865. If the last group ends at 900, this is less than x
            // and nothing is drawn, so the logo never overlaps the groups.
            rect.X = rect.Width - img.Width - xPad;
            if(rect.X < x)
                return;

            rect.Width = img.Width;
            rect.Y += yOff;
            rect.Height = img.Height;
            e.Graphics.DrawImage(img, rect.Location);
        }

        private void scriptButtonClick(object sender, ItemClickEventArgs e)
        {
            // which button was clicked? use tag to return index.
            int i = (int)e.Item.Tag;

            // The file can vanish after the buttons were last updated, so existence is checked
            // again before running.
            string path = Settings.Default._ScriptButtonPaths[i];
            if(!File.Exists(path))
                return;

            // The success message is issued inside the Report.Quiet scope, and only when
            // RunScriptFile returns true.
            using(new Report.Quiet())
            {
                if(ScriptManager.RunScriptFile(path))
                    Report.Success(string.Format(Common.Resources.Messages.ScriptRanSuccessfully, path));
            }
        }

        private void ribbonStatusBar_MouseClick(object sender, MouseEventArgs e)
        {
            // Any open script popup is hidden on every click, so a left click or a click elsewhere
            // dismisses it.
            popupMenuScriptButtons.HidePopup();

            if(e.Button != MouseButtons.Right) return;
            // Only a right-click that lands on a button link belonging to one of the script
            // buttons opens the menu.
            RibbonHitInfo hi = ribbonStatusBar.CalcHitInfo(e.Location);
            if(hi.Item == null || hi.Item.Item == null) return;
            BarButtonItemLink link = hi.Item as BarButtonItemLink;
            if(link == null) return;
            foreach(BarButtonItem item in scriptButtons)
            {
                if(item != hi.Item.Item)
                    continue;

                // The clicked button is stored in the remove item's Tag, which
                // barButtonRemoveButton_ItemClick reads back.
                barButtonRemoveButton.Tag = item;
                // The popup opens at the bottom-left corner of the clicked link, in screen
                // coordinates.
                popupMenuScriptButtons.ShowPopup(new Point(link.ScreenBounds.Left, link.ScreenBounds.Bottom));
                break;
            }
        }

        private void barButtonRemoveButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            BarButtonItem btn = barButtonRemoveButton.Tag as BarButtonItem;
            // Requires the stored item to be a BarButtonItem whose own Tag is the int slot index;
            // anything else is ignored.
            if(btn == null || !(btn.Tag is int))
                return;

            // The slot is blanked rather than removed, so the collection length stays equal to
            // scriptButtons.Length; a shorter collection would make updateScriptButtons reset
            // every slot.
            Settings.Default._ScriptButtonPaths[(int)btn.Tag] = string.Empty;
            Settings.Default.Save();
            updateScriptButtons();
        }

        private void buttonAddScript_ItemClick(object sender, ItemClickEventArgs e)
        {
            // add to first empty slot.
            StringCollection paths = Settings.Default._ScriptButtonPaths;
            // Picks the first blank slot; with none blank, nothing happens, and the add button is
            // already hidden in that case.
            for(int i = 0; i < paths.Count; i++)
                if(string.IsNullOrWhiteSpace(paths[i]))
                {
                    AddScriptButton(i);
                    break;
                }
        }

        private void AddScriptButton(int index)
        {
            OpenFileDialog dlg = new OpenFileDialog
            {
                DefaultExt = "script",
                CheckFileExists = true,
                InitialDirectory = Common.Paths.ScriptDataPath,
                Multiselect = false,
                Filter = CommonUI.Properties.Resources.ScriptFileFilter
            };
            // Rejects a file already assigned to any slot. Setting Cancel keeps the dialog open so
            // another file can be chosen. The match is exact, case-sensitive string equality.
            dlg.FileOk += ((sender, args) =>
                               {
                                    foreach(string fpath in Settings.Default._ScriptButtonPaths)
                                    {
                                        if(fpath.Equals(dlg.FileName))
                                        {
                                            Report.Error(Common.Resources.Errors.ScriptFileAlreadyAdded);
                                            args.Cancel = true;
                                            return;
                                        }
                                    }
                               });

            DialogResult res = dlg.ShowDialog(this);
            if(res != DialogResult.OK)
                return;

            // The chosen path is written into the reserved slot and saved, and the buttons are
            // then resynced.
            Settings.Default._ScriptButtonPaths[index] = dlg.FileName;
            Settings.Default.Save();
            updateScriptButtons();
        }

        /// <summary>
        /// from selects the source: 0 and 1 open the ScannerNew dialog for the named plugin, 2
        /// imports a .bin calibration file, and any other value does nothing.
        /// </summary>
        private void ImportScanner(int from)
        {
            if(from == 0)
            {
                Form sf = new ScannerNew(true, "PTGrey");
                sf.ShowDialog();
            }
            else if(from == 1)
            {
                Form sf = new ScannerNew(true, "Spinnaker");
                sf.ShowDialog();
            }
            else if(from == 2)
            {
                OpenFileDialog ofd = new OpenFileDialog
                {
                    Filter = "Calibration File|*.bin",
                    Title = "Import Calibration from File",
                    Multiselect = false
                };

                if(ofd.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                try
                {
                    // The extension is checked case-insensitively, because the dialog filter alone
                    // does not stop a typed file name with another extension.
                    if(!ofd.FileName.ToLower().EndsWith(".bin"))
                    {
                        LORBELIXMsg.ShowOK(Common.Resources.Errors.FileWrongExtension);
                    }
                    else
                    {
                        Engine.ImportScannerFromFile(ofd.FileName);
                    }
                }
                catch(Exception ex)
                {
                    // Import exceptions are only logged with their stack trace; no message is
                    // shown.
                    ApplicationTracker.Log(ex.StackTrace);
                }
            }
        }

        private void barButtonItemImportScannerPTGrey_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportScanner(0);
        }

        private void barButtonItemImportScannerSpinnaker_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportScanner(1);
        }

        private void barButtonItemImportScannerFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportScanner(2);
        }

        private bool ExportScannerToDevice(PluggableScannerBase.Scanner scanner)
        {
            // bail, cannot convert, or export spot boy scanners to device
            if(scanner.pluginID.Equals("SBPlugin"))
            {
                // Scanners from SBPlugin are refused with a message and false; for any other
                // plugin the result comes from the scanner's own ExportScanner.
                LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.Calibration_ScannerExportNoSupport, scanner.ScannerName));
                return false;
            }
            return scanner.ExportScanner();
        }

        private void ExportScannerToFile(PluggableScannerBase.Scanner scanner)
        {
            FolderBrowserDialog ofd = new FolderBrowserDialog();
            if(ofd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // make a full path, and ensure we can write there.
                    string outfile = Path.Combine(ofd.SelectedPath, scanner.ScannerName + ".bin");

                    // write to memory first, since this can fail and we may be overwriting an existing file.
                    MemoryStream ms = new MemoryStream();
                    // Exporting into memory first means a failure leaves any existing file
                    // untouched. Position must be reset to 0, otherwise CopyTo would start at the
                    // end of the stream and write an empty file.
                    scanner.Export(ms, false);
                    ms.Position = 0;

                    // The file is named after ScannerName with a .bin extension, and
                    // FileMode.Create overwrites an existing file of that name. It is opened only
                    // after the in-memory export has succeeded.
                    using(FileStream fs = new FileStream(outfile, FileMode.Create, FileAccess.Write))
                    {
                        ms.CopyTo(fs);
                        fs.Flush();
                        ms.Close();
                    }
                    LORBELIXMsg.ShowOK(Common.Resources.Messages.ExportSucceeded);
                }
                catch(Exception ex)
                {
                    // Any failure, including one while writing the file, shows the failure message
                    // and logs the stack trace.
                    LORBELIXMsg.ShowOK(Common.Resources.Messages.ExportFailed);
                    ApplicationTracker.Log(ex.StackTrace);
                }
            }
        }

        private void barButtonItemExportScannerFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The checks run in order: a scanner is selected, it is calibrated, and its plugin is
            // supported. The first one that fails shows its message and stops.
            PluggableScannerBase.Scanner scanner = scannerTab.selectedScanner;
            if(scanner == null)
            {
                LORBELIXMsg.ShowOK(Common.Resources.Errors.Calibration_NoScannerSelected);
                return;
            }
            if(!scanner.IsCalibrated())
            {
                LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.Calibration_CalibrationRequired, scanner.ScannerName));
                return;
            }
            // File export accepts AdvancePlugin and SBPlugin scanners, while device export and
            // carbon conversion accept only AdvancePlugin.
            if(!scanner.pluginID.Equals("AdvancePlugin") && !scanner.pluginID.Equals("SBPlugin"))
            {
                LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.Calibration_ScannerExportNoSupport, scanner.ScannerName));
                return;
            }

            ExportScannerToFile(scannerTab.selectedScanner);
        }

        private void barButtonItemExportScannerCamera_ItemClick(object sender, ItemClickEventArgs e)
        {
            PluggableScannerBase.Scanner scanner = scannerTab.selectedScanner;
            if(scanner == null)
            {
                LORBELIXMsg.ShowOK(Common.Resources.Errors.Calibration_NoScannerSelected);
                return;
            }
            if(!scanner.IsCalibrated())
            {
                LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.Calibration_CalibrationRequired, scanner.ScannerName));
                return;
            }
            if(!scanner.pluginID.Equals("AdvancePlugin"))
            {
                LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.Calibration_ScannerExportNoSupport, scanner.ScannerName));
                return;
            }

            // The success message appears only when the device export returns true; a false result
            // shows nothing further from this handler.
            if(ExportScannerToDevice(scannerTab.selectedScanner))
            {
                LORBELIXMsg.ShowOK(Common.Resources.Messages.ExportSucceeded);
            }
        }

        private void barButtonItemExportConvertToCarbon_ItemClick(object sender, ItemClickEventArgs e)
        {
            PluggableScannerBase.Scanner scanner = scannerTab.selectedScanner;
            if(scanner == null)
            {
                LORBELIXMsg.ShowOK(Common.Resources.Errors.Calibration_NoScannerSelected);
                return;
            }
            if(!scanner.IsCalibrated())
            {
                LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.Calibration_CalibrationRequired, scanner.ScannerName));
                return;
            }
            if(!scanner.pluginID.Equals("AdvancePlugin"))
            {
                LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.Calibration_ScannerExportNoSupport, scanner.ScannerName));
                return;
            }

            // converting scanner to carbon style is same as exporting to scanner.
            if(ExportScannerToDevice(scannerTab.selectedScanner))
            {
                // reload scanner with Carbon plugin
                string[] id = Common.PluginUtils.tokenizeID(scanner.GetProjectorID());
                // The projector ID must split into exactly two tokens, and the second token is
                // reused with the "SBPlugin::" prefix; tokens ["A", "B"] load "SBPlugin::B".
                if(id == null || id.Length != 2)
                {
                    LORBELIXMsg.ShowOK(string.Format(Common.Resources.Errors.ScannerFailedAdd, scanner.ScannerName));
                    return;
                }

                // reload the scanner
                string toLoad = "SBPlugin::" + id[1];
                string dir = scanner.Dir;
                Path.GetPathRoot(dir);

                // The scanner is replaced in this order: the currently selected scanner is
                // removed, the new ID is added, the engine connects to the scanner, and the
                // new-scanner event is raised.
                scannerTab.RemoveScanner(false);
                Engine.AddScanner(toLoad);
                Engine.ScannerConnect();
                EngineHandler.CallNewScanner();
            }
        }

        /// <summary>
        /// Reads HKLM\SOFTWARE\Geomagic\Wrap and returns the Application value of the subkey that
        /// sorts last, or an empty string if the key, its subkeys or the value are missing.
        /// </summary>
        private string getGeomagicWrap()
        {
            string geomagicLocation = "";
            string prog = "SOFTWARE\\Geomagic\\Wrap";
            RegistryKey ks = Registry.LocalMachine.OpenSubKey(prog);
            if(ks == null || ks.SubKeyCount == 0)
            {
                return "";
            }
            string[] subKeyNames = ks.GetSubKeyNames();
            // Names are sorted as strings, not as numbers, so "9" sorts after "10"; with "2015"
            // and "2017" the last entry is "2017".
            Array.Sort(subKeyNames);
            int c_num = subKeyNames.Length - 1;
            RegistryKey subKey = ks.OpenSubKey(subKeyNames[c_num]);

            // A missing value casts to null, which the next check turns into an empty string.
            geomagicLocation = (string)subKey.GetValue("Application");
            if(string.IsNullOrEmpty(geomagicLocation))
            {
                return "";
            }

            return geomagicLocation;
        }

        private void BarButtonGeomagicWrap_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Path.GetTempPath ends with a separator, so the configured folder name is appended
            // directly.
            string temp_dir = Path.GetTempPath() + Settings.Default.Paths_GeomagicTempFolder;

            // export as obj file to temp directory
            List<string> toExport = Engine.Export(temp_dir, "obj");

            Process launchGeomagic = new Process
            {
                StartInfo =
                {
                    FileName = Settings.Default.Paths_GeomagicLocation,
                    Arguments = "\"" + toExport[0] + "\""

                }
            };
            launchGeomagic.Start();
        }

        private void barCheckReferenceMarkerOnly_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Only the in-memory setting is updated; nothing is saved here.
            Settings.Default.Global_Marker_UseImportedMarkerAsOnlyTarget = barCheckReferenceMarkerOnly.Checked;
        }

        /// <summary>
        /// When disposing, releases the designer's components container, then lets the base form
        /// dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
