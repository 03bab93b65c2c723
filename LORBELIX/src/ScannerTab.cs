/*
 * Shows one inner page per scanner in ScannerManager.scannerList, each hosting that scanner's
 * calibration control from a per-scanner cache. Connect, disconnect and plugin hot-swap events
 * rebuild the cache, disposing controls of scanners that are gone and creating controls for new
 * ones. updateScannerTabs then rebuilds the pages only when the counts, cache keys or page titles
 * are out of step. Page titles are scanner names, and selectedScanner maps the selected title back
 * to a scanner, which RemoveScanner and RenameScanner use. Changing the page raises
 * CalibrationTabChanged, which this tab's own handler ignores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common;
using Common.Resources;
using CommonUI;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using System.Linq;

namespace LORBELIX
{
    public class ScannerTab : BaseTab
    {
		#region Member Properties
		#region UI
		private IContainer components;
		private XtraTabControl scannerTabControl;
		private XtraTabPage xtraTabPage2;
		private XtraTabPage xtraTabPage1;
		#endregion /* UI */

		/// <summary>
		/// Maps each scanner to its calibration control; a value may be null, and its page is then
		/// left empty. updateScannerCalibrationLookup replaces the whole dictionary.
		/// </summary>
		private Dictionary<Scanner, ScannerCtrl> scannerCalibrationLookup = new Dictionary<Scanner, ScannerCtrl>();
		#endregion /* Member Properties */

		public ScannerTab()
		{
			// Initialize UI
			InitializeComponent();
			// Without a UI no handlers are attached, so engine events never fill the tabs.
			if (!UI.Exists)
			{
return;
			}

			EngineHandler.CalibrationUpdate += Engine_CalibrationUpdate;
			// Broadcasts the selected scanner's ID on every page change, or null when no page is
			// selected.
			this.scannerTabControl.SelectedPageChanged += (o,e) => EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.CalibrationTabChanged, this.selectedScanner == null ? null : this.selectedScanner.scannerID);
		}
		#region updateUI
		public void updateUI(bool selectLast)
		{
			updateScannerTabs(selectLast);
		}
		#endregion /* updateUI */

		#region tabsRequireUpdate
		/// <summary>
		/// Page order is not compared, so scanners A,B shown as pages B,A give false and cause no
		/// rebuild.
		/// </summary>
		private bool tabsRequireUpdate()
		{
			// Check if scanners have been added or removed
			if (scannerTabControl.TabPages.Count != ScannerManager.scannerList.Count)
			{
return true;
			}

			// Check to see if tabs don't contain all known scanners
			bool foundScanner;
			foreach (Scanner scanner in ScannerManager.scannerList)
			{
				if (!scannerCalibrationLookup.ContainsKey(scanner)) return true;
				foundScanner = false;

				foreach (XtraTabPage tab in scannerTabControl.TabPages)
				{
					if (tab.Text == scanner.ScannerName)
					{
						foundScanner = true;
						break;
					}
				}
				if (!foundScanner)
				{
					return true;
				}
			}

			return false;
		}
		#endregion /* tabsRequireUpdate */
		#region updateScannerTabs
		private void updateScannerTabs(bool selectLast)
		{
			// Check if tabs don't already match
			if (!tabsRequireUpdate())
			{
return;
			}
			// The old index is restored only when the count is unchanged. For example, a rename
			// among 3 scanners keeps index 1. After an add or a removal, the index falls back to
			// selectLast or the control's default.
			int currentlySelectedIndex = -1;
			if (scannerTabControl.TabPages.Count == ScannerManager.scannerList.Count)
			{
				currentlySelectedIndex = scannerTabControl.SelectedTabPageIndex;
			}

			// Rebuild tabs
			scannerTabControl.BeginUpdate();
			// Clearing detaches the hosted controls. The cached instances are re-added below
			// rather than recreated.
			scannerTabControl.TabPages.Clear();
			foreach (Scanner scanner in ScannerManager.scannerList)
			{
				XtraTabPage tab = scannerTabControl.TabPages.Add(scanner.ScannerName);
				PluginUI pluginUI = PluginManagerUI.GetPlugin(scanner.pluginID);
				if (pluginUI != null)
				{
					tab.Image = pluginUI.PluginIcon32x32;
				}

				if (scannerCalibrationLookup.ContainsKey(scanner))
				{
					ScannerCtrl sctrl = scannerCalibrationLookup[scanner];
					if (sctrl != null)
					{
					tab.Controls.Add(sctrl);
					sctrl.Dock = DockStyle.Fill;
					}
				}

				// Set Header
				tab.Appearance.HeaderActive.Font = new Font( tab.Appearance.HeaderActive.Font, FontStyle.Bold );


			}

			// Change Selection
			int scannerCount = scannerTabControl.TabPages.Count;
			// selectLast takes precedence over restoring; with 3 scanners, index 2 is selected.
			if ( selectLast && scannerCount > 0 )
			{
				scannerTabControl.SelectedTabPageIndex = scannerCount - 1;
			}
			else if( currentlySelectedIndex != -1 )
			{
				scannerTabControl.SelectedTabPageIndex = currentlySelectedIndex;
			}

			// Setup lookand feel
			if ( scannerCount > 1 )
			{
				// With a single scanner the header is hidden and the flat style is used.
				scannerTabControl.ShowTabHeader = DefaultBoolean.True;
				scannerTabControl.LookAndFeel.SetDefaultStyle();
			}
			else
			{
				scannerTabControl.ShowTabHeader = DefaultBoolean.False;
				scannerTabControl.LookAndFeel.SetFlatStyle();
			}
			scannerTabControl.EndUpdate();
		}
		#endregion /* updateScannerTabs */

		#region Property SelectedScanner
		/// <summary>
		/// Works only while page titles equal ScannerName, because the lookup is by title.
		/// </summary>
		public Scanner selectedScanner
		{
			get
			{
				XtraTabPage page = scannerTabControl.SelectedTabPage;
				if (page != null)
				{
					return ScannerManager.GetScannerByName( page.Text );
				}
				return null;
			}
		}
		#endregion /* Property SelectedScanner */

		#region RemoveScanner
		public void RemoveScanner(bool openPrompt)
		{
			Scanner scanner = selectedScanner;
			if (scanner == null )
			{
				Report.Error( Errors.Calibration_NoScannerSelected );
				return;
			}

			if( openPrompt )
			{
				if ( LORBELIXMsg.ShowYesNo( Messages.UI_DeleteScannerPrompt ) != DialogResult.Yes )
				{
					return; //delete cancelled
				}
			}
			// Removal is by name. A quiet reconnect follows, with its reports suppressed inside
			// the using block.
			Engine.RemoveScanner( scanner.ScannerName);

			/* We still want to scan for inactive scanners every so often */
			using ( new Report.Quiet() )
			{
				Engine.ScannerConnect();
			}

			// Passing true moves the selection to the last remaining page.
			updateUI( true );
		}
		#endregion /* RemoveScanner */

		#region RenameScanner
		public void RenameScanner()
		{
			Scanner scanner = selectedScanner;
			if ( scanner == null )
			{
				return;
			}

			string result = TextInput.Popup( Messages.UI_Rename, string.Format(Messages.UI_RenamePrompt, scanner.ScannerName), scanner.ScannerName );
			// A null result ends without renaming.
			if( result == null )
			{
return;
			}
			// The new name is cut to at most 40 characters; a 50-character input keeps its first
			// 40.
			Engine.RenameScanner( scanner.ScannerName, result.Substring( 0, Math.Min( result.Length, 40 ) ) );
		}
		#endregion /* RenameScanner */

		#region Event Handlers
		private void updateScannerCalibrationLookup()
		{
			// Pages are cleared before disposing, so no page still hosts a disposed control. This
			// also forces the next tabsRequireUpdate to rebuild whenever any scanner is listed.
			scannerTabControl.TabPages.Clear();
			// Create new controls for PluggableScanners
			var pluggableScannerCtrlLookup = new Dictionary<Scanner,ScannerCtrl>();

			// delete any old entries that are not needed anymore
			foreach (var kvp in this.scannerCalibrationLookup)
			{
				// Listed scanners keep their existing control instance; the controls of unlisted
				// scanners are disposed.
				if (ScannerManager.scannerList.Contains(kvp.Key))
				{
					pluggableScannerCtrlLookup.Add(kvp.Key, kvp.Value);
				}
				else if (kvp.Value != null)
				{
					kvp.Value.Dispose();
				}
			}

			// then let's add the new CalibrationCtrls
			foreach (var scanner in ScannerManager.scannerList)
			{
				if ( !pluggableScannerCtrlLookup.Keys.Contains( scanner) )
				{
					// The result is cached even when it is null; updateScannerTabs skips null
					// values.
					var newValue = PluginManagerUI.createCalibrationCtrl( scanner.scannerID );
					pluggableScannerCtrlLookup.Add( scanner, newValue );
				}
			}
			this.scannerCalibrationLookup = pluggableScannerCtrlLookup;
		}
		private void Engine_CalibrationUpdate( EngineHandler.CalibrationEventState state, string _scannerID )
		{
			// Ignoring this state stops the broadcast raised on a page change from looping back
			// into a rebuild.
			if (state == EngineHandler.CalibrationEventState.CalibrationTabChanged)
			{
return;
			}

			// force update in the case of update OR new plugin added
			if (state == EngineHandler.CalibrationEventState.Connected
				|| state == EngineHandler.CalibrationEventState.Disconnected
				|| state == EngineHandler.CalibrationEventState.PluginHotSwap)
			{
				updateScannerCalibrationLookup();
			}
			// Only connect and disconnect select the last page; other states keep the prior
			// selection when the count is unchanged.
			updateUI( state == EngineHandler.CalibrationEventState.Connected || 
				state == EngineHandler.CalibrationEventState.Disconnected );
		}
		#endregion /* Event Handlers */

		#region Microsoft .NET autogenerated code - NO SOURCE EDITINGS ALLOWED
		#region UI Components
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Class Initializer
		/// <summary>
		/// The two designer pages are dropped by the first rebuild or cache refresh, since both
		/// clear all pages.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScannerTab));
			this.scannerTabControl = new DevExpress.XtraTab.XtraTabControl();
			this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
			this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
			((System.ComponentModel.ISupportInitialize)(this.scannerTabControl)).BeginInit();
			this.scannerTabControl.SuspendLayout();
			this.SuspendLayout();
			//
			// scannerTabControl
			//
			resources.ApplyResources(this.scannerTabControl, "scannerTabControl");
			this.scannerTabControl.Name = "scannerTabControl";
			this.scannerTabControl.SelectedTabPage = this.xtraTabPage1;
			this.scannerTabControl.TabPages.Add(this.xtraTabPage1);
			this.scannerTabControl.TabPages.Add(this.xtraTabPage2);
			//
			// xtraTabPage1
			//
			this.xtraTabPage1.Name = "xtraTabPage1";
			resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
			//
			// xtraTabPage2
			//
			this.xtraTabPage2.Name = "xtraTabPage2";
			resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
			//
			// ScannerTab
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.scannerTabControl);
			this.DoubleBuffered = true;
			this.LookAndFeel.SkinName = "Money Twins";
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "ScannerTab";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.scannerTabControl)).EndInit();
			this.scannerTabControl.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion /* Class Initializer */
		#endregion /* UI Components */
		#endregion /* Microsoft .NET autogenerated code */
    }
}
