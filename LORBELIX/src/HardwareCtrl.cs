/*
 * Builds one check button per scanner on the owner's main menu bar and lays out the live views of
 * the pressed scanners side by side in the owner splitter's second panel. Init must run first: it
 * stores the bar manager and splitter that every other method needs, and the methods that touch
 * the bar return early while these are null. ResetUI throws away and rebuilds all buttons and
 * views from the scanner list, while UpdateUI only rearranges the existing views according to
 * which buttons are down. The button-to-view dictionary is the shared state. The
 * ignoreButtonEvents flag keeps programmatic button changes from each triggering a separate
 * relayout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using CommonUI;
using PluggableScannerBaseUI;
using PluggableScannerBase;
using Common;


namespace LORBELIX
  {
    public partial class HardwareCtrl : DevExpress.XtraEditors.XtraUserControl
      {
        BarManager ownerBarManager;
        SplitContainerControl ownerSplitter;
        /// <summary>
        /// Pairs each menu button with the live view it shows; the value is null when no plugin
        /// supplies a view for that scanner, and such a button never gets a pane.
        /// </summary>
        private readonly Dictionary<BarLargeButtonItem, LiveCtrl> 
                                               buttonControlTuples = new Dictionary<BarLargeButtonItem, LiveCtrl>();

        /// <summary>
        /// Created once and reused across every rebuild, so its click handler must stay registered
        /// exactly once.
        /// </summary>
        BarLargeButtonItem togglePanelsButton;
        /// <summary>
        /// Width of the owner's splitter bar, added once per shown pane when sizing the scanner
        /// area.
        /// </summary>
        int splitterWidth;

        public HardwareCtrl()
          {
            InitializeComponent();
          }


        public void Init(BarManager barManager, SplitContainerControl parentSplitter)
          {
            ownerBarManager = barManager;
            ownerSplitter = parentSplitter;

            ownerSplitter.SuspendLayout();
            // Visibility is forced to Both just for reading the splitter bar's width and then
            // restored, with layout suspended around the switch.
            var pvis = ownerSplitter.PanelVisibility;
            ownerSplitter.PanelVisibility = SplitPanelVisibility.Both;
            splitterWidth = ownerSplitter.SplitterBounds.Width;
            ownerSplitter.PanelVisibility = pvis;
            ownerSplitter.ResumeLayout();


            // Builds the buttons before ShowFirstScanner runs, since that method presses an
            // existing button.
            ResetUI();

            ShowFirstScanner();

            // From here on, calibration changes rebuild everything, while connection changes only
            // swap a button icon.
            EngineHandler.CalibrationUpdate           += Engine_CalibrationUpdate;
            EngineHandler.ScannerConnectionChanged    += scanner_StatusChanged;
          }


        void Engine_CalibrationUpdate(EngineHandler.CalibrationEventState state, string _scannerID)
          {
            // Any of these four states rebuilds the buttons and views, and other states are
            // ignored. On Started, the calibrating scanner's panel is also pressed open, in
            // addition to the panels that were open before.
            if( state == EngineHandler.CalibrationEventState.Started ||
                state == EngineHandler.CalibrationEventState.Cancelled ||
                state == EngineHandler.CalibrationEventState.Finished ||
                state == EngineHandler.CalibrationEventState.Updated )
              {
                ResetUI();

                if( state == EngineHandler.CalibrationEventState.Started )
                  ShowScanner(_scannerID);
              }
          }


        public void Clear()
          {
            // Disposes every live view before the pairing is emptied; the bar is left alone when
            // Init has not supplied one.
            foreach( KeyValuePair<BarLargeButtonItem, LiveCtrl> entry in buttonControlTuples )
              {
                if( entry.Value != null )
                  entry.Value.Dispose();
              }
            buttonControlTuples.Clear();

            if( ownerBarManager != null && ownerBarManager.MainMenu != null )
              ownerBarManager.MainMenu.Reset();

            this.Controls.Clear();
          }


        void ResetUI()
          {
            // Captions are saved before Clear empties the dictionary, because the new buttons are
            // fresh objects and the old down state can only be carried over by name. Two scanners
            // sharing a name would both come back down.
            var buttonNameDownList = new List<string>();                   // remember chosen buttons down or up..
            foreach( BarButtonItem button in buttonControlTuples.Keys )
              {
                if( button.Down )
                  buttonNameDownList.Add(button.Caption);
              }

            Clear();
            if( (ownerBarManager == null) || (ownerBarManager.MainMenu == null) ) return;

            try
              {
                ownerBarManager.BeginUpdate();
                // The show/hide-all button is offered only when there are two or more scanners.
                if( ScannerManager.NumScanners > 1 )
                  AddToggleButton();
                foreach( Scanner scanner in ScannerManager.scannerList )
                  {                                                        // UI buttons down or up on recreation..
                    var isDown =  buttonNameDownList.Contains(scanner.ScannerName);
                    AddScannerPanel(scanner, isDown);
                  }
              }
            finally
              {
                // Sits in finally so the bar is unlocked even if adding a panel throws.
                ownerBarManager.EndUpdate();
              }
            // Runs after EndUpdate so that the restored down states decide which panes are laid
            // out.
            UpdateUI();
          }


        void AddToggleButton()
          {
            if( togglePanelsButton == null )
              togglePanelsButton = new BarLargeButtonItem();

            togglePanelsButton.LargeGlyph = LORBELIX.Properties.Resources._32x32_panels_show;
            togglePanelsButton.ShowCaptionOnBar = false;
            togglePanelsButton.Caption = Common.Resources.Messages.UI_ShowHidePanels;
            // Removing before adding keeps exactly one handler across repeated rebuilds, so one
            // click toggles only once.
            togglePanelsButton.ItemClick -= button_TogglePanels;
            togglePanelsButton.ItemClick += button_TogglePanels;

            ownerBarManager.MainMenu.AddItem(togglePanelsButton);
          }

        void button_TogglePanels(object sender, ItemClickEventArgs e)
          {
            TogglePanels();
          }


        BarLargeButtonItem createButton(string buttonName, Image img, bool isDown)
          {
            var btn = new BarLargeButtonItem(ownerBarManager, buttonName);
            // Check style makes each click flip Down, and DownChanged then relays out the panes
            // unless ignoreButtonEvents is set.
            btn.ButtonStyle = BarButtonStyle.Check;
            btn.LargeGlyph = img;
            btn.ShowCaptionOnBar = false;
            btn.Down = isDown;
            btn.DownChanged += button_DownChanged;
            return btn;
          }


        /// <summary>
        /// Set while code changes several buttons' Down state, so that one UpdateUI runs at the end
        /// instead of one per change.
        /// </summary>
        bool ignoreButtonEvents = false;
        void button_DownChanged(object sender, ItemClickEventArgs e)
          {
            if( ignoreButtonEvents ) return;
            UpdateUI();
          }


        private Image GetScannerIcon(Scanner scanner)
          {
            var ui = PluginManagerBase<PluginUI>.GetPlugin(scanner.scannerID);
            Image img = null;
            if( ui != null )
              {
                // Priority is not connected, then not normal, then normal. With a plugin UI, its
                // error, warning or normal icon is used; without one, only connected versus not
                // connected is told apart.
                img = !scanner.IsConnected() ? ui.PluginErrorIcon32x32 : 
                       (!scanner.IsNormal()  ? ui.PluginWarningIcon32x32 : ui.PluginIcon32x32);
              }
            else
                img = !scanner.IsConnected() ? LORBELIX.Properties.Resources._32x32_status_INVALID : 
                                               LORBELIX.Properties.Resources._32x32_panels_single_scanner;

            return img;
          }


        void AddScannerPanel(Scanner scanner, bool isDown)
          {
            if( (ownerBarManager == null) || (ownerBarManager.MainMenu == null) ) return;         // Happens when run in VS as plugin!

            if( scanner == null ) return;
            
            // A null view still gets a button, which UpdateUI then skips.
            var ctrl = PluginManagerUI.createLiveCtrl(scanner.scannerID);
            if(ctrl != null) 
              ctrl.Dock = DockStyle.Fill;

            var img = GetScannerIcon(scanner);
            var btn = createButton(scanner.ScannerName, img, isDown);
            ownerBarManager.MainMenu.AddItem(btn);


            // Each call creates a new button object, so Add never meets a duplicate key.
            buttonControlTuples.Add(btn, ctrl);
          }


        void scanner_StatusChanged(string _scannerID)
          {
            var scanner = ScannerManager.GetScannerByID(_scannerID);
            if( scanner == null ) return;

            foreach( KeyValuePair<BarLargeButtonItem, LiveCtrl> btn_ctrl in buttonControlTuples )
              {
                var btn = btn_ctrl.Key;
                // Only the icon of the first button whose caption equals the scanner name changes;
                // no relayout happens.
                if( btn.Caption.Equals(scanner.ScannerName) )
                  {
                    btn.LargeGlyph = GetScannerIcon(scanner);
                    break;
                  }
              }
          }


        public void UpdateUI()
          {
            if( (ownerBarManager == null) || (ownerBarManager.MainMenu == null) ) return;

            try
              {
                // Panes are rebuilt from scratch each time: the old nested splitters are detached,
                // and the live views are re-parented below.
                this.Controls.Clear();
                var panes = new List<KeyValuePair<BarLargeButtonItem, LiveCtrl>>();

                var groupControl = new GroupControl();
                // This GroupControl is only measured: its outer width minus its display width
                // gives a frame width that is added to every pane.
                int barMargin = groupControl.Size.Width - groupControl.DisplayRectangle.Width;   // one control......
                int partsWidth = 0;
                var panelWidthList = new List<int>();
                
                
                if( ownerBarManager.MainMenu.Visible )                      // Only visible if NOT used as plugin !!!
                  {
                    // -1 marks that no pressed pane has been seen yet. The first shown view's
                    // width then becomes the width forced on every later one.
                    int minPanelWidth = -1;
                    foreach( KeyValuePair<BarLargeButtonItem, LiveCtrl> btn_ctrl in buttonControlTuples )
                      {
                        if( btn_ctrl.Value != null )
                          {
                            if( btn_ctrl.Key.Down )
                              {
                                panes.Add(btn_ctrl);
                                if( minPanelWidth == -1 )
                                  {
                                    minPanelWidth = btn_ctrl.Value.Width;
                                    panelWidthList.Add(minPanelWidth);
                                  }
                                else
                                  {
                                    panelWidthList.Add(minPanelWidth);
                                    btn_ctrl.Value.Width = minPanelWidth;                 // all same with......
                                  }

                                // Each shown pane claims its view width plus frame plus one
                                // splitter bar. For example, two panes of 300 with barMargin 4 and
                                // splitterWidth 6 give partsWidth 620.
                                partsWidth += panelWidthList[panelWidthList.Count - 1] + barMargin + splitterWidth;
                              }
                            // Views whose button is up are hidden but stay in the dictionary.
                            btn_ctrl.Value.Visible = btn_ctrl.Key.Down;
                          }
                      }
                    
                    // The icon shows "hide" while any pane is open and "show" otherwise.
                    if( togglePanelsButton != null )
                      togglePanelsButton.LargeGlyph = panes.Count > 0 ? LORBELIX.Properties.Resources._32x32_panels_hide
                                                                      : LORBELIX.Properties.Resources._32x32_panels_show;
                  }


                // The owner's first panel gets whatever width is left: an owner 1200 wide with
                // partsWidth 620 asks for position 580. With the bar hidden or nothing pressed,
                // partsWidth is 0 and the whole width goes to the first panel.
                ownerSplitter.SplitterPosition = ownerSplitter.Width - partsWidth;


                if( panes.Count == 0 )                                // hide scannertab window if nothing visible...
                  {
                    ownerSplitter.PanelVisibility = SplitPanelVisibility.Panel1;    // that is: show project window only
                    return;
                  }
                ownerSplitter.PanelVisibility = SplitPanelVisibility.Both;


                Control parent = this;
                int size = panes.Count;
                double ratio = 1;
                // If the splitter kept a larger position than asked, for instance because of a
                // minimum size on its first panel, every pane is scaled by the room actually left
                // divided by partsWidth. For example, a position read back as 700 in a 1200 owner
                // leaves 500, so the ratio is 500/620 ≈ 0.81 and a 300 view with margin 4 gets
                // 245.
                if( (ownerSplitter.Width - partsWidth) < ownerSplitter.SplitterPosition )
                  {
                    int lastScannerPaneWidth = ownerSplitter.Width - ownerSplitter.SplitterPosition;
                    ratio = (1.0 * lastScannerPaneWidth) / partsWidth;
                  }
                // Each pane but the last gets its own splitter: the view sits in Panel1 at its
                // scaled width, and the next splitter nests in Panel2, forming a chain.
                for( int i = 0; i < size - 1; i++ )                                             // WARNING - Not to be moved to another class without UI debug !!!
                  {
                    var tuple = panes[i];                                    // store input data
                    var liveCtrl = tuple.Value;
                    liveCtrl.Dock = DockStyle.Fill;
                    int panelWidth = panelWidthList[i] + barMargin;
                    panelWidth = (int)(panelWidth * ratio);

                    var splitter = new SplitContainerControl();       // per splitter new scannerpanel, embed him in parenet panel
                    splitter.FixedPanel = SplitFixedPanel.None;
                    splitter.Dock = DockStyle.Fill;                   // dock panel to available size
                    parent.Controls.Add(splitter);
                    parent = splitter.Panel2;
                    splitter.SplitterPosition = panelWidth;
                    splitter.Panel1.Controls.Add(liveCtrl);
                  }
                // The last view fills the innermost Panel2, or this control itself when only one
                // pane shows, and takes whatever width remains.
                LiveCtrl singleCtrl = panes[size - 1].Value;
                parent.Controls.Add(singleCtrl);                                               // Panel 2 autofits, so ignore position........
              }
            catch
              {
              }
          }


        public void ShowFirstScanner()
          {
            try
              {
                ignoreButtonEvents = true;
                // Only the first button the dictionary enumerates is looked at. If it is already
                // down, nothing happens; otherwise it is pressed and the panes are relaid out
                // once.
                foreach( BarButtonItem btn in buttonControlTuples.Keys )
                  {
                    if( btn.Down ) break;
                    btn.Down = true;
                    UpdateUI();
                    break;
                  }
              }
            finally
              {
                ignoreButtonEvents = false;
              }
          }


        public void ShowScanner(string scannerID)
          {
            try
              {
                ignoreButtonEvents = true;
                var scanner = ScannerManager.GetScannerByID(scannerID);
                // Returning here still runs finally, so the flag is cleared on every path.
                if( scanner == null ) return;

                // Only the first button whose caption matches is pressed; panels that are already
                // open stay open.
                foreach( BarButtonItem btn in buttonControlTuples.Keys )
                  {
                    if( btn.Caption.Equals(scanner.ScannerName) )
                      {
                        btn.Down = true;
                        UpdateUI();
                        break;
                      }
                  }
              }
            finally
              {
                ignoreButtonEvents = false;
              }
          }


        public void ShowAllPanels()
          {
            try
              {
                ignoreButtonEvents = true;
                // Buttons without a view are pressed too but add no pane, and one UpdateUI follows
                // all the changes.
                foreach( BarButtonItem btn in buttonControlTuples.Keys )
                  btn.Down = true;
                UpdateUI();
              }
            finally
              {
                ignoreButtonEvents = false;
              }
          }


        public void HideAllPanels()
          {
            try
              {
                ignoreButtonEvents = true;
                foreach( BarButtonItem btn in buttonControlTuples.Keys )
                  btn.Down = false;
                UpdateUI();
              }
            finally
              {
                ignoreButtonEvents = false;
              }
          }


        public void TogglePanels()
          {
            // Everything is shown only when no button is down, which includes having no buttons at
            // all; any single pressed button makes the click hide them all.
            bool allUp = true;
            foreach( BarButtonItem btn in buttonControlTuples.Keys )
              allUp &= !btn.Down;

            if( allUp )
              ShowAllPanels();
            else
              HideAllPanels();
          }
      } // end class HardwareCtrl    
  }
