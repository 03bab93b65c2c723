namespace LORBELIX
{
	partial class ProjectCtrl
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectCtrl));
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barCheckThumbs = new DevExpress.XtraBars.BarCheckItem();
			this.barButtonScanOrderByNameAscending = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonScanOrderByNameDescending = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonImport = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.saveButton = new DevExpress.XtraBars.BarButtonItem();
			this.renameButton = new DevExpress.XtraBars.BarButtonItem();
			this.deleteButton = new DevExpress.XtraBars.BarButtonItem();
			this.duplicateButton = new DevExpress.XtraBars.BarButtonItem();
			this.openFolderButton = new DevExpress.XtraBars.BarButtonItem();
			this.lockButton = new DevExpress.XtraBars.BarButtonItem();
			this.showImagesButton = new DevExpress.XtraBars.BarButtonItem();
			this.InverseSelectionButton = new DevExpress.XtraBars.BarButtonItem();
			this.treeList = new DevExpress.XtraTreeList.TreeList();
			this.scanPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scanPopupMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager
			// 
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar2});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barCheckThumbs,
			this.saveButton,
			this.renameButton,
			this.deleteButton,
			this.duplicateButton,
			this.openFolderButton,
			this.lockButton,
			this.showImagesButton,
			this.InverseSelectionButton,
			this.barButtonScanOrderByNameAscending,
			this.barButtonScanOrderByNameDescending,
			this.barButtonImport});
			this.barManager.MainMenu = this.bar2;
			this.barManager.MaxItemId = 15;
			// 
			// bar2
			// 
			this.bar2.BarName = "Main menu";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barCheckThumbs),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonScanOrderByNameAscending),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonScanOrderByNameDescending),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonImport)});
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.DrawDragBorder = false;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar2, "bar2");
			// 
			// barCheckThumbs
			// 
			resources.ApplyResources(this.barCheckThumbs, "barCheckThumbs");
			this.barCheckThumbs.Checked = true;
			this.barCheckThumbs.Glyph = ((System.Drawing.Image)(resources.GetObject("barCheckThumbs.Glyph")));
			this.barCheckThumbs.Id = 1;
			this.barCheckThumbs.Name = "barCheckThumbs";
			this.barCheckThumbs.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckThumbs_CheckedChanged);
			// 
			// barButtonScanOrderByNameAscending
			// 
			resources.ApplyResources(this.barButtonScanOrderByNameAscending, "barButtonScanOrderByNameAscending");
			this.barButtonScanOrderByNameAscending.Glyph = global::LORBELIX.Properties.Resources._16x16_scan_order_by_name_ascending;
			this.barButtonScanOrderByNameAscending.Id = 12;
			this.barButtonScanOrderByNameAscending.Name = "barButtonScanOrderByNameAscending";
			this.barButtonScanOrderByNameAscending.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonScanOrderByNameAscending_ItemClick);
			// 
			// barButtonScanOrderByNameDescending
			// 
			resources.ApplyResources(this.barButtonScanOrderByNameDescending, "barButtonScanOrderByNameDescending");
			this.barButtonScanOrderByNameDescending.Glyph = global::LORBELIX.Properties.Resources._16x16_scan_order_by_name_descending;
			this.barButtonScanOrderByNameDescending.Id = 13;
			this.barButtonScanOrderByNameDescending.Name = "barButtonScanOrderByNameDescending";
			this.barButtonScanOrderByNameDescending.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonScanOrderByNameDescending_ItemClick);
			// 
			// barButtonImport
			// 
			resources.ApplyResources(this.barButtonImport, "barButtonImport");
			this.barButtonImport.DropDownEnabled = false;
			this.barButtonImport.Glyph = global::LORBELIX.Properties.Resources._16x16_add_small;
			this.barButtonImport.Id = 14;
			this.barButtonImport.Name = "barButtonImport";
			this.barButtonImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			// 
			// saveButton
			// 
			resources.ApplyResources(this.saveButton, "saveButton");
			this.saveButton.Id = 2;
			this.saveButton.Name = "saveButton";
			this.saveButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.saveButton_ItemClick);
			// 
			// renameButton
			// 
			resources.ApplyResources(this.renameButton, "renameButton");
			this.renameButton.Id = 3;
			this.renameButton.Name = "renameButton";
			this.renameButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.renameButton_ItemClick);
			// 
			// deleteButton
			// 
			resources.ApplyResources(this.deleteButton, "deleteButton");
			this.deleteButton.Id = 4;
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.deleteButton_ItemClick);
			// 
			// duplicateButton
			// 
			resources.ApplyResources(this.duplicateButton, "duplicateButton");
			this.duplicateButton.Id = 5;
			this.duplicateButton.Name = "duplicateButton";
			this.duplicateButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.duplicateButton_ItemClick);
			// 
			// openFolderButton
			// 
			resources.ApplyResources(this.openFolderButton, "openFolderButton");
			this.openFolderButton.Id = 6;
			this.openFolderButton.Name = "openFolderButton";
			this.openFolderButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.openFolderButton_ItemClick);
			// 
			// lockButton
			// 
			resources.ApplyResources(this.lockButton, "lockButton");
			this.lockButton.Id = 7;
			this.lockButton.Name = "lockButton";
			this.lockButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.lockButton_ItemClick);
			// 
			// showImagesButton
			// 
			resources.ApplyResources(this.showImagesButton, "showImagesButton");
			this.showImagesButton.Id = 8;
			this.showImagesButton.Name = "showImagesButton";
			this.showImagesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.showImagesButton_ItemClick);
			// 
			// InverseSelectionButton
			// 
			resources.ApplyResources(this.InverseSelectionButton, "InverseSelectionButton");
			this.InverseSelectionButton.Id = 10;
			this.InverseSelectionButton.Name = "InverseSelectionButton";
			this.InverseSelectionButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.InverseSelectionButton_ItemClick);
			// 
			// treeList
			// 
			resources.ApplyResources(this.treeList, "treeList");
			this.treeList.MenuManager = this.barManager;
			this.treeList.Name = "treeList";
			this.treeList.OptionsBehavior.AllowIncrementalSearch = true;
			this.treeList.OptionsBehavior.AutoNodeHeight = false;
			this.treeList.OptionsBehavior.DragNodes = true;
			this.treeList.OptionsBehavior.Editable = false;
			this.treeList.OptionsBehavior.KeepSelectedOnClick = false;
			this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList.OptionsSelection.MultiSelect = true;
			this.treeList.OptionsView.AutoWidth = false;
			this.treeList.OptionsView.ShowCheckBoxes = true;
			this.treeList.OptionsView.ShowColumns = false;
			this.treeList.OptionsView.ShowFocusedFrame = false;
			this.treeList.OptionsView.ShowHorzLines = false;
			this.treeList.OptionsView.ShowIndicator = false;
			this.treeList.OptionsView.ShowPreview = true;
			this.treeList.OptionsView.ShowVertLines = false;
			this.treeList.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.treeList_BeforeCheckNode);
			this.treeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList_AfterCheckNode);
			this.treeList.CalcNodeHeight += new DevExpress.XtraTreeList.CalcNodeHeightEventHandler(this.treeList_CalcNodeHeight);
			this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
			this.treeList.SelectionChanged += new System.EventHandler(this.treeList_SelectionChanged);
			this.treeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeList_OnDragDrop);
			this.treeList.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeList_OnDragEnter);
			this.treeList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeList_KeyDown);
			this.treeList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseClick);
			this.treeList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseDoubleClick);
			// 
			// scanPopupMenu
			// 
			this.scanPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.saveButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.renameButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.deleteButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.duplicateButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.lockButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.openFolderButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.showImagesButton),
			new DevExpress.XtraBars.LinkPersistInfo(this.InverseSelectionButton)});
			this.scanPopupMenu.Manager = this.barManager;
			this.scanPopupMenu.Name = "scanPopupMenu";
			this.scanPopupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.scanPopupMenu_BeforePopup);
			// 
			// ProjectCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.treeList);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "ProjectCtrl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.scanPopupMenu)).EndInit();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarCheckItem barCheckThumbs;
		private DevExpress.XtraTreeList.TreeList treeList;
		private DevExpress.XtraBars.BarButtonItem saveButton;
		private DevExpress.XtraBars.BarButtonItem renameButton;
		private DevExpress.XtraBars.BarButtonItem deleteButton;
		private DevExpress.XtraBars.BarButtonItem duplicateButton;
		private DevExpress.XtraBars.BarButtonItem openFolderButton;
		private DevExpress.XtraBars.PopupMenu scanPopupMenu;
		private DevExpress.XtraBars.BarButtonItem lockButton;
		private DevExpress.XtraBars.BarButtonItem showImagesButton;
		private DevExpress.XtraBars.BarButtonItem InverseSelectionButton;
		private DevExpress.XtraBars.BarButtonItem barButtonScanOrderByNameAscending;
		private DevExpress.XtraBars.BarButtonItem barButtonScanOrderByNameDescending;
		private DevExpress.XtraBars.BarButtonItem barButtonImport;
	}
}
