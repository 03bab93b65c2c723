/*
 * Shows each scan group of the project as a node in a single-column tree list, drawn as a
 * thumbnail or a text row, with a state icon and a lock badge. updateUI pulls state from Project
 * into the tree: it adds and removes nodes, sorts them by stored index, and copies selection,
 * loaded state and alias onto them. User actions such as checking, selecting, dragging and menu
 * clicks push changes back into Project and Engine. Each node's Tag holds a NodeData, which is how
 * a node is tied to its group id. EngineHandler events drive refreshes and lock the control during
 * a hand scan.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Common;
using Common.Resources;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using LORBELIX.Properties;
using LuaInterface;
using Microsoft.WindowsAPICodePack.Dialogs;
using PluggableScannerBase;

#endregion

namespace LORBELIX
{
	public partial class ProjectCtrl : XtraUserControl
	{
		/// <summary>
		/// Seven 16x16 state icons, used as the tree's StateImageList; their order is what the
		/// Icons constants index.
		/// </summary>
		private ImageList imageList;

		public ProjectCtrl()
		{
			InitializeComponent();
			
			// Assigned after InitializeComponent, because barManager and components only exist
			// once it has run.
			barManager.Controller = CommonUI.UIUtility.GetBarAndDockingController(components);

			imageList = new ImageList();
			imageList.TransparentColor = Color.Transparent;
			imageList.Images.Clear();
			imageList.ImageSize = new Size(16, 16);

			// The order of these Add calls must match the Icons constants (line = 0 through
			// unloaded_mesh_multi = 6), so reorder both together.
			imageList.Images.Add(Resources._16x16_line);
			imageList.Images.Add(Resources._16x16_mesh);
			imageList.Images.Add(Resources._16x16_mesh_unloaded);
			imageList.Images.Add(Resources._16x16_point_clouds);
			imageList.Images.Add(Resources._16x16_point_clouds_unloaded);
			imageList.Images.Add(Resources._16x16_mesh_multi);
			imageList.Images.Add(Resources._16x16_mesh_unloaded_multi);

			treeList.StateImageList = imageList;

			// The single "Group" column holds each node's thumbnail list, set by AppendNode and
			// SetValue("Group", ...), while OnCustomNodeCellDraw paints the cell itself.
			treeList.BeginUpdate();
			treeList.Columns.Add();
			treeList.Columns[0].FieldName = "Group";
			treeList.Columns[0].VisibleIndex = 0;
			treeList.CustomDrawNodeCell += OnCustomNodeCellDraw;

			// The saved setting replaces the MultiSelect value set in InitializeComponent, so the
			// setting decides the starting mode.
			treeList.OptionsSelection.MultiSelect = Properties.Settings.Default._ScanTreeAllowMultiSelect;

			treeList.EndUpdate();

			// These static engine events are what keep the tree in step with project and hand-scan
			// state after construction.
			EngineHandler.ProjectUpdate += projectUpdate;

			EngineHandler.HandScanStarted += EngineHandler_OnHandScanStarted;
			EngineHandler.HandScanEnd += EngineHandler_OnHandScanEnd;
			EngineHandler.HandScanRemovePreviewEvent += EngineHandler_OnHandScanRemovePreviewEvent;

			Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;

			CommonUI.UIUtility.SetSuperTip(barCheckThumbs, CommonUI.Properties.Resources.Toggle_Thumbnails, CommonUI.Properties.Resources.Toggle_Thumbnails_Text);
			CommonUI.UIUtility.SetSuperTip(barButtonScanOrderByNameAscending, CommonUI.Properties.Resources.Reset_Scan_Ordey_By_Name_Ascending, CommonUI.Properties.Resources.Reset_Scan_Ordey_By_Name_Ascending_Text);
			CommonUI.UIUtility.SetSuperTip(barButtonScanOrderByNameDescending, CommonUI.Properties.Resources.Reset_Scan_Ordey_By_Name_Descending, CommonUI.Properties.Resources.Reset_Scan_Ordey_By_Name_Descending_Text);
			CommonUI.UIUtility.SetSuperTip(barButtonImport, Properties.Resources.Add_Scan, Properties.Resources.Add_Scan_Text);

			// Fills the tree with the groups already in the project before the user sees it.
			updateUI();
		}

		/// <summary>
		/// Reacts only to the multiselect setting. The handlers are detached while switching modes,
		/// so clearing the tree selection is not pushed to Project as a deselect-all through
		/// treeList_SelectionChanged.
		/// </summary>
		void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "_ScanTreeAllowMultiSelect")
			{
				bool allowMultiSelect = Properties.Settings.Default._ScanTreeAllowMultiSelect;
				if(treeList.OptionsSelection.MultiSelect != allowMultiSelect)
				{
					unbind();

					treeList.BeginUpdate();
					treeList.OptionsSelection.MultiSelect = allowMultiSelect;
					treeList.Selection.Clear();
					treeList.EndUpdate();

					rebind();
				}
			}
		}

		/// <summary>
		/// Row height follows the drawing mode. Text mode uses the alias height in the row font
		/// plus 4 px, so a 13 px line gives 17. Thumbnail mode uses the plain thumbnail height plus
		/// 8, so a 120 px image gives 128.
		/// </summary>
		private void treeList_CalcNodeHeight(object sender, CalcNodeHeightEventArgs e)
		{
			if (!barCheckThumbs.Checked)
			{
				NodeData data = (NodeData)e.Node.Tag;

				// The Graphics is only used to measure text and is disposed right after.
				using (Graphics g = Graphics.FromHwnd(this.Handle))
				{
					SizeF sz = g.MeasureString(data.alias, e.Node.TreeList.Appearance.Row.Font);

					e.NodeHeight = (int)sz.Height + 4;
				}
			} 
			else
			{
				NodeData data = (NodeData)e.Node.Tag;

				Bitmap image = data.thumbnail;

				e.NodeHeight = image.Height + 8;
			}
		}

		/// <summary>
		/// Per-node state kept in TreeListNode.Tag: the plain and coloured thumbnails, the shown
		/// alias, the group id and the list position that is stored in Project through
		/// setGroupIndex.
		/// </summary>
		class NodeData
		{
			public Bitmap thumbnail;
			public Bitmap thumbnailColored;
			public string alias;
			public string groupID;
			public int index;
		}

		/// <summary>
		/// Indexes into imageList as filled in the constructor; none is -1, which lies outside that
		/// list.
		/// </summary>
		static class Icons
		{
			public const int none = -1;
			public const int line = 0;
			public const int mesh = 1;
			public const int unloaded_mesh = 2;
			public const int points = 3;
			public const int unloaded_points = 4;
			public const int mesh_multi = 5;
			public const int unloaded_mesh_multi = 6;

		}

		/// <summary>
		/// The cell is filled white first so both drawing modes start on a clean background. Each
		/// mode then sets Handled.
		/// </summary>
		private void OnCustomNodeCellDraw(object sender, CustomDrawNodeCellEventArgs e)
		{
			e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);

			if (barCheckThumbs.Checked)
			{
				drawNodeThumbnail(e);
			} else
			{
				drawNodeText(e);
			}
		}

		/// <summary>
		/// Draws a text row. Bounds are inset by 1 px at the top and right and 2 px in height, so
		/// the border stays inside the cell.
		/// </summary>
		private void drawNodeText(CustomDrawNodeCellEventArgs e)
		{
			Rectangle bounds = e.Bounds;
			bounds.Y += 1;
			bounds.Width -= 1;
			bounds.Height -= 2;

			NodeData data = (NodeData)e.Node.Tag;

			// The group must exist before isLocked is asked; a node whose group is gone is drawn
			// without a lock, and the lock icon pushes the text right by its width.
			if(Project.getGroup(data.groupID) != null && Project.isLocked(data.groupID))
			{
				int lockWidth = Resources._16x16_lock.Width;
				e.Graphics.DrawImage(Resources._16x16_lock, bounds.X, bounds.Y);
				bounds.X += lockWidth;
				bounds.Width -= lockWidth;
			}

			Color foreColor;

			// In multi-select mode the Selected flag marks a selection. In single-select mode the
			// focused node does, because FocusedNodeChanged is what drives Project selection
			// there.
			bool isSelected = treeList.OptionsSelection.MultiSelect ? e.Node.Selected : e.Node.Focused;

			if (isSelected)
			{
				Color selectColor = Color.FromArgb(173, 0, 0);
				e.Graphics.FillRectangle(new SolidBrush(selectColor), bounds);
				foreColor = Color.White;
			}
			else
			{
				e.Graphics.DrawRectangle(new Pen(Color.LightGray, 1), bounds);
				foreColor = Color.Black;
			}

			bounds.X += 2;
			bounds.Width -= 2;
			e.Graphics.DrawString(data.alias, e.Appearance.Font, new SolidBrush(foreColor), bounds, e.Appearance.GetStringFormat());

			// Handled stops the tree list from painting the default cell over this drawing.
			e.Handled = true;
		}

		/// <summary>
		/// Puts the lock icon in the bottom-right corner of displayBounds, moved by the offsets.
		/// For example, bounds (0,0,100,80) with a 16x16 icon and offsets -5 give a rectangle at
		/// (79,59).
		/// </summary>
		private void drawLockOverlay(Graphics g, Rectangle displayBounds, int xOffset, int yOffset)
		{
			int lockWidth = Resources._16x16_lock.Width;
			int lockHeight = Resources._16x16_lock.Height;

			int x = displayBounds.X + displayBounds.Width - lockWidth + xOffset;
			int y = displayBounds.Y + displayBounds.Height - lockHeight + yOffset;

			Rectangle lockRect = new Rectangle(x, y, lockWidth, lockHeight);
			g.DrawImage(Resources._16x16_lock, lockRect);
		}

		/// <summary>
		/// Draws a thumbnail cell with a selection border, a title strip along the top and a lock
		/// badge.
		/// </summary>
		private void drawNodeThumbnail(CustomDrawNodeCellEventArgs e)
		{
			NodeData data = (NodeData)e.Node.Tag;

			Rectangle displayBounds = e.Bounds;
			Bitmap image = data.thumbnail;
			Bitmap imageColor = data.thumbnailColored;
			Bitmap currentImg = image;

			// The coloured variant is shown only when the colours setting is on and the node is
			// checked, that is, its group is loaded.
			if(Properties.Settings.Default._D3DUseColours && e.Node.Checked)
			{
				currentImg = imageColor;
			}

			// The size test uses the plain thumbnail. An image larger than the cell, or under 10
			// px on either side, is stretched to the cell. Otherwise it is drawn at its own size,
			// and displayBounds shrinks to that size so the border, strip and lock follow the
			// image.
			if (image.Width > displayBounds.Width
				|| image.Height > displayBounds.Height
				|| image.Width < 10
				|| image.Height < 10)
			{
				e.Graphics.DrawImage(currentImg, e.Bounds);
			} else
			{
				displayBounds.Width = image.Width;
				displayBounds.Height = image.Height;
				e.Graphics.DrawImage(currentImg, displayBounds.X, displayBounds.Y, displayBounds.Width, displayBounds.Height);
			}

			if (Project.getGroup(data.groupID) != null && Project.isLocked(data.groupID))
			{
				drawLockOverlay(e.Graphics, displayBounds, -5, -5);
			}

			SolidBrush textBrush = new SolidBrush(Color.White);
			// The alias is measured wrapped to the image width, and the height is rounded up so
			// the title strip covers every wrapped line.
			SizeF strSize = e.Graphics.MeasureString(data.alias, e.Appearance.Font, displayBounds.Width);
			int overlayHeight = (int)Math.Ceiling(strSize.Height);
			Color overlayColor;

			Rectangle border = displayBounds;

			bool isSelected = treeList.OptionsSelection.MultiSelect ? e.Node.Selected : e.Node.Focused;

			if (isSelected)
			{
				// Alpha 210 lets the thumbnail show faintly through the border and the title
				// strip.
				overlayColor = Color.FromArgb(210, 173, 0, 0);
			}
			else
			{
				overlayColor = Color.FromArgb(210, Color.Gray);
			}

			// The 4 px pen is centred on a rectangle inset by 2 px; for a 100x80 image at (0,0) it
			// strokes (2,2,97,77).
			border.X += 2;
			border.Y += 2;
			border.Width -= 3;
			border.Height -= 3;
			e.Graphics.DrawRectangle(new Pen(overlayColor, 4), border);
			// The title strip sits 2 px further inside the border and is the text height minus 4
			// px tall, so a 15 px alias gives an 11 px strip.
			border.X += 2;
			border.Y += 2;
			border.Height = overlayHeight - 4;
			border.Width -= 4;
			e.Graphics.FillRectangle(new SolidBrush(overlayColor), border);
			e.Graphics.DrawString(data.alias, e.Appearance.Font, textBrush, displayBounds);
			e.Handled = true;
		}

		/// <summary>
		/// Walks only the top-level nodes and returns the first node whose group id matches. It
		/// returns null both when Project has no such group and when no node carries the id.
		/// </summary>
		public TreeListNode getGroupNode(string gid)
		{
			ScanGroup group = Project.getGroup(gid);

			if (group == null)
			{
				return null;
			}

			foreach (TreeListNode node in treeList.Nodes)
			{
				if (((NodeData)node.Tag).groupID == gid)
				{
					return node;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds a node for a group. It needs exactly two thumbnails (plain, then coloured);
		/// otherwise, or for an empty id, it returns null and adds nothing.
		/// </summary>
		public TreeListNode addGroupNode(string gid)
		{
			if (string.IsNullOrEmpty(gid))
			{
				return null;
			}

			List<Bitmap> thumbnails = Project.createThumbnailList(gid);
			if (thumbnails == null || thumbnails.Count != 2)
			{
				return null;
			}

			NodeData data = new NodeData();

			data.thumbnail = thumbnails[0];
			data.thumbnailColored = thumbnails[1];
			data.groupID = gid;
			data.alias = Project.alias(gid);
			int index = Project.index(gid);
			// int.MaxValue means the group has no stored position. It then takes the current node
			// count, so with 3 nodes it gets index 3 and is placed last, and that value is saved
			// back to Project.
			if (index == int.MaxValue)
			{
				data.index = treeList.AllNodesCount;

				Project.setGroupIndex(gid, data.index);
			} else
			{
				data.index = index;
			}

			TreeListNode node = treeList.AppendNode(new object[] { thumbnails }, null, data);

			return node;
		}

		private void barCheckThumbs_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			// TreeList doesn't seem to repaint the cells so we have to force our way through.
			updateUI();
		}

		/// <summary>
		/// A full update clears every node, so updateUI rebuilds them from Project and reads their
		/// order from the stored indexes. Thumbnails are regenerated before that sync.
		/// </summary>
		private void projectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate)
		{
			if (fullUpdate)
			{
				treeList.Nodes.Clear();
			}

			if (state == EngineHandler.ProjectEventState.Thumbnail)
			{
				updateThumbnails();
			}

			updateUI();
		}

		/// <summary>
		/// Writes each top-level node's position in the inclusive range [startIndex, endIndex] into
		/// its NodeData and into Project. The defaults touch only node 0. Callers pass Nodes.Count
		/// - 1 for the whole list, which is -1 for an empty tree, so the loop does not run.
		/// </summary>
		private void updateTreeListIndexes(int startIndex = 0, int endIndex = 0)
		{
			for (int i = startIndex; i <= endIndex; i++)
			{
				TreeListNode node = treeList.Nodes[i];
				NodeData nodeData = (NodeData)node.Tag;
				nodeData.index = i;
				Project.setGroupIndex(nodeData.groupID, nodeData.index);
			}
		}



		/// <summary>
		/// Leaves the icon unchanged when the group is missing or has no scans. A loaded group gets
		/// mesh if it has faces. With vertices and no faces it gets points, or mesh_multi when
		/// there are several scans, and with neither it gets line. An unloaded group is judged only
		/// by its first scan's type.
		/// </summary>
		private void updateNodeIcons(TreeListNode node)
		{
			NodeData data = (NodeData)node.Tag;
			ScanGroup group = Project.getGroup(data.groupID);

			if (group == null || group.NumScans == 0)
			{
				return;
			}

			if (Project.isLoaded(group.Name))
			{
				if (Project.numFaces(group.Name) > 0)
				{
					node.StateImageIndex = group.NumScans > 1 ? Icons.mesh_multi : Icons.mesh;
				} else if (Project.numVertices(group.Name) != 0)
				{
					if(group.NumScans > 1)
					{
						node.StateImageIndex = Icons.mesh_multi;
					} else
					{
						node.StateImageIndex = Icons.points;
					}
				} else
				{
					node.StateImageIndex = Icons.line;
				}
			}
			else
			{
				PluggableScannerBase.Scan sc = group.FirstScan();

				if (sc.IsPoints())
				{
					node.StateImageIndex = group.NumScans > 1 ? Icons.unloaded_mesh_multi : Icons.unloaded_points;
				}
				else if (sc.IsMesh())
				{
					node.StateImageIndex = group.NumScans > 1 ? Icons.unloaded_mesh_multi : Icons.unloaded_mesh;
				}
				else
				{
					node.StateImageIndex = Icons.line;
				}
			}




		}

		/// <summary>
		/// unbind and rebind must stay paired, because a second rebind would attach the handlers
		/// twice and every check or selection would then be handled twice.
		/// </summary>
		public void unbind()
		{
			treeList.AfterCheckNode -= treeList_AfterCheckNode;
			treeList.SelectionChanged -= treeList_SelectionChanged;
		}

		public void rebind()
		{
			treeList.AfterCheckNode += treeList_AfterCheckNode;
			treeList.SelectionChanged += treeList_SelectionChanged;
		}

		/// <summary>
		/// Brings the tree in line with Project while the check and selection handlers are
		/// detached, so the node states written here do not echo back as user actions.
		/// </summary>
		public void updateUI()
		{
			unbind();
			treeList.BeginUnboundLoad();

			// The flags setting filters which groups appear in the tree.
			List<string> groups = Project.getGroups(Properties.Settings.Default._ScanTreeAllowFlags);

			// Make sure the treeList contain all the groups. Requires loops as
			// there's no OOTB way to find items in it.
			foreach (var group in groups)
			{
				TreeListNode node = getGroupNode(group);

				if (node == null)
				{
					addGroupNode(group);
				}
			}

			// Make sure the treeList doesn't contain removed groups.
			List<TreeListNode> removeNodes = new List<TreeListNode>();
			// Nodes to drop are gathered first and removed afterwards, because removing inside
			// this foreach would change the collection being walked.
			foreach (TreeListNode node in treeList.Nodes)
			{
				string gid = ((NodeData)node.Tag).groupID;
				if (!groups.Exists(x => x == gid))
				{
					removeNodes.Add(node);
				}
			}

			foreach (TreeListNode node in removeNodes)
			{
				treeList.Nodes.Remove(node);
			}

			List<TreeListNode> nodesList = new List<TreeListNode>();
			foreach (TreeListNode node in treeList.Nodes)
			{
				nodesList.Add(node);
			}
			// Sorts by stored index only and does not renumber. Indexes 5, 0 and 2 end up at
			// positions 0, 1 and 2 but keep their values 0, 2 and 5.
			nodesList.Sort((TreeListNode n1, TreeListNode n2) => ((NodeData)n1.Tag).index - ((NodeData)n2.Tag).index);

			// Update the node order.
			for (int i = 0; i < nodesList.Count; i++)
			{
				treeList.SetNodeIndex(nodesList[i], i);
			}

			// In single-select mode the old focus is cleared before Selected flags are set from
			// Project.
			if (!treeList.OptionsSelection.MultiSelect)
			{
				treeList.FocusedNode = null;
			}

			TreeListNode newFocusedNode = null;
			foreach (TreeListNode node in treeList.Nodes)
			{
				// Project decides selection here. The last selected node in list order becomes the
				// one to focus.
				node.Selected = Project.isSelected(((NodeData)node.Tag).groupID);

				if (node.Selected)
				{
					newFocusedNode = node;
				}

				updateNodeIcons(node);
			}

			foreach (TreeListNode node in treeList.Nodes)
			{
				// Checked mirrors the loaded state. Because AfterCheckNode is detached, this does
				// not start a load or unload.
				node.Checked = Project.isLoaded(((NodeData)node.Tag).groupID);
				((NodeData)node.Tag).alias = Project.alias(((NodeData)node.Tag).groupID);
			}

			foreach (TreeListColumn column in treeList.Columns)
			{
				column.BestFit();
			}

			treeList.EndUnboundLoad();
			treeList.Height = treeList.ViewInfo.ViewRects.ColumnPanel.Height;
			treeList.Update();
			// FocusedNodeChanged is not detached by unbind. In single-select mode this call can
			// therefore run that handler, which reselects the group in Project and raises a
			// project update.
			if (newFocusedNode != null)
			{
				treeList.SetFocusedNode(newFocusedNode);
			}
			rebind();
		}

		/// <summary>
		/// Refreshes thumbnails only for selected or loaded groups. All images are regenerated
		/// first and then assigned. A null result leaves that node's old images, and a non-null
		/// list is read as plain at 0 and coloured at 1.
		/// </summary>
		public void updateThumbnails()
		{
			List<string> gids = Project.getSelectedOrLoadedGroups();

			if (gids == null || gids.Count == 0)
			{
				return;
			}

			List<List<Bitmap>> imageList = new List<List<Bitmap>>();

			for (int i = 0; i < gids.Count; ++i)
			{
				List<Bitmap> images = Project.updateThumbnail(gids[i]);
				imageList.Add(images);
			}

			for (int i = 0; i < gids.Count; ++i)
			{
				TreeListNode node = getGroupNode(gids[i]);

				if (node == null)
				{
					continue;
				}

				List<Bitmap> thumbnails = imageList[i];

				if (thumbnails == null)
				{
					continue;
				}

				node.SetValue("Group", thumbnails);
				NodeData nodeData = (NodeData)node.Tag;

				nodeData.thumbnail = thumbnails[0];
				nodeData.thumbnailColored = thumbnails[1];
			}
		}

		/// <summary>
		/// Blocks every check-box change while any job runs, which also stops a load or unload from
		/// starting mid-job.
		/// </summary>
		private void treeList_BeforeCheckNode(object sender, CheckNodeEventArgs e)
		{
			// If a job is running, we don't want to allow checking of other scans.
			if (JobBase.currentRunningJob != null)
			{
				e.CanCheck = false;
			}
		}

		/// <summary>
		/// Checking loads a group and unchecking unloads it. A group that isn't selected first
		/// becomes the only selection, so the Engine calls on the selection act on it alone.
		/// </summary>
		private void treeList_AfterCheckNode(object sender, NodeEventArgs e)
		{
			TreeListNode node = e.Node;
			bool isChecked = node.Checked;

			if (!Project.isSelected(((NodeData)node.Tag).groupID))
			{
				Project.deselectAll();
				Project.select(((NodeData)node.Tag).groupID);
			}

			if (isChecked)
			{
				// In single-select mode at most one load is allowed: loaded groups are unloaded
				// first. If CheckGroupsModified returns false, updateUI puts the check mark back
				// to match the real loaded state.
				if (!treeList.OptionsSelection.MultiSelect)
				{
					if (Project.nLoaded() > 0)
					{
						if (UI.CheckGroupsModified(Project.getLoadedGroups()))
						{
							Engine.UnloadAll();
						}
						else
						{
							updateUI();
							return;
						}
					}
				}

				Engine.LoadSelected();
			}
			else
			{
				// As with checking, a false result from CheckGroupsModified leaves the group
				// loaded, and updateUI restores the check mark.
				if (UI.CheckGroupsModified(Project.getSelectedGroups()))
				{
					Engine.UnloadSelected();
				}
				else
				{
					updateUI();
				}
			}
		}


		/// <summary>
		/// Returns null when the drag data holds no TreeListNode, and callers test for that.
		/// </summary>
		private TreeListNode GetDragNode(IDataObject data)
		{
			return (TreeListNode)data.GetData(typeof(TreeListNode));
		}

		/// <summary>
		/// The Copy effect is set only for a node dragged in from another tree list; other drags
		/// keep the effect they had.
		/// </summary>
		private void treeList_OnDragEnter(object sender, DragEventArgs e)
		{
			TreeListNode node = GetDragNode(e.Data);
			if (node != null && node.TreeList != treeList)
			{
				e.Effect = DragDropEffects.Copy;
			}
		}
		
		/// <summary>
		/// Moves the dragged node to the drop node's position, then renumbers only the range
		/// between the two positions, since nodes outside it keep their places. Dragging from 4
		/// onto 1 renumbers 1 through 4.
		/// </summary>
		private void treeList_OnDragDrop(object sender, DragEventArgs e)
		{
			Point p = treeList.PointToClient(new Point(e.X, e.Y));

			TreeListNode dragNode = e.Data.GetData(typeof(TreeListNode)) as TreeListNode;
			TreeListNode dropNode = treeList.CalcHitInfo(p).Node;

			if (dragNode == null || dropNode == null)
			{
				return;
			}

			int origIndex = treeList.GetNodeIndex(dragNode);
			int dropIndex = treeList.GetNodeIndex(dropNode);

			treeList.SetNodeIndex(dragNode, treeList.GetNodeIndex(dropNode));
			// With the effect set to None, the drop is handled by the reorder above only.
			e.Effect = DragDropEffects.None;

			NodeData dragData = (NodeData)dragNode.Tag;
			NodeData dropData = (NodeData)dropNode.Tag;

			int start;
			int end;

			if (origIndex > dropIndex)
			{
				start = dropIndex;
				end = origIndex;
			} else
			{
				start = origIndex;
				end = dropIndex;
			}

			updateTreeListIndexes(start, end);
		}

		/// <summary>
		/// In single-select mode the focused node is the selection, so Project is reset to that one
		/// group.
		/// </summary>
		private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			if(treeList.OptionsSelection.MultiSelect)
			{
				// This function is not needed if multiselect is enabled.
				return;
			}

			if (treeList.FocusedNode == null)
			{
				return;
			}

			Project.deselectAll();
			string groupID = ((NodeData)treeList.FocusedNode.Tag).groupID;
			if(!string.IsNullOrEmpty(groupID))
			{
				Project.select(groupID);
			}

			// Unregister this as we don't want to update when we want to update the thumbnails to be sure
			// the view is loaded from the database.
			EngineHandler.ProjectUpdate -= projectUpdate;
			EngineHandler.CallProjectUpdate();
			EngineHandler.ProjectUpdate += projectUpdate;
		}

		/// <summary>
		/// Rebuilds Project's selection from every selected top-level node, then reports a
		/// Selection-type update.
		/// </summary>
		private void treeList_SelectionChanged(object sender, EventArgs e)
		{
			Project.deselectAll();

			foreach (TreeListNode node in treeList.Nodes)
			{
				if (node.Selected)
				{
					Project.select(((NodeData)node.Tag).groupID);
				}
			}

			// Unregister this as we don't want to update when we want to update the thumbnails to be sure
			// the view is loaded from the database.
			EngineHandler.ProjectUpdate -= projectUpdate;
			EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.Selection);
			EngineHandler.ProjectUpdate += projectUpdate;
		}



		/// <summary>
		/// Opens the context menu where the right click happened; scanPopupMenu_BeforePopup sets
		/// which items are enabled.
		/// </summary>
		private void treeList_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				scanPopupMenu.ShowPopup(treeList.PointToScreen(e.Location));
			}
		}

		/// <summary>
		/// A double click toggles the lock, but only for a loaded group with a non-blank id;
		/// updateUI then redraws the badge. Any exception is shown as a generic UI error.
		/// </summary>
		private void treeList_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			try
			{
				TreeListHitInfo info = treeList.CalcHitInfo(e.Location);

				if (info != null && info.Node != null)
				{
					// Lock or unlock on double click
					string groupID = ((NodeData)info.Node.Tag).groupID;

					if (string.IsNullOrWhiteSpace(groupID))
					{
						return;
					}

					if (!Project.isLoaded(groupID))
					{
						return;
					}

					if (Project.isLocked(groupID))
					{
						Project.unlock(groupID);
					}
					else
					{
						Project.Lock(groupID);
					}

					updateUI();
				}
			} catch (Exception err)
			{
				using (new Report.Quiet())
				{
					Report.Error(string.Format(Errors.UI_GenericError, err.Message));
				}
			}
		}

		private void saveButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			Engine.SaveProject();
		}

		private void renameButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			UI.RenameSelectedGroup();
		}

		/// <summary>
		/// After deletion the remaining nodes are renumbered 0..n-1 so the stored indexes have no
		/// gaps.
		/// </summary>
		private void deleteButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			UI.DeleteSelectedGroups();

			updateTreeListIndexes(0, treeList.Nodes.Count - 1);
		}

		private void duplicateButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			List<string> groups = Project.getSelectedGroups();

			// With 5 nodes and focus at 1, the stored indexes of nodes 4, 3 and 2 become 5, 4 and
			// 3, which leaves index 2 free beside the original. Going from the end downward
			// handles the highest index first.
			if (groups.Count == 1)
			{
				// If we only duplicate one, make sure the connection between the duplicated scan and the original
				// scan is kept. 
				int fromIndex = treeList.GetNodeIndex(treeList.FocusedNode);
				for (int i = treeList.AllNodesCount - 1; i > fromIndex; i--)
				{
					TreeListNode moveNode = treeList.Nodes[i];
					NodeData moveData = (NodeData)moveNode.Tag;
					moveData.index = i + 1;
					Project.setGroupIndex(moveData.groupID, moveData.index);
				}
			}

			Engine.DuplicateSelected();
			// Once the duplicate exists, every node is renumbered from its actual tree position.
			updateTreeListIndexes(0, treeList.Nodes.Count - 1);
		}

		private void openFolderButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Only the first selected group's folder is opened. The path is quoted so a folder
			// with spaces reaches Explorer as one argument.
			List<string> groups = Engine.GetSelectedGroups();

			if (groups.Count < 1)
			{
				Report.Error(Errors.NoScansSelected);
				return;
			}

			ScanGroup group = Project.getGroup(groups[0]);
			if(group != null)
			{
				System.Diagnostics.Process.Start("explorer.exe", "\"" + group.Dir + "\"");
			
			}
		}

		/// <summary>
		/// Reorders by alias using a number-aware compare, then saves the new positions. The
		/// descending lambda names its parameters n2, n1, which swaps the arguments and reverses
		/// the order.
		/// </summary>
		private void reorderGroupsByName(bool isAscending)
		{
			List<TreeListNode> nodes = new List<TreeListNode>();
			foreach (TreeListNode node in treeList.Nodes)
			{
				nodes.Add(node);
			}

			if (isAscending)
			{
				nodes.Sort((TreeListNode n1, TreeListNode n2) => Common.Utility.CompareNumericStrings(((NodeData)n1.Tag).alias, ((NodeData)n2.Tag).alias));
			}
			else
			{
				nodes.Sort((TreeListNode n2, TreeListNode n1) => Common.Utility.CompareNumericStrings(((NodeData)n1.Tag).alias, ((NodeData)n2.Tag).alias));
			}

			for (int i = 0; i < nodes.Count; i++)
			{
				treeList.SetNodeIndex(nodes[i], i);
			}

			updateTreeListIndexes(0, treeList.Nodes.Count - 1);
		}

		private void barButtonScanOrderByNameAscending_ItemClick(object sender, ItemClickEventArgs e)
		{
			reorderGroupsByName(true);
		}

		private void barButtonScanOrderByNameDescending_ItemClick(object sender, ItemClickEventArgs e)
		{
			reorderGroupsByName(false);
		}

		/// <summary>
		/// Delete and F2 do the same as the delete and rename menu items, though here the stored
		/// indexes are not renumbered afterwards.
		/// </summary>
		private void treeList_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Delete:
					UI.DeleteSelectedGroups();
					break;
				case Keys.F2:
					UI.RenameSelectedGroup();
					break;
			}
		}

		/// <summary>
		/// Rename and open folder need exactly one selected group, delete and duplicate at least
		/// one, and save needs an edited group; the other items are not changed here.
		/// </summary>
		private void scanPopupMenu_BeforePopup(object sender, CancelEventArgs e)
		{
			int nSelected = Engine.GetSelectedGroups().Count;

			saveButton.Enabled = Project.isAnyEdited();
			renameButton.Enabled = nSelected == 1;
			deleteButton.Enabled = nSelected >= 1;
			duplicateButton.Enabled = nSelected >= 1;
			openFolderButton.Enabled = nSelected == 1;
		}

		private void lockButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			Engine.ReverseLockSelected();
		}

		private void showImagesButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			UI.ViewScanImages();
		}

		private void InverseSelectionButton_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Groups from getGroups(0) minus the selected ones become the new selection, so with
			// A, B and C and only B selected, A and C end up selected.
			List<string> selectedGroups = Project.getSelectedGroups();
			List<string> allGroups = Project.getGroups(0);

			foreach (string gid in selectedGroups)
			{
				allGroups.Remove(gid);
				Project.deselect(gid);
			}

			Project.setSelectedGroups(allGroups);

			EngineHandler.CallProjectUpdate();
		}

		/// <summary>
		/// Disables the thumbnail toggle, the sort buttons and the whole tree for the length of a
		/// hand scan.
		/// </summary>
		internal void OnHandScanStarted()
		{
			barCheckThumbs.Enabled = false;
			barButtonScanOrderByNameAscending.Enabled = false;
			barButtonScanOrderByNameDescending.Enabled = false;

			// Disable the whole ScanTree object, so that selection has no effect on the preview
			treeList.Enabled = false;
		}

		private void EngineHandler_OnHandScanStarted()
		{
			// Hops to the UI thread through EngineHandler.Invoke and re-enters this method, which
			// then takes the else branch.
			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.Invoke(new Action(() => EngineHandler_OnHandScanStarted()));
			}
			else
			{
				OnHandScanStarted();
			}
		}

		private void OnHandScanEnd()
		{
			// Nothing to do here at the moment
		}

		private void EngineHandler_OnHandScanEnd()
		{
			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.Invoke(new Action(() => EngineHandler_OnHandScanEnd()));
			}
			else
			{
				OnHandScanEnd();
			}
		}

		/// <summary>
		/// Reverses OnHandScanStarted. Controls come back when the preview is removed, not when the
		/// scan ends.
		/// </summary>
		private void OnHandScanRemovePreviewEvent()
		{
			barCheckThumbs.Enabled = true;
			barButtonScanOrderByNameAscending.Enabled = true;
			barButtonScanOrderByNameDescending.Enabled = true;

			treeList.Enabled = true;
		}

		private void EngineHandler_OnHandScanRemovePreviewEvent()
		{
			if (EngineHandler.InvokeRequired)
			{
				EngineHandler.Invoke(new Action(() => EngineHandler_OnHandScanRemovePreviewEvent()));
			}
			else
			{
				OnHandScanRemovePreviewEvent();
			}
		}

        /// <summary>
        /// Splits .bmp files into left and right lists by a case-insensitive "left" or "right" in
        /// the file name; a name containing both goes to left. Each side must hold 2 + binary +
        /// phase images, so 10 binary and 4 phase need 16 per side. The lists are sorted with the
        /// default string order and are filled even when false is returned.
        /// </summary>
        private bool parseImageNames(List<string> files, out List<string> left, out List<string> right)
        {
            int nBinary = PluggableScannerBase.Properties.Settings.Default.Scanning_NumBinaryImages;
            int nPhase = PluggableScannerBase.Properties.Settings.Default.Scanning_NumPhaseImages;
            int nImages = 2 + nBinary + nPhase;

            left = new List<string>(nImages);
            right = new List<string>(nImages);

            //Pick out the .bmp images
            foreach (string file in files)
            {
                string ext = Path.GetExtension(file);
                if (ext.ToLower().Equals(".bmp"))
                {
                    string shortFile = Path.GetFileNameWithoutExtension(file);
                    if (shortFile.ToLower().Contains("left"))
                    {
                        left.Add(file);
                    }
                    else if (shortFile.ToLower().Contains("right"))
                    {
                        right.Add(file);
                    }
                }
            }

            left.Sort();
            right.Sort();

            if (left.Count != nImages || right.Count != nImages)
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// Imports a folder of stereo images as a new scan group. The job parses the images,
        /// creates the group, copies the calibration and images into it and processes the scan,
        /// then the group is loaded only if processing returned true.
        /// </summary>
        private void barButtonImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.IsFolderPicker = true; //can only import a directory, not individual files due to strict requirements on file properties
            CommonFileDialogResult result = dialog.ShowDialog();

            if (result == CommonFileDialogResult.Ok)
            {
                bool jobResult = false;
                string newGroupID = "";
                // The job writes jobResult and newGroupID through the closure, and they are read
                // after perform.
                GenericJob gj = new GenericJob(() =>
                {
                    //parse for images
                    string importDir = dialog.FileName;
                    List<string> files = Directory.GetFiles(importDir).ToList<string>();
                    List<string> left = new List<string>();
                    List<string> right = new List<string>();

                    if (!parseImageNames(files, out left, out right))
                    {
                        Report.Error(false, "Invalid number of images");
                        return;
                    }

                    //get camera settings
                    PluggableScannerBase.Scanner scanner = PluggableScannerBase.ScannerManager.GetFirstScanner();
                    newGroupID = Project.getNewGroupID();
                    ScanGroup newScanGroup = Project.addGroup(newGroupID);
                    PluggableScannerBase.Scan newScan = newScanGroup.Add(scanner.scannerID);
                    // namesList[0] holds the left image paths and namesList[1] the right ones,
                    // with left.Count names on each side.
                    newScan.GenerateScanImageNamesList(2, left.Count, ".bmp");
                    var namesList = newScan.ScanImageNamesFullPath;
                    //copy over to scan project
                    File.Copy(scanner.calibrationFullName, newScan.calibrationFileFullName);
                    for (int i = 0; i < left.Count; i++)
                    {
                        // Images are copied with overwrite, so files already at the generated
                        // names are replaced.
                        File.Copy(left[i], namesList[0][i],true);
                        File.Copy(right[i], namesList[1][i],true);
                    }

                    //process
                    Common.Utility.ProcessingProgress.setText(Common.Resources.Messages.UI_ProcessingScan);
                    jobResult = newScan.Process(
                            (PluggableScannerBase.Scan.GenerateType)Properties.Settings.Default.Scanning_Generation_Type,
                            Properties.Settings.Default.Processing_IgnoreCutPlanes);
                });
               
                // show progress dialog
                Common.Utility.ProcessingProgress.perform(gj, Messages.UI_Import, Messages.UI_ImportingImages);
                if (jobResult)
                {
                    Project.loadGroup(newGroupID);
                }

            }

        }

    }
}
