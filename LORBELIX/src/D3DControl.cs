/*
 * Hosts a native 3D viewer inside a WinForms user control, where most viewer calls are cdecl
 * P/Invoke calls keyed by the window handle of an inner render panel that the native side draws
 * into. The constructor builds that panel, wires its paint, key, mouse and resize handlers, and
 * subscribes to engine-wide events. The Load handler then creates the native controller for that
 * handle and starts a polling timer, so handle-keyed calls only reach a controller after Load has
 * set HandleID. Mouse moves become rotate, slide, zoom, drag or selection-shape calls depending on
 * buttons and modifier keys, and mouse-up turns the gesture into a click or region selection.
 * Toolbar and menu handlers store their state in application settings and push it to the native
 * side through updateRenderMode, updateSelection and updateProjection, while hand-scan events
 * block input and disable the toolbar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;
using System.Windows.Forms;

using Common;
using Common.Resources;
using DevExpress.XtraBars;
using PluggableScannerBase;

namespace LORBELIX
{
	public class D3DControl : UserControl
	{
		/// <summary>
		/// Signature for listeners of a left single click made while a point measurement is active
		/// (measureID not -1); receives this control and the click position in render-panel pixels.
		/// </summary>
		public delegate void CoOrdinateFunction(object obj, int x, int y);
		public delegate void NoneParameterDelegate();

		public event CoOrdinateFunction CoOrdinateCtrlEvent;
		/// <summary>
		/// Raised after each Alt-modified rotate or slide, that is, after every call to one of the
		/// Client variants of the native hit functions.
		/// </summary>
		public event NoneParameterDelegate CoOrdinateTransformCtrlEvent;

		/// <summary>
		/// Every import below binds to this library, so it must be loadable when the first of them
		/// is called, or that call throws DllNotFoundException.
		/// </summary>
		private const string SLPDLLNAME = "LORBELIX3DViewer.dll";

		/// <summary>
		/// Creates the native state for a window handle; the second argument comes from the
		/// Display_SoftwareVertexProcessing setting in the Load handler.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 D3D_NewController(IntPtr win_handle, Boolean softwareProcessing);
		  
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 D3D_RemController(IntPtr win_handle);

		/// <summary>
		/// Polled by the render timer: when this returns false, the tick calls D3D_Update and
		/// invalidates the control.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean D3D_IsUpdated(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 D3D_Update(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_Resize(IntPtr win_handle, Int32 width, Int32 height);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_Render(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_RenderModeSolid(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_RenderWireframe(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_RenderModePoints(IntPtr win_handle);

		/// <summary>
		/// Takes a start vector and a target vector; the public HitRotate wrapper negates both x
		/// components before calling it.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitRotate(IntPtr win_handle, Single sx, Single sy, Single sz, Single tx, Single ty, Single tz);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitZoomIn(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitZoomOut(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitSlide(IntPtr win_handle, Single sx, Single sy, Single tx, Single ty);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitSlideForZ(IntPtr win_handle, Single sx, Single sy, Single tx, Single ty);

		/// <summary>
		/// A true result tells MouseMove that the drag was consumed, so no rotation is applied for
		/// that move.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean D3D_HitSlideDeviationInfoBox(IntPtr win_handle, Single sx, Single sy, Single tx, Single ty);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitRotateClient(IntPtr win_handle, Single sx, Single sy, Single sz, Single tx, Single ty, Single tz);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitSlideClient(IntPtr win_handle, Single sx, Single sy, Single tx, Single ty);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_HitSlideClientForZ(IntPtr win_handle, Single sx, Single sy, Single tx, Single ty);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SelectionRegionClear(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SelectionCircleAddPoint(IntPtr win_handle, Int32 x, Int32 y);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SelectionFixedSizeCircle(IntPtr win_handle, Int32 size);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SelectionRegionAddPoint(IntPtr win_handle, Int32 x, Int32 y);

		/// <summary>
		/// The result both decides whether performPreselect repaints and becomes the preselect flag
		/// that switches left drags to D3D_Drag.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean D3D_SelectionPerformPreselect(IntPtr window_handle, Int32 x, Int32 y, Boolean light);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SelectionPerformClient(IntPtr win_handle, Int32 x, Int32 y, Boolean resetPrev);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SelectionRegionPerform(IntPtr win_handle, Boolean resetPrev, Boolean selThrough, Boolean subtract);

		/// <summary>
		/// The float array is marshaled in and copied back out, so the native side can write
		/// coordinates into the caller's array.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean D3D_SelectionPerformPointMeasure(IntPtr win_handle, Int32 x, Int32 y, [In, Out] float[] xyz);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SelectionClearP2P(IntPtr win_handle);

		/// <summary>
		/// A nonzero size means a lasso or circle region was built while dragging; MouseUp performs
		/// a region selection only in that case.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Int32 D3D_SelectionRegionSize(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetUseAntiAliasing(IntPtr window_handle, Boolean useAntiAliasing);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetUseColors(IntPtr win_handle, Boolean useColors);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetUseTextures(IntPtr window_handle, Boolean useTextures);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetUseSpecular(IntPtr win_handle, Boolean useSpecular);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetRenderControlWidget(IntPtr window_handle, Boolean render);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetRenderWorldGround(IntPtr window_handle, Boolean render);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetRenderBoxes(IntPtr win_handle, Boolean render);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetPointSize(IntPtr win_handle, Single pointSize);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean D3D_IsDemoMode(IntPtr window_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetDemoMode(IntPtr window_handle, Boolean enabled);
		
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_SetDemoAngle(IntPtr window_handle, Single angle);
		  
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Boolean D3D_Drag(IntPtr win_handle, Single tx, Single ty, Single tz, Int32 x, Int32 y);
		  
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_DragEnd(IntPtr win_handle, Boolean resetPrev);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_ShowRenderEntity(IntPtr win_handle, bool hide, int type);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		internal static extern Int32 D3D_ResetObjectPosition(IntPtr win_handle);
		
		/// <summary>
		/// These two selection flags take no window handle, so they are not tied to a single
		/// controller; updateSelection sets both on every call.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void PROJ_SetSelectionMarkers(Boolean val);
		
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void PROJ_SetSelectionPoints(Boolean val);
		
		/// <summary>
		/// The texture dimension pair also takes no window handle and applies to the library as a
		/// whole.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void D3D_SetMaxTextureDimension(Int32 maxDimension);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		internal static extern Int32 D3D_GetMaxTextureDimension(); 
		
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void D3D_ChangeBGTopColor(IntPtr window_handle, int r, int g, int b);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void D3D_ChangeBGBottomColor(IntPtr window_handle, int r, int g, int b);
		
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		internal static extern void D3D_ChangeBGColor(IntPtr window_handle, int tr, int tg, int tb, int br, int bg, int bb);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern void D3D_HideAllLoadedGroups(IntPtr win_handle, bool hide);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern void HH_ShowHHPreviewMesh(Boolean enable);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern void HH_ClearHHPreviewMesh();
		

		/// <summary>
		/// updateInfo passes false for waitForLock and treats a negative count as a busy model,
		/// skipping the stats update.
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 D3D_nTotVertices(IntPtr win_handle, Boolean waitForLock);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 D3D_nTotFaces(IntPtr win_handle, Boolean waitForLock);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Boolean D3D_isSelectionRegionPerformed(IntPtr win_handle);
		/// <summary>
		/// Wrapped by getAreaOfSelectedMesh; updateSelectionAreaInfo treats any value at or below
		/// zero as "no area".
		/// </summary>
		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern Single D3D_nTotSelectionArea(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 D3D_SelectedRegionDelete(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 D3D_SelectedRegionInvert(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 D3D_Recenter(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 D3D_RecenterSelected(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		public static extern Int32 D3D_undoSelectedAlign(IntPtr win_handle);

		[DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
		private static extern void D3D_ProjectionPerspective(IntPtr win_handle, Boolean persp);

		/// <summary>
		/// Last mouse position seen by MouseMove; each move's deltas are taken from it, and it is
		/// updated at the end of every move that changed position.
		/// </summary>
		private Point oldCursor = new System.Drawing.Point(0, 0);
		/// <summary>
		/// Position where the current press began; (0,0) is the sentinel for "no press in
		/// progress", so a press exactly on the panel's top-left pixel counts as no press.
		/// </summary>
		private Point mouseDownCursor = new System.Drawing.Point(0, 0);

		/// <summary>
		/// Zero until Load copies the render panel's handle here; every handle-keyed native call
		/// passes this value.
		/// </summary>
		private IntPtr HandleID = IntPtr.Zero;

		/// <summary>
		/// -1 means no point measurement; any other value makes setCursor show a cross and sends
		/// left single clicks to CoOrdinateCtrlEvent instead of selecting. closeP2P puts it back to
		/// -1.
		/// </summary>
		public int measureID = -1;
		/// <summary>
		/// Outer array of two entries; the inner arrays start out null.
		/// </summary>
		readonly float[][] measureXYZ = new float[2][];

		/// <summary>
		/// shutdown joins this thread only when it is non-null.
		/// </summary>
		private Thread D3DTimer;

		/// <summary>
		/// Set to the most recently constructed instance, and only when a UI exists, because the
		/// constructor returns before this assignment otherwise.
		/// </summary>
		public static D3DControl mPrimaryControl;

		/// <summary>
		/// Inner panel the native viewer draws into; its empty background handler stops WinForms
		/// from filling the panel with the back colour over the native output.
		/// </summary>
		private class RenderControl : UserControl
		{
			protected override void OnPaintBackground(PaintEventArgs e)
			{
				//call nothing, do not do normal position handling.
			}
		}

		/// <summary>
		/// updateSelection maps these to the two native selection flags: SELECT_ALL turns on both
		/// markers and points, and each other value turns on one of them.
		/// </summary>
		private enum SelectionMode
		{
			SELECT_ALL,
			SELECT_POINTS_ONLY,
			SELECT_MARKERS_ONLY
		};

		/// <summary>
		/// While true, the mouse handlers and most keys return at once; the P key is handled before
		/// the check, so it still works.
		/// </summary>
		private Boolean blockKeyInput;

		/// <summary>
		/// True while the native preselect reports a hit under the cursor; it routes left drags to
		/// D3D_Drag and is cleared on mouse up and on the wheel.
		/// </summary>
		private Boolean preselect = false;

		/// <summary>
		/// RENDER_TEXTURED uses the native solid mode with textures switched on; the other three
		/// each map to their own native mode.
		/// </summary>
		public enum RenderMode
		{
			RENDER_SOLID,
			RENDER_POINTS,
			RENDER_TEXTURED,
			RENDER_WIREFRAME
		};

		/// <summary>
		/// Starts as RENDER_SOLID, the enum's zero value, which matches the Solid button being
		/// checked at start.
		/// </summary>
		private RenderMode renderMode;
		/// <summary>
		/// Starts as SELECT_ALL, which matches the points-and-markers menu item being checked at
		/// start.
		/// </summary>
		private SelectionMode selectionMode;

		public D3DControl()
		{
			// The child controls and toolbar are built before the UI check, so they exist even
			// when no render panel is created.
			InitializeComponent();

			// Without a UI, no render panel exists, no engine events are subscribed and
			// mPrimaryControl is left as it was; the paint, load and resize handlers also guard on
			// UI.Exists.
			if (!UI.Exists)
				return;

			// The native viewer draws into this panel, and it fills whatever area the toolbar
			// docks leave free.
			this.renderPanel = new D3DControl.RenderControl();
			this.Controls.Add(this.renderPanel);
			this.renderPanel.Dock = DockStyle.Fill;

			// Input arrives at the child panel rather than at this control, so its events are
			// routed here; KeyDown is also wired on the control itself, so a key can reach the
			// handler from either.
			this.renderPanel.Paint += new PaintEventHandler(this.D3DControl_Paint);
			this.renderPanel.KeyDown += new KeyEventHandler(this.D3DControl_KeyDown);
			this.renderPanel.MouseDown += new MouseEventHandler(this.D3DControl_MouseDown);
			this.renderPanel.MouseMove += new MouseEventHandler(this.D3DControl_MouseMove);
			this.renderPanel.MouseUp += new MouseEventHandler(this.D3DControl_MouseUp);
			this.renderPanel.Resize += new EventHandler(this.renderPanel_Resize);

			// Runs the lasso click handler at start, which stores selection mode 2 in the settings
			// and clears the circle radio group.
			LassoSelectionToolButton.PerformClick();

			// Engine-wide events; the hand-scan handlers below marshal onto the engine handler's
			// thread, because these events may be raised from another thread.
			EngineHandler.ProjectUpdate += new EngineHandler.ProjectEventHandler(projectUpdate);
			EngineHandler.EngineShutdown += new EventHandler(shutdown);
			EngineHandler.UI_Recenter += new EngineHandler.UI_RecenterEventHandler(Recenter);
			EngineHandler.UI_InvertSelection += new EngineHandler.UI_InvertSelectionEventHandler(InvertSelection);

			// Hand-scan start disables the toolbar and blocks input; only the remove-preview event
			// enables the toolbar again.
			EngineHandler.HandScanStarted += new EngineHandler.HandScanEventHandler(EngineHandler_OnHandScanStarted);
			EngineHandler.HandScanEnd += new EngineHandler.HandScanEventHandler(EngineHandler_OnHandScanEnd);
			EngineHandler.HandScanRemovePreviewEvent +=
				new EngineHandler.HandScanRemovePreviewEventHandler(EngineHandler_OnHandScanRemovePreviewEvent);

			EngineHandler.HandScanPause += new EngineHandler.HandScanEventHandler(EngineHandler_HandScanPause);
			EngineHandler.HandScanResume += new EngineHandler.HandScanEventHandler(EngineHandler_HandScanResume);

			D3DControl.mPrimaryControl = this;

		}

		/// <summary>
		/// Toggles every view and selection button together; used with false at hand-scan start and
		/// with true when the preview is removed.
		/// </summary>
		private void EnableUI(Boolean enable)
		{
			SolidToolButton.Enabled = enable;
			TexturedToolButton.Enabled = enable;
			WireframeToolButton.Enabled = enable;
			PointsToolButton.Enabled = enable;
			UseSpecularToolButton.Enabled = enable;
			UseColoursToolButton.Enabled = enable;
			CutPlanesToolButton.Enabled = enable;
			BoundingBoxToolButton.Enabled = enable;
			AxisToolBoxButton.Enabled = enable;
			WorldGroundToolButton.Enabled = enable;
			ShowRotationToolButton.Enabled = enable;

			DisplayMarkersToolButton.Enabled = enable;
			SelectionThroughToolButton.Enabled = enable;
			LassoSelectionToolButton.Enabled = enable;
			CircleSelectionToolButton.Enabled = enable;
			CircleSelectionToolDropDown.Enabled = enable;
			PerspectiveToolButton.Enabled = enable;
			OrthographicToolButton.Enabled = enable;
		}

		/// <summary>
		/// Always invalidates the control. A selection-only update skips re-pushing render flags
		/// and selection mode, and a recenter happens only when all groups are displayed and the
		/// auto-recenter setting is on.
		/// </summary>
		private void projectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate)
		{
			Invalidate();

			if (state != EngineHandler.ProjectEventState.Selection)
			{
				this.updateRenderMode();
				this.updateSelection();
			}


			if ((state == EngineHandler.ProjectEventState.AllGroupsDisplayed) &&
				Properties.Settings.Default.Scanning_Auto_Recenter)
			{
				D3DControl.D3D_RecenterSelected(this.HandleID);
			}
		}

		/// <summary>
		/// Stops the timer before removing the controller, so no tick can call D3D_IsUpdated or
		/// D3D_Update on a handle whose controller has been removed.
		/// </summary>
		public void shutdown(object o, EventArgs e)
		{
			D3DRenderTimer.Stop();
			if (this.D3DTimer != null)
			{
				this.D3DTimer.Join();
			}
			D3DControl.D3D_RemController(this.HandleID);
		}

		private void D3DControl_Load(object sender, EventArgs e)
		{
			if (!UI.Exists)
				return;

			// Reading Handle creates the panel's window if it doesn't exist yet, so the native
			// controller always gets a real window.
			this.HandleID = renderPanel.Handle;
			D3DControl.D3D_NewController(
				this.HandleID,
				Properties.Settings.Default.Display_SoftwareVertexProcessing);
			// Overrides the 50 ms interval set during component setup, so the timer polls every 25
			// ms.
			this.D3DRenderTimer.Interval = 25;
			this.D3DRenderTimer.Start();

			// Fills the stats label and pushes the current toolbar and setting state to the new
			// controller.
			this.updateInfo();
			this.updateRenderMode();
		}

		public void D3DUpdate()
		{
		}

		/// <summary>
		/// With a UI present the outer control also skips its background painting; only without a
		/// UI does the base background get painted.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pe)
		{
			if (!UI.Exists)
				base.OnPaintBackground(pe);
		}

		/// <summary>
		/// Both x components are negated before the native call. Example: MouseMove's Shift-drag
		/// passes (0,1,0,-f,1,0), so the native side receives (0,1,0,f,1,0). With Alt held, the
		/// point measurement is closed first, the client rotation is used, and
		/// CoOrdinateTransformCtrlEvent is raised.
		/// </summary>
		public void HitRotate(
			Single sx,
			Single sy,
			Single sz,
			Single tx,
			Single ty,
			Single tz)
		{
			if ((ModifierKeys & Keys.Alt) != 0)
			{
				this.closeP2P();
				D3D_HitRotateClient(this.HandleID, -sx, sy, sz, -tx, ty, tz);
				if (CoOrdinateTransformCtrlEvent != null)
				{
					CoOrdinateTransformCtrlEvent();
				}

			} 
			else
			{
				D3D_HitRotate(this.HandleID, -sx, sy, sz, -tx, ty, tz);
			}
		}

		/// <summary>
		/// Passes the old and new pixel positions through unchanged; Alt chooses the client slide
		/// and closes any point measurement before raising the transform event.
		/// </summary>
		public void HitSlide(
			Single sx,
			Single sy,
			Single tx,
			Single ty)
		{
			if ((ModifierKeys & Keys.Alt) != 0)
			{
				this.closeP2P();
				D3D_HitSlideClient(this.HandleID, sx, sy, tx, ty);
				if (CoOrdinateTransformCtrlEvent != null)
				{
					CoOrdinateTransformCtrlEvent();
				}
			} 
			else
			{
				D3D_HitSlide(this.HandleID, sx, sy, tx, ty);
			}
		}

		/// <summary>
		/// The depth version of HitSlide, with the same Alt handling.
		/// </summary>
		public void HitSlideForZ(
			Single sx,
			Single sy,
			Single tx,
			Single ty)
		{
			if ((ModifierKeys & Keys.Alt) != 0)
			{
				this.closeP2P();
				D3D_HitSlideClientForZ(this.HandleID, sx, sy, tx, ty);
				if (CoOrdinateTransformCtrlEvent != null)
				{
					CoOrdinateTransformCtrlEvent();
				}
			} 
			else
			{
				D3D_HitSlideForZ(this.HandleID, sx, sy, tx, ty);
			}
		}

		public Boolean HitSlideDeviationInfoBox(
			Single sx,
			Single sy,
			Single tx,
			Single ty)
		{
			return D3D_HitSlideDeviationInfoBox(this.HandleID, sx, sy, tx, ty);
		}

		/// <summary>
		/// The cross cursor marks an active point measurement; otherwise the control takes the main
		/// form's cursor.
		/// </summary>
		public void setCursor()
		{
			this.Cursor = (this.measureID == -1) ?
				UI.AppForm.Cursor : Cursors.Cross;
		}

		private void D3DControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (this.blockKeyInput)
				return;

			// The press point is stored both as the drag origin and as the click origin used by
			// MouseUp's click test.
			oldCursor.X = e.X;
			oldCursor.Y = e.Y;
			this.mouseDownCursor = oldCursor;
			performPreselect(e.X, e.Y, false);
		}

		/// <summary>
		/// Turns a finished gesture into a click action and/or a region selection, ends any drag,
		/// and announces a selection update.
		/// </summary>
		private void D3DControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.blockKeyInput)
				return;

			// No recorded press means this release didn't follow a MouseDown here, for example
			// when the press began outside the panel.
			if (this.mouseDownCursor.X == 0 &&
				this.mouseDownCursor.Y == 0)
			{
				//mouse was not used to create this event!
				return;
			}

			// Returns while any button is still down, so a release during a two-button slide keeps
			// the region and the drag.
			if ((Control.MouseButtons) != 0)
			{
				//still pressing buttons, do not clear stuff.
				return;
			}

			preselect = false;

			// Alt subtracts from the selection, Shift adds to it, and neither replaces it.
			// Example: Shift alone gives subtract false and resetPrev false; no modifier gives
			// resetPrev true.
			Boolean _subtract = (ModifierKeys & Keys.Alt) != 0;
			Boolean _resetPrev = (ModifierKeys & Keys.Shift) == 0 && !_subtract;

			this.setCursor();

			// A release within 2 pixels of the press on both axes counts as a click. Example:
			// press (100,100), release (102,98) gives diffs -2 and 2, a click; release at
			// (103,100) gives 3, not a click.
			Int32 xDif = this.mouseDownCursor.X - e.X;
			Int32 yDif = this.mouseDownCursor.Y - e.Y;

			if (System.Math.Abs(xDif) < 3 &&
				System.Math.Abs(yDif) < 3)
			{
				//handle single click here.
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					// With no measurement active, the click selects at the cursor; otherwise the
					// position goes to any CoOrdinateCtrlEvent listeners.
					if (this.measureID == -1)
					{
						D3D_SelectionPerformClient(this.HandleID, e.X, e.Y, _resetPrev);
					}
					else if (CoOrdinateCtrlEvent != null)
					{
						CoOrdinateCtrlEvent(this, e.X, e.Y);
					}
				}
				// Cursor.Position is in screen coordinates, which is what
				// ContextMenuStrip.Show(Point) expects.
				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					this.D3DRMenu.Show(Cursor.Position);
				}
			}

			// Checked even after a click, and uses the stored select-through setting together with
			// the Alt subtract flag.
			if (D3D_SelectionRegionSize(this.HandleID) != 0)
			{
				if (_resetPrev)
				{
					//the "previous selection" was not taken into account when building
					//the selection region, so we need to clear it now.
					D3D_SelectionRegionClear(this.HandleID);
				}
				//perform the selection
				D3D_SelectionRegionPerform(this.HandleID, _resetPrev, Properties.Settings.Default._D3DSelectionThrough, _subtract);
			}

			//reset drag so that we do not get any angular momentum.
			D3D_DragEnd(this.HandleID, _resetPrev);

			// Clearing the sentinel makes any later release without a new press a no-op.
			this.mouseDownCursor = new System.Drawing.Point(0, 0);

			// Because the state is Selection, projectUpdate only invalidates and doesn't re-push
			// render flags.
			EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.Selection);
			this.Invalidate();
		}

		/// <summary>
		/// The branches run in priority order, and the first match wins; the Shift depth-slide test
		/// must come before the plain slide test, which would also match it.
		/// </summary>
		private void D3DControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.blockKeyInput)
				return;

			// Skips zero-delta events and leaves oldCursor as it is.
			if (e.X == oldCursor.X && e.Y == oldCursor.Y)
				return;

			this.setCursor();

			// Deltas are old minus new, so moving 10 pixels right gives xDif = -10.
			Int32 xDif = oldCursor.X - e.X;
			Int32 yDif = oldCursor.Y - e.Y;

			// True only between a press in this panel and its release.
			Boolean mouseHasStartDrag = 
				(this.mouseDownCursor.X != 0 ||
				this.mouseDownCursor.Y != 0);

			if ((Control.ModifierKeys & Keys.Shift) != 0 &&
				(e.Button == (MouseButtons.Left | MouseButtons.Right) ||
				e.Button == MouseButtons.Middle))
			{
				this.HitSlideForZ(oldCursor.X, oldCursor.Y, e.X, e.Y);
				this.Invalidate();
			}
			else if (e.Button == (MouseButtons.Left | MouseButtons.Right) ||
				e.Button == MouseButtons.Middle)
			{
				this.HitSlide(
					oldCursor.X,
					oldCursor.Y,
					e.X,
					e.Y);
				this.Invalidate();
			}
			else if ((Control.ModifierKeys & Keys.Control) != 0 &&
				e.Button == MouseButtons.Left)
			{
				// Mode 0 adds the cursor point to a circle, mode 1 asks for a fixed circle of the
				// stored size without passing a position, and mode 2 adds a lasso point; any other
				// value adds nothing.
				if (Properties.Settings.Default._MeshSelectionMode == 0)
					D3D_SelectionCircleAddPoint(this.HandleID, e.X, e.Y);
				else if (Properties.Settings.Default._MeshSelectionMode == 1)
					D3D_SelectionFixedSizeCircle(this.HandleID, Properties.Settings.Default._CircleSelectionSize);
				else if (Properties.Settings.Default._MeshSelectionMode == 2)
					D3D_SelectionRegionAddPoint(this.HandleID, e.X, e.Y);


				this.Invalidate();
			}
			else if ((Control.ModifierKeys & Keys.Shift) != 0 &&
				e.Button == MouseButtons.Left)
			{
				// Horizontal Shift-drag spins about the vertical axis. Example: 50 pixels right
				// gives xDif -50 and factor -0.5, HitRotate gets tx 0.5, and the native call
				// receives -0.5; vertical movement is ignored.
				Single factor = (Single) xDif / 100f;
				this.HitRotate(0, 1, 0, -factor, 1, 0);
				this.Invalidate();
			}
			else if (e.Button == MouseButtons.Left && this.preselect)
			{
				// Drags the preselected item. Example: 20 pixels up gives yDif 20 and factorY
				// -0.2, so D3D_Drag receives 0.2 for y; Refresh repaints immediately instead of
				// waiting for Invalidate.
				Single factorX = (Single) xDif / 100f;
				Single factorY = -(Single) yDif / 100f;
				D3D_Drag(this.HandleID, factorX, -factorY, 1f, e.X, e.Y);

				this.Refresh();
			}
			else if (e.Button == MouseButtons.Left && mouseHasStartDrag)
			{
				// A plain left drag first tries to move the deviation info box, and rotates only
				// if the box didn't take the drag. Example: 10 pixels right gives factorX -0.1,
				// HitRotate gets tx 0.1, and the native call receives -0.1.
				if (!this.HitSlideDeviationInfoBox(
					oldCursor.X,
					oldCursor.Y,
					e.X,
					e.Y))
				{
					Single factorX = (Single) xDif / 100f;
					Single factorY = -(Single) yDif / 100f;
					this.HitRotate(0, 0, 1, -factorX, -factorY, 1);
				}
				this.Invalidate();
			}
			else if (e.Button == MouseButtons.Right)
			{
				// Each right-drag event that moved more than 3 pixels vertically is one zoom step,
				// in whichever direction it moved (up zooms in), whatever the distance; since
				// oldCursor updates on every move, slow drags of 3 pixels or less per event never
				// zoom.
				if (System.Math.Abs(yDif) > 3)
				{
					if (yDif > 0)
						D3D_HitZoomIn(this.HandleID);
					else
						D3D_HitZoomOut(this.HandleID);
					this.Refresh();
				}
			}
			else
			{
				// With no button pattern matched, a light preselect highlights what is under the
				// cursor.
				performPreselect(e.X, e.Y, true);
			}

			this.oldCursor.X = e.X;
			this.oldCursor.Y = e.Y;
		}

		private void performPreselect(Int32 x, Int32 y, Boolean light)
		{
			// A repaint is needed when something is preselected now or was before, so a highlight
			// that disappears is also cleared from the screen.
			Boolean change = D3D_SelectionPerformPreselect(this.HandleID, x, y, light);

			if (change || this.preselect)
				this.Refresh();

			this.preselect = change;
		}

		private void D3DControl_OnMouseWheel(object sender, MouseEventArgs e)
		{
			// Each wheel event is one zoom step whatever the size of Delta; a zero Delta only
			// clears preselect and invalidates.
			this.preselect = false;
			if (e.Delta > 0)
				D3D_HitZoomIn(this.HandleID);
			else if (e.Delta < 0)
				D3D_HitZoomOut(this.HandleID);

			this.Invalidate();
		}

		//protection for the 3D projection drawing.
		protected override CreateParams CreateParams
		{
			get
			{
				// Removes one window-style bit from the base create parameters; all other style
				// bits pass through unchanged.
				CreateParams cp = base.CreateParams;
				cp.Style &= ~0x02000000;
				return cp;
			}
		}

		//Re-Draw
		private void D3DControl_Paint(object sender, PaintEventArgs e)
		{
			if (!UI.Exists)
				return;

			// Renders through the native side and then refreshes the counts, so the stats stay in
			// step with each repaint.
			D3D_Render(this.HandleID);
			this.updateInfo();
		}


		/// <summary>
		/// Pushes every display flag on each call, so callers change one setting or button and then
		/// call this; specular and world ground come from button states, the rest from settings. It
		/// ends with a synchronous Refresh.
		/// </summary>
		public void updateRenderMode()
		{
			D3DControl.D3D_SetUseColors(this.HandleID, Properties.Settings.Default._D3DUseColours);
			D3DControl.D3D_SetUseSpecular(this.HandleID, this.UseSpecularToolButton.Checked);

			D3DControl.D3D_SetUseTextures(this.HandleID, this.renderMode == RenderMode.RENDER_TEXTURED);

			D3DControl.D3D_SetRenderControlWidget(
				this.HandleID,
				Properties.Settings.Default._D3DUse3DControlWidget);

			D3DControl.D3D_SetRenderWorldGround(
				this.HandleID,
				this.WorldGroundToolButton.Checked);

			D3DControl.D3D_SetPointSize(this.HandleID, Properties.Settings.Default.Display_PointCloud_PointSize);

			D3DControl.D3D_SetDemoAngle(
				this.HandleID,
				Properties.Settings.Default.Display_DemoMode_Speed);

			ProjectManager.PROJ_SetRenderBoxes(Properties.Settings.Default._D3DRenderBoxes);
			ProjectManager.PROJ_SetRenderMarkers(this.DisplayMarkersToolButton.Checked);
			ProjectManager.PROJ_SetRenderAxisCenter(Properties.Settings.Default._D3DRenderAxis);
			ProjectManager.PROJ_SetRenderCutPlanes(Properties.Settings.Default._D3DRenderCutPlanes);
			// Keeps the button in step with the setting when the setting was changed somewhere
			// else.
			CutPlanesToolButton.Checked = Properties.Settings.Default._D3DRenderCutPlanes;

			ProjectManager.PROJ_SetRenderFitSpheres(Properties.Settings.Default._D3DRenderTuningSpheres);
			ProjectManager.PROJ_SetRenderTuningPoints(Properties.Settings.Default._D3DRenderTuningPoints);

			// Textured falls through to the solid case; textures were switched on above by
			// D3D_SetUseTextures.
			switch (this.renderMode)
			{
				case RenderMode.RENDER_SOLID:
				case RenderMode.RENDER_TEXTURED:
					D3DControl.D3D_RenderModeSolid(this.HandleID);
					break;
				case RenderMode.RENDER_WIREFRAME:
					D3DControl.D3D_RenderWireframe(this.HandleID);
					break;
				case RenderMode.RENDER_POINTS:
					D3DControl.D3D_RenderModePoints(this.HandleID);
					break;
			}

			this.Refresh();
		}

		public void updateInfo()
		{
			Int32 vertexCount = D3D_nTotVertices(this.HandleID, false);
			Int32 faceCount = D3D_nTotFaces(this.HandleID, false);

			if (vertexCount < 0 || faceCount < 0)
				//already locked, no need to refresh.
				return;

			// "##,0" groups thousands with the current culture's separator, for example 1234567
			// becomes "1,234,567" where the separator is a comma.
			this.StatsLabel.Caption = string.Format(Messages.D3D_NumVerticesFaces, vertexCount.ToString("##,0"), faceCount.ToString("##,0"));

			if (D3D_isSelectionRegionPerformed(this.HandleID))
			{
				this.updateSelectionAreaInfo();
			}
		}

		public Single getAreaOfSelectedMesh()
		{
			return D3D_nTotSelectionArea(this.HandleID);
		}

		public void updateSelectionAreaInfo()
		{
			// F2 rounds to two decimals, for example 3.14159 shows as "3.14"; a value at or below
			// zero leaves only the caption prefix.
			Single val = this.getAreaOfSelectedMesh();
			if (val <= 0)
			{
				this.StatLabel2.Caption = "Selection Area: ";
			}
			else
			{
				this.StatLabel2.Caption = string.Format(Messages.D3D_NumSelectedArea, val.ToString("F2"));
			}
		}

		/// <summary>
		/// After the native delete, each loaded group that has scans gets its first scan's file
		/// type reset from what remains: faces mean mesh, otherwise vertices mean point cloud,
		/// otherwise the third type. The Vertices update then makes projectUpdate re-push render
		/// flags.
		/// </summary>
		private void deleteSelectedPointsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			D3D_SelectedRegionDelete(this.HandleID);

			foreach (ScanGroup grp in Project.groups.Values)
			{
				if (Project.isLoaded(grp.Name) && grp.NumScans != 0)
				{
					Scan scan = grp.listScans[0];
					if (Project.numFaces(grp.Name) > 0)
						scan.type3D3File = Common.Utility.Type3D3Files.fileTypeMesh;
					else if (Project.numVertices(grp.Name) != 0)
						scan.type3D3File = Common.Utility.Type3D3Files.fileTypePointCloud;
					else
						scan.type3D3File = Common.Utility.Type3D3Files.fileTypeHumanHeadFile;
				}
			}

			EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.Vertices);
		}

		private void invertSelectionToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.InvertSelection();
		}

		/// <summary>
		/// Also reached through the engine's UI_InvertSelection event, and doesn't invalidate.
		/// </summary>
		private void InvertSelection()
		{
			D3DControl.D3D_SelectedRegionInvert(this.HandleID);
		}

		private void recenterToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Recenter();
		}

		/// <summary>
		/// Recenters on the selection through D3D_RecenterSelected; the unselected D3D_Recenter
		/// import isn't used here.
		/// </summary>
		public void Recenter()
		{
			D3DControl.D3D_RecenterSelected(this.HandleID);
			this.Invalidate();
		}
		  
		public void undoSelectedClients()
		{
			D3DControl.D3D_undoSelectedAlign(this.HandleID);
			this.Invalidate();
		}

		//handle user input.
		private void D3DControl_KeyDown(object sender, KeyEventArgs e)
		{
			// P is handled before the input block, so the hand-scan camera toggle works during a
			// scan.
			if (e.KeyData == Keys.P)
				ScannerManager.HandScanCameraMoveToggle();

			if (this.blockKeyInput)
				return;

			if (e.KeyData == Keys.Delete)
			{
				D3D_SelectedRegionDelete(this.HandleID);
				EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.Vertices);
			}
			else if (e.Control && e.KeyCode == Keys.H && UI.CheckProjectModified())
			{
				Project.deselectAll();
				Engine.UnloadAll();
			}
		}

		private void perspectiveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			updateProjection(true);
		}

		private void orthographicToolStripMenuItem_Click(object sender, EventArgs e)
		{
			updateProjection(false);
		}

		private void updateProjection(Boolean perspective)
		{
			// Keeps both the toolbar pair and the context-menu pair showing the same projection
			// before telling the native side.
			this.PerspectiveToolButton.Checked = perspective;
			this.OrthographicToolButton.Checked = !perspective;

			perspectiveToolStripMenuItem.Checked = perspective;
			orthographicToolStripMenuItem.Checked = !perspective;

			D3D_ProjectionPerspective(this.HandleID, perspective);

			this.Invalidate();
		}

		private void updateSelection()
		{
			this.updateSelection(selectionMode);
		}

		private void updateSelection(SelectionMode mode)
		{
			// Stores the mode, ticks exactly one menu item, and sets both native flags.
			selectionMode = mode;

			pointsMarkersToolStripMenuItem.Checked = selectionMode == SelectionMode.SELECT_ALL;
			pointsOnlyToolStripMenuItem.Checked = selectionMode == SelectionMode.SELECT_POINTS_ONLY;
			markersOnlyToolStripMenuItem.Checked = selectionMode == SelectionMode.SELECT_MARKERS_ONLY;

			PROJ_SetSelectionMarkers(
				selectionMode == SelectionMode.SELECT_ALL ||
				selectionMode == SelectionMode.SELECT_MARKERS_ONLY);
			PROJ_SetSelectionPoints(
				selectionMode == SelectionMode.SELECT_ALL ||
				selectionMode == SelectionMode.SELECT_POINTS_ONLY);
		}


		private void pointsMarkersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.updateSelection(SelectionMode.SELECT_ALL);
		}

		private void pointsOnlyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.updateSelection(SelectionMode.SELECT_POINTS_ONLY);
		}

		private void markersOnlyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.updateSelection(SelectionMode.SELECT_MARKERS_ONLY);
		}

		private void closeP2P()
		{
			// Ends a point measurement: clears the id, the native point-to-point state and the
			// cross cursor.
			measureID = -1;
			D3D_SelectionClearP2P(this.HandleID);
			this.setCursor();
		}

		//UI changes
		private void RenderMode_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The four buttons share group 1, so this handler runs on both the unchecked and the
			// newly checked button; if none is checked, renderMode stays as it was.
			if (this.SolidToolButton.Checked)
			{
				this.renderMode = RenderMode.RENDER_SOLID;
			}
			else if (this.TexturedToolButton.Checked)
			{
				this.renderMode = RenderMode.RENDER_TEXTURED;
			}
			else if (this.WireframeToolButton.Checked)
			{
				this.renderMode = RenderMode.RENDER_WIREFRAME;
			}
			else if (this.PointsToolButton.Checked)
			{
				this.renderMode = RenderMode.RENDER_POINTS;
			}

			this.updateRenderMode();
		}

		public RenderMode GetRenderMode()
		{
			return this.renderMode;
		}

		public void SetRenderMode(RenderMode mode)
		{
			this.renderMode = mode;
			this.updateRenderMode();
		}
	
		private void DisplayMarkersToolButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.updateRenderMode();
		}

		private void UseColoursToolButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Colours also trigger a full project update, on top of the render-flag push.
			Properties.Settings.Default._D3DUseColours = this.UseColoursToolButton.Checked;
			this.updateRenderMode();
			EngineHandler.CallProjectUpdate();
		}

		private void BoundingBoxToolButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default._D3DRenderBoxes = this.BoundingBoxToolButton.Checked;
			this.updateRenderMode();
		}

		private void CutPlanesToolButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default._D3DRenderCutPlanes = CutPlanesToolButton.Checked;
			this.updateRenderMode();
		}

		private void Projection_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Both projection buttons share group 2, so the perspective button's state decides the
			// mode.
			this.updateProjection(PerspectiveToolButton.Checked);
		}

		private void RecenterToolButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Recenter();
		}

		private void UseSpecularToolButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default._D3DUseSpecularLighting = this.UseSpecularToolButton.Checked;
			this.updateRenderMode();
		}

		private void renderPanel_Resize(object sender, EventArgs e)
		{
			if (!UI.Exists)
				return;

			// Anti-aliasing is re-applied from settings before each native resize to the panel's
			// current size.
			D3DControl.D3D_SetUseAntiAliasing(
				this.HandleID,
				Properties.Settings.Default.Display_EnableAntiAliasing);
			D3D_Resize(
				this.HandleID,
				this.renderPanel.Width,
				this.renderPanel.Height);

			this.Refresh();

			// Lets other parts of the UI react after the viewer has been resized and repainted.
			EngineHandler.CallUI_D3DControlResized();
		}

		private void barCheckControlWidget_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default._D3DUse3DControlWidget = ShowRotationToolButton.Checked;
			this.updateRenderMode();
		}

		private void WorldGroundToolButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The world-ground state lives only in the button and isn't stored in settings.
			this.updateRenderMode();
		}

		private void selectedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Unloads the selected groups only when CheckGroupsModified returns true for them.
			if (!UI.CheckGroupsModified(Project.getSelectedGroups()))
				return;

			Engine.UnloadSelected();
		}

		private void allToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!UI.CheckProjectModified())
				return;
			
			Project.deselectAll();
			Engine.UnloadAll();
		}

		private void SelectionThroughToolButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default._D3DSelectionThrough = SelectionThroughToolButton.Checked;
		}

		/// <summary>
		/// Modes 0 and 1 both show the circle tool as checked. Any other value, such as the -1 of
		/// an empty radio group, falls to the default case and is stored as 2, the lasso.
		/// </summary>
		private void updateMeshSelectionMode(int mode)
		{
			Properties.Settings.Default._MeshSelectionMode = mode;

			switch (mode)
			{
				case 0:
					LassoSelectionToolButton.Checked = false;
					CircleSelectionToolButton.Checked = true;
					break;
				case 1:
					LassoSelectionToolButton.Checked = false;
					CircleSelectionToolButton.Checked = true;
					break;
				case 2:
					LassoSelectionToolButton.Checked = true;
					CircleSelectionToolButton.Checked = false;
					CircleSelectionRadioGroup.SelectedIndex = -1;
					break;
				default:
					Properties.Settings.Default._MeshSelectionMode = 2;
					LassoSelectionToolButton.Checked = true;
					CircleSelectionToolButton.Checked = false;
					CircleSelectionRadioGroup.SelectedIndex = -1;
					break;

			}
		}

		private void LassoSelectionToolButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The size box is only used by fixed-size circles, so it is disabled for the lasso.
			CircleSelectionSizeSpinEdit.Enabled = false;
			this.CircleSelectionRadioGroup.SelectedIndex = -1;
			updateMeshSelectionMode(2);
		}

		private void CircleSelectionToolButton_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Starts the circle tool in radio index 0, the mode that adds a point at the cursor.
			CircleSelectionRadioGroup.SelectedIndex = 0;
			updateMeshSelectionMode(0);
		}

		private void CircleSelectionPopupContainer_VisibleChanged(object sender, EventArgs e)
		{
			// The circle tool shows as checked while the popup is open, and the mode is committed
			// only when the popup closes. Example: closing with no radio item chosen gives -1,
			// which becomes the lasso.
			if (CircleSelectionPopupContainer.Visible)
			{
				CircleSelectionToolButton.Checked = true;
			}
			else
			{
				int mode = this.CircleSelectionRadioGroup.SelectedIndex;
				updateMeshSelectionMode(mode);
			}


		}

		private void CircleSelectionRadioGruop_SelectedIndexChanged(object sender, EventArgs e)
		{
			int mode = CircleSelectionRadioGroup.SelectedIndex;

			// The size box is enabled only for index 1, the fixed-size circle.
			if (mode == 1)
				CircleSelectionSizeSpinEdit.Enabled = true;
			else
				CircleSelectionSizeSpinEdit.Enabled = false;
		}

		private void CircleSelectionSizeSpinEdit_EditValueChanged(object sender, EventArgs e)
		{
			// Values above MaxValue (1024) are clamped and written back to the box. Example: 2000
			// becomes 1024 in both the box and the setting.
			int cs = (int) this.CircleSelectionSizeSpinEdit.Value;
			if ((decimal) cs > this.CircleSelectionSizeSpinEdit.Properties.MaxValue)
			{
				cs = (int) this.CircleSelectionSizeSpinEdit.Properties.MaxValue;
				this.CircleSelectionSizeSpinEdit.Value = (decimal)(int) this.CircleSelectionSizeSpinEdit.Properties.MaxValue;
			}

			Properties.Settings.Default._CircleSelectionSize = cs; 
		}

		private void demoModeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The item has CheckOnClick, so Checked has already been toggled when Click runs and
			// gives the new state.
			D3DControl.D3D_SetDemoMode(
				this.HandleID,
				this.demoModeToolStripMenuItem.Checked);
		}

		private void D3DRenderTimer_Tick(object sender, EventArgs e)
		{
			// The native update runs and a repaint is requested only when the controller reports
			// that it isn't up to date.
			if (!D3DControl.D3D_IsUpdated(this.HandleID))
			{
				D3DControl.D3D_Update(this.HandleID);
				this.Invalidate();
			}
		}

		private void AxisToolBoxButton_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Properties.Settings.Default._D3DRenderAxis = this.AxisToolBoxButton.Checked;
			this.updateRenderMode();
		}

		public void ClearCoOrdinateEvent()
		{
			// GetInvocationList returns a snapshot array, so removing each handler inside the loop
			// doesn't affect the iteration.
			D3D_SelectionClearP2P(this.HandleID);
			if (CoOrdinateCtrlEvent != null)
			{
				foreach (Delegate del in CoOrdinateCtrlEvent.GetInvocationList())
				{
					CoOrdinateCtrlEvent -= (CoOrdinateFunction) del;
				}
			}
		}

		public void SelectionClearP2P()
		{
			D3D_SelectionClearP2P(this.HandleID);
		}

		public void ShowGlobalRenderEntity(bool show, int type = -1)
		{
			// -1 applies the flag to types 0 to 5, each once, in the order 0, 1, 2, 4, 3, 5; any
			// other value applies to that single type.
			if (type == -1)
			{
				D3D_ShowRenderEntity(this.HandleID, show, 0);
				D3D_ShowRenderEntity(this.HandleID, show, 1);
				D3D_ShowRenderEntity(this.HandleID, show, 2);
				D3D_ShowRenderEntity(this.HandleID, show, 4);
				D3D_ShowRenderEntity(this.HandleID, show, 3);
				D3D_ShowRenderEntity(this.HandleID, show, 5);
			}
			else
			{
				D3D_ShowRenderEntity(this.HandleID, show, type);
			}
		}

		/// <summary>
		/// The caller's array receives the native results through in/out marshaling.
		/// </summary>
		public bool SelectionPerformPointMeasure(int x, int y, float[] xyz)
		{
			return	D3D_SelectionPerformPointMeasure(this.HandleID, x, y, xyz);
		}

		public int ResetObectPosition()
		{
			return D3D_ResetObjectPosition(this.HandleID);
		}

		public int SelectedRegionSize()
		{
			return D3D_SelectionRegionSize(this.HandleID);
		}

		public void HideAllLoadedGroups(bool hide)
		{
			D3D_HideAllLoadedGroups(this.HandleID, hide);
		}

		public void ShowHHPreviewMesh(bool show)
		{
			HH_ShowHHPreviewMesh(show);
		}

		public void ClearHHPreviewMesh()
		{
			HH_ClearHHPreviewMesh();
		}

		private void OnHandScanStarted()
		{
			this.EnableUI(false);
			this.blockKeyInput = true;
		}

		private void EngineHandler_OnHandScanStarted()
		{
			// When called off the engine handler's thread, the lambda calls this same method
			// through a synchronous Invoke, which then finds InvokeRequired false and runs the
			// real handler.
			Action invoke = null;
			if (EngineHandler.InvokeRequired)
			{
				if (invoke == null)
				{
					invoke = () => { EngineHandler_OnHandScanStarted(); };
				}
				EngineHandler.Invoke(invoke);
				return;
			}

			this.OnHandScanStarted();
		}

		private void OnHandScanEnd()
		{
			// Lets input through again but leaves the toolbar disabled until the preview is
			// removed.
			this.blockKeyInput = false;
		}

		private void EngineHandler_OnHandScanEnd()
		{
			Action invoke = null;
			if (EngineHandler.InvokeRequired)
			{
				if (invoke == null)
				{
					invoke = () => { EngineHandler_OnHandScanEnd(); };
				}
				EngineHandler.Invoke(invoke);
				return;
			}

			this.OnHandScanEnd();
		}

		private void OnHandScanRemovePreviewEvent()
		{
			EnableUI(true);
		}

		private void EngineHandler_OnHandScanRemovePreviewEvent()
		{
			Action invoke = null;
			if (EngineHandler.InvokeRequired)
			{
				if (invoke == null)
				{
					invoke = () => { EngineHandler_OnHandScanRemovePreviewEvent(); };
				}
				EngineHandler.Invoke(invoke);
				return;
			}

			this.OnHandScanRemovePreviewEvent();
		}

		/// <summary>
		/// Sets the input block, so mouse and most key handlers return early.
		/// </summary>
		private void EngineHandler_HandScanResume()
		{
			this.blockKeyInput = true;
		}

		private void EngineHandler_HandScanPause()
		{
			// Clears the input block.
			this.blockKeyInput = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the context menu, the toolbar with render-mode buttons in group 1 and projection
		/// buttons in group 2, initial check states read from settings, the circle popup with its
		/// spin box bound to _CircleSelectionSize over the range 1 to 1024, and the 50 ms render
		/// timer, and then wires every handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(D3DControl));
			this.D3DRMenu = new System.Windows.Forms.ContextMenuStrip();
			this.deleteSelectedPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.invertSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.recenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unloadAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.selectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.selectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pointsMarkersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pointsOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.markersOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.projectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.perspectiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.orthographicToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.demoModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolBarManager = new DevExpress.XtraBars.BarManager();
			this.D3DToolBar = new DevExpress.XtraBars.Bar();
			this.SeparatorToolItem = new DevExpress.XtraBars.BarStaticItem();
			this.SolidToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.TexturedToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.WireframeToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.PointsToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.UseSpecularToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.UseColoursToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.CutPlanesToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.BoundingBoxToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.AxisToolBoxButton = new DevExpress.XtraBars.BarCheckItem();
			this.WorldGroundToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.ShowRotationToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.DisplayMarkersToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.SelectionThroughToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.LassoSelectionToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.CircleSelectionToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.CircleSelectionToolDropDown = new DevExpress.XtraBars.BarButtonItem();
			this.CircleSelectionPopupContainer = new DevExpress.XtraBars.PopupControlContainer();
			this.CircleSelectionRadioGroup = new DevExpress.XtraEditors.RadioGroup();
			this.CircleSelectionSizeSpinEdit = new DevExpress.XtraEditors.SpinEdit();
			this.CircleSelectionSizeLabel = new DevExpress.XtraEditors.LabelControl();
			this.PerspectiveToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.OrthographicToolButton = new DevExpress.XtraBars.BarCheckItem();
			this.RecenterToolButton = new DevExpress.XtraBars.BarButtonItem();
			this.StatsLabel = new DevExpress.XtraBars.BarStaticItem();
			this.StatLabel2 = new DevExpress.XtraBars.BarStaticItem();
			this.HelpToolButton = new DevExpress.XtraBars.BarSubItem();
			this.barStaticItem8 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem9 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem10 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem17 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem11 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem16 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem12 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem13 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem14 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem15 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItemCtrlH = new DevExpress.XtraBars.BarStaticItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem3 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem4 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem5 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem6 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem7 = new DevExpress.XtraBars.BarStaticItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.D3DRenderTimer = new System.Windows.Forms.Timer();
			this.D3DRMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ToolBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CircleSelectionPopupContainer)).BeginInit();
			this.CircleSelectionPopupContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CircleSelectionRadioGroup.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CircleSelectionSizeSpinEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// D3DRMenu
			// 
			this.D3DRMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.D3DRMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.deleteSelectedPointsToolStripMenuItem,
				this.invertSelectionToolStripMenuItem,
				this.recenterToolStripMenuItem,
				this.unloadAllToolStripMenuItem,
				this.toolStripSeparator2,
				this.selectionToolStripMenuItem,
				this.projectionToolStripMenuItem,
				this.toolStripSeparator1,
				this.demoModeToolStripMenuItem});
			this.D3DRMenu.Name = "D3DRMenu";
			resources.ApplyResources(this.D3DRMenu, "D3DRMenu");
			// 
			// deleteSelectedPointsToolStripMenuItem
			// 
			resources.ApplyResources(this.deleteSelectedPointsToolStripMenuItem, "deleteSelectedPointsToolStripMenuItem");
			this.deleteSelectedPointsToolStripMenuItem.Name = "deleteSelectedPointsToolStripMenuItem";
			this.deleteSelectedPointsToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedPointsToolStripMenuItem_Click);
			// 
			// invertSelectionToolStripMenuItem
			// 
			this.invertSelectionToolStripMenuItem.Name = "invertSelectionToolStripMenuItem";
			resources.ApplyResources(this.invertSelectionToolStripMenuItem, "invertSelectionToolStripMenuItem");
			this.invertSelectionToolStripMenuItem.Click += new System.EventHandler(this.invertSelectionToolStripMenuItem_Click);
			// 
			// recenterToolStripMenuItem
			// 
			this.recenterToolStripMenuItem.Image = global::LORBELIX.Properties.Resources._16x16_tool_recenter;
			this.recenterToolStripMenuItem.Name = "recenterToolStripMenuItem";
			resources.ApplyResources(this.recenterToolStripMenuItem, "recenterToolStripMenuItem");
			this.recenterToolStripMenuItem.Click += new System.EventHandler(this.recenterToolStripMenuItem_Click);
			// 
			// unloadAllToolStripMenuItem
			// 
			this.unloadAllToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.selectedToolStripMenuItem,
				this.allToolStripMenuItem});
			this.unloadAllToolStripMenuItem.Name = "unloadAllToolStripMenuItem";
			resources.ApplyResources(this.unloadAllToolStripMenuItem, "unloadAllToolStripMenuItem");
			// 
			// selectedToolStripMenuItem
			// 
			this.selectedToolStripMenuItem.Name = "selectedToolStripMenuItem";
			resources.ApplyResources(this.selectedToolStripMenuItem, "selectedToolStripMenuItem");
			this.selectedToolStripMenuItem.Click += new System.EventHandler(this.selectedToolStripMenuItem_Click);
			// 
			// allToolStripMenuItem
			// 
			this.allToolStripMenuItem.Name = "allToolStripMenuItem";
			resources.ApplyResources(this.allToolStripMenuItem, "allToolStripMenuItem");
			this.allToolStripMenuItem.Click += new System.EventHandler(this.allToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// selectionToolStripMenuItem
			// 
			this.selectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.pointsMarkersToolStripMenuItem,
				this.pointsOnlyToolStripMenuItem,
				this.markersOnlyToolStripMenuItem});
			this.selectionToolStripMenuItem.Name = "selectionToolStripMenuItem";
			resources.ApplyResources(this.selectionToolStripMenuItem, "selectionToolStripMenuItem");
			// 
			// pointsMarkersToolStripMenuItem
			// 
			this.pointsMarkersToolStripMenuItem.Checked = true;
			this.pointsMarkersToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.pointsMarkersToolStripMenuItem.Name = "pointsMarkersToolStripMenuItem";
			resources.ApplyResources(this.pointsMarkersToolStripMenuItem, "pointsMarkersToolStripMenuItem");
			this.pointsMarkersToolStripMenuItem.Click += new System.EventHandler(this.pointsMarkersToolStripMenuItem_Click);
			// 
			// pointsOnlyToolStripMenuItem
			// 
			this.pointsOnlyToolStripMenuItem.Name = "pointsOnlyToolStripMenuItem";
			resources.ApplyResources(this.pointsOnlyToolStripMenuItem, "pointsOnlyToolStripMenuItem");
			this.pointsOnlyToolStripMenuItem.Click += new System.EventHandler(this.pointsOnlyToolStripMenuItem_Click);
			// 
			// markersOnlyToolStripMenuItem
			// 
			this.markersOnlyToolStripMenuItem.Name = "markersOnlyToolStripMenuItem";
			resources.ApplyResources(this.markersOnlyToolStripMenuItem, "markersOnlyToolStripMenuItem");
			this.markersOnlyToolStripMenuItem.Click += new System.EventHandler(this.markersOnlyToolStripMenuItem_Click);
			// 
			// projectionToolStripMenuItem
			// 
			this.projectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.perspectiveToolStripMenuItem,
				this.orthographicToolStripMenuItem});
			this.projectionToolStripMenuItem.Name = "projectionToolStripMenuItem";
			resources.ApplyResources(this.projectionToolStripMenuItem, "projectionToolStripMenuItem");
			// 
			// perspectiveToolStripMenuItem
			// 
			this.perspectiveToolStripMenuItem.Checked = true;
			this.perspectiveToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
			this.perspectiveToolStripMenuItem.Image = global::LORBELIX.Properties.Resources._16x16_tool_perspective;
			this.perspectiveToolStripMenuItem.Name = "perspectiveToolStripMenuItem";
			resources.ApplyResources(this.perspectiveToolStripMenuItem, "perspectiveToolStripMenuItem");
			this.perspectiveToolStripMenuItem.Click += new System.EventHandler(this.perspectiveToolStripMenuItem_Click);
			// 
			// orthographicToolStripMenuItem
			// 
			this.orthographicToolStripMenuItem.Image = global::LORBELIX.Properties.Resources._16x16_tool_orthographic;
			this.orthographicToolStripMenuItem.Name = "orthographicToolStripMenuItem";
			resources.ApplyResources(this.orthographicToolStripMenuItem, "orthographicToolStripMenuItem");
			this.orthographicToolStripMenuItem.Click += new System.EventHandler(this.orthographicToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// demoModeToolStripMenuItem
			// 
			this.demoModeToolStripMenuItem.CheckOnClick = true;
			this.demoModeToolStripMenuItem.Name = "demoModeToolStripMenuItem";
			resources.ApplyResources(this.demoModeToolStripMenuItem, "demoModeToolStripMenuItem");
			this.demoModeToolStripMenuItem.Click += new System.EventHandler(this.demoModeToolStripMenuItem_Click);
			// 
			// ToolBarManager
			// 
			this.ToolBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
				this.D3DToolBar});
			this.ToolBarManager.DockControls.Add(this.barDockControlTop);
			this.ToolBarManager.DockControls.Add(this.barDockControlBottom);
			this.ToolBarManager.DockControls.Add(this.barDockControlLeft);
			this.ToolBarManager.DockControls.Add(this.barDockControlRight);
			this.ToolBarManager.Form = this;
			this.ToolBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.SolidToolButton,
				this.WireframeToolButton,
				this.TexturedToolButton,
				this.PointsToolButton,
				this.BoundingBoxToolButton,
				this.UseColoursToolButton,
				this.PerspectiveToolButton,
				this.OrthographicToolButton,
				this.DisplayMarkersToolButton,
				this.StatsLabel,
				this.barStaticItem1,
				this.barStaticItem2,
				this.barStaticItem3,
				this.barStaticItem4,
				this.barStaticItem5,
				this.barStaticItem6,
				this.barStaticItem7,
				this.SeparatorToolItem,
				this.HelpToolButton,
				this.barStaticItem8,
				this.barStaticItem9,
				this.barStaticItem10,
				this.barStaticItem11,
				this.barStaticItem16,
				this.barStaticItem12,
				this.barStaticItem13,
				this.barStaticItem14,
				this.RecenterToolButton,
				this.UseSpecularToolButton,
				this.barStaticItem15,
				this.ShowRotationToolButton,
				this.barStaticItemCtrlH,
				this.CutPlanesToolButton,
				this.SelectionThroughToolButton,
				this.LassoSelectionToolButton,
				this.CircleSelectionToolDropDown,
				this.AxisToolBoxButton,
				this.WorldGroundToolButton,
				this.StatLabel2,
				this.barStaticItem17,
				this.CircleSelectionToolButton});
			this.ToolBarManager.MainMenu = this.D3DToolBar;
			this.ToolBarManager.MaxItemId = 56;
			this.ToolBarManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemTextEdit1,
				this.repositoryItemPopupContainerEdit1,
				this.repositoryItemTextEdit2,
				this.repositoryItemLookUpEdit1});
			// 
			// D3DToolBar
			// 
			this.D3DToolBar.BarName = "3D Tools Menu";
			this.D3DToolBar.DockCol = 0;
			this.D3DToolBar.DockRow = 0;
			this.D3DToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.D3DToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.SeparatorToolItem, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.SolidToolButton, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.TexturedToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.WireframeToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.PointsToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.UseSpecularToolButton, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.UseColoursToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.CutPlanesToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.BoundingBoxToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.AxisToolBoxButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.WorldGroundToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.ShowRotationToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.DisplayMarkersToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.SelectionThroughToolButton, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.LassoSelectionToolButton, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.CircleSelectionToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.CircleSelectionToolDropDown),
				new DevExpress.XtraBars.LinkPersistInfo(this.PerspectiveToolButton, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.OrthographicToolButton),
				new DevExpress.XtraBars.LinkPersistInfo(this.RecenterToolButton, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.StatsLabel, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.StatLabel2, true),
				new DevExpress.XtraBars.LinkPersistInfo(this.HelpToolButton, true)});
			this.D3DToolBar.OptionsBar.AllowQuickCustomization = false;
			this.D3DToolBar.OptionsBar.DrawDragBorder = false;
			this.D3DToolBar.OptionsBar.MultiLine = true;
			this.D3DToolBar.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.D3DToolBar, "D3DToolBar");
			// 
			// SeparatorToolItem
			// 
			this.SeparatorToolItem.Id = 25;
			this.SeparatorToolItem.Name = "SeparatorToolItem";
			this.SeparatorToolItem.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// SolidToolButton
			// 
			resources.ApplyResources(this.SolidToolButton, "SolidToolButton");
			this.SolidToolButton.Checked = true;
			this.SolidToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_solid;
			this.SolidToolButton.GroupIndex = 1;
			this.SolidToolButton.Id = 0;
			this.SolidToolButton.Name = "SolidToolButton";
			this.SolidToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.RenderMode_CheckedChanged);
			// 
			// TexturedToolButton
			// 
			resources.ApplyResources(this.TexturedToolButton, "TexturedToolButton");
			this.TexturedToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_textured;
			this.TexturedToolButton.GroupIndex = 1;
			this.TexturedToolButton.Id = 2;
			this.TexturedToolButton.Name = "TexturedToolButton";
			this.TexturedToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.RenderMode_CheckedChanged);
			// 
			// WireframeToolButton
			// 
			resources.ApplyResources(this.WireframeToolButton, "WireframeToolButton");
			this.WireframeToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_wireframe;
			this.WireframeToolButton.GroupIndex = 1;
			this.WireframeToolButton.Id = 1;
			this.WireframeToolButton.Name = "WireframeToolButton";
			this.WireframeToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.RenderMode_CheckedChanged);
			// 
			// PointsToolButton
			// 
			resources.ApplyResources(this.PointsToolButton, "PointsToolButton");
			this.PointsToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_points;
			this.PointsToolButton.GroupIndex = 1;
			this.PointsToolButton.Id = 3;
			this.PointsToolButton.Name = "PointsToolButton";
			this.PointsToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.RenderMode_CheckedChanged);
			// 
			// UseSpecularToolButton
			// 
			resources.ApplyResources(this.UseSpecularToolButton, "UseSpecularToolButton");
			this.UseSpecularToolButton.Checked = global::LORBELIX.Properties.Settings.Default._D3DUseSpecularLighting;
			this.UseSpecularToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_specular;
			this.UseSpecularToolButton.Id = 39;
			this.UseSpecularToolButton.Name = "UseSpecularToolButton";
			this.UseSpecularToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.UseSpecularToolButton_CheckedChanged);
			// 
			// UseColoursToolButton
			// 
			resources.ApplyResources(this.UseColoursToolButton, "UseColoursToolButton");
			this.UseColoursToolButton.Checked = global::LORBELIX.Properties.Settings.Default._D3DUseColours;
			this.UseColoursToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_colours;
			this.UseColoursToolButton.Id = 5;
			this.UseColoursToolButton.Name = "UseColoursToolButton";
			this.UseColoursToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.UseColoursToolButton_CheckedChanged);
			// 
			// CutPlanesToolButton
			// 
			resources.ApplyResources(this.CutPlanesToolButton, "CutPlanesToolButton");
			this.CutPlanesToolButton.Checked = global::LORBELIX.Properties.Settings.Default._D3DRenderCutPlanes;
			this.CutPlanesToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_cutplane;
			this.CutPlanesToolButton.Id = 44;
			this.CutPlanesToolButton.Name = "CutPlanesToolButton";
			this.CutPlanesToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.CutPlanesToolButton_CheckedChanged);
			// 
			// BoundingBoxToolButton
			// 
			resources.ApplyResources(this.BoundingBoxToolButton, "BoundingBoxToolButton");
			this.BoundingBoxToolButton.Checked = global::LORBELIX.Properties.Settings.Default._D3DRenderBoxes;
			this.BoundingBoxToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_box;
			this.BoundingBoxToolButton.Id = 4;
			this.BoundingBoxToolButton.Name = "BoundingBoxToolButton";
			this.BoundingBoxToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.BoundingBoxToolButton_CheckedChanged);
			// 
			// AxisToolBoxButton
			// 
			resources.ApplyResources(this.AxisToolBoxButton, "AxisToolBoxButton");
			this.AxisToolBoxButton.Checked = global::LORBELIX.Properties.Settings.Default._D3DRenderAxis;
			this.AxisToolBoxButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_axis;
			this.AxisToolBoxButton.Id = 46;
			this.AxisToolBoxButton.Name = "AxisToolBoxButton";
			this.AxisToolBoxButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.AxisToolBoxButton_CheckedChanged);
			// 
			// WorldGroundToolButton
			// 
			resources.ApplyResources(this.WorldGroundToolButton, "WorldGroundToolButton");
			this.WorldGroundToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tools_worldground;
			this.WorldGroundToolButton.Id = 47;
			this.WorldGroundToolButton.Name = "WorldGroundToolButton";
			this.WorldGroundToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.WorldGroundToolButton_CheckedChanged);
			// 
			// ShowRotationToolButton
			// 
			resources.ApplyResources(this.ShowRotationToolButton, "ShowRotationToolButton");
			this.ShowRotationToolButton.Checked = global::LORBELIX.Properties.Settings.Default._D3DUse3DControlWidget;
			this.ShowRotationToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_3D_control_widget;
			this.ShowRotationToolButton.Id = 42;
			this.ShowRotationToolButton.Name = "ShowRotationToolButton";
			this.ShowRotationToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckControlWidget_CheckedChanged);
			// 
			// DisplayMarkersToolButton
			// 
			resources.ApplyResources(this.DisplayMarkersToolButton, "DisplayMarkersToolButton");
			this.DisplayMarkersToolButton.Checked = true;
			this.DisplayMarkersToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_markers;
			this.DisplayMarkersToolButton.Id = 9;
			this.DisplayMarkersToolButton.Name = "DisplayMarkersToolButton";
			this.DisplayMarkersToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.DisplayMarkersToolButton_CheckedChanged);
			// 
			// SelectionThroughToolButton
			// 
			resources.ApplyResources(this.SelectionThroughToolButton, "SelectionThroughToolButton");
			this.SelectionThroughToolButton.Checked = global::LORBELIX.Properties.Settings.Default._D3DSelectionThrough;
			this.SelectionThroughToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_select_through;
			this.SelectionThroughToolButton.Id = 45;
			this.SelectionThroughToolButton.Name = "SelectionThroughToolButton";
			this.SelectionThroughToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.SelectionThroughToolButton_CheckedChanged);
			// 
			// LassoSelectionToolButton
			// 
			resources.ApplyResources(this.LassoSelectionToolButton, "LassoSelectionToolButton");
			this.LassoSelectionToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_lasso_tool;
			this.LassoSelectionToolButton.Id = 46;
			this.LassoSelectionToolButton.Name = "LassoSelectionToolButton";
			this.LassoSelectionToolButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.LassoSelectionToolButton_ItemClick);
			// 
			// CircleSelectionToolButton
			// 
			resources.ApplyResources(this.CircleSelectionToolButton, "CircleSelectionToolButton");
			this.CircleSelectionToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_circle_selection_tool;
			this.CircleSelectionToolButton.Id = 55;
			this.CircleSelectionToolButton.Name = "CircleSelectionToolButton";
			this.CircleSelectionToolButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CircleSelectionToolButton_ItemClick);
			// 
			// CircleSelectionToolDropDown
			// 
			this.CircleSelectionToolDropDown.ActAsDropDown = true;
			this.CircleSelectionToolDropDown.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
			this.CircleSelectionToolDropDown.DropDownControl = this.CircleSelectionPopupContainer;
			this.CircleSelectionToolDropDown.Glyph = global::LORBELIX.Properties.Resources._5x16__down_arrow;
			this.CircleSelectionToolDropDown.Id = 47;
			this.CircleSelectionToolDropDown.Name = "CircleSelectionToolDropDown";
			// 
			// CircleSelectionPopupContainer
			// 
			this.CircleSelectionPopupContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.CircleSelectionPopupContainer.Controls.Add(this.CircleSelectionRadioGroup);
			this.CircleSelectionPopupContainer.Controls.Add(this.CircleSelectionSizeSpinEdit);
			this.CircleSelectionPopupContainer.Controls.Add(this.CircleSelectionSizeLabel);
			resources.ApplyResources(this.CircleSelectionPopupContainer, "CircleSelectionPopupContainer");
			this.CircleSelectionPopupContainer.Name = "CircleSelectionPopupContainer";
			this.CircleSelectionPopupContainer.VisibleChanged += new System.EventHandler(this.CircleSelectionPopupContainer_VisibleChanged);
			// 
			// CircleSelectionRadioGroup
			// 
			resources.ApplyResources(this.CircleSelectionRadioGroup, "CircleSelectionRadioGroup");
			this.CircleSelectionRadioGroup.Name = "CircleSelectionRadioGroup";
			this.CircleSelectionRadioGroup.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("CircleSelectionRadioGroup.Properties.Appearance.BackColor")));
			this.CircleSelectionRadioGroup.Properties.Appearance.Options.UseBackColor = true;
			this.CircleSelectionRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.CircleSelectionRadioGroup.Properties.Columns = 2;
			this.CircleSelectionRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("CircleSelectionRadioGroup.Properties.Items"), resources.GetString("CircleSelectionRadioGroup.Properties.Items1")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("CircleSelectionRadioGroup.Properties.Items2"), resources.GetString("CircleSelectionRadioGroup.Properties.Items3"))});
			this.CircleSelectionRadioGroup.SelectedIndexChanged += new System.EventHandler(this.CircleSelectionRadioGruop_SelectedIndexChanged);
			// 
			// CircleSelectionSizeSpinEdit
			// 
			resources.ApplyResources(this.CircleSelectionSizeSpinEdit, "CircleSelectionSizeSpinEdit");
			this.CircleSelectionSizeSpinEdit.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::LORBELIX.Properties.Settings.Default, "_CircleSelectionSize", true));
			this.CircleSelectionSizeSpinEdit.Name = "CircleSelectionSizeSpinEdit";
			this.CircleSelectionSizeSpinEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			this.CircleSelectionSizeSpinEdit.Properties.IsFloatValue = false;
			this.CircleSelectionSizeSpinEdit.Properties.Mask.EditMask = resources.GetString("CircleSelectionSizeSpinEdit.Properties.Mask.EditMask");
			this.CircleSelectionSizeSpinEdit.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("CircleSelectionSizeSpinEdit.Properties.Mask.MaskType")));
			this.CircleSelectionSizeSpinEdit.Properties.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("CircleSelectionSizeSpinEdit.Properties.Mask.ShowPlaceHolders")));
			this.CircleSelectionSizeSpinEdit.Properties.MaxLength = 5;
			this.CircleSelectionSizeSpinEdit.Properties.MaxValue = new decimal(new int[] {
				1024,
				0,
				0,
				0});
			this.CircleSelectionSizeSpinEdit.Properties.MinValue = new decimal(new int[] {
				1,
				0,
				0,
				0});
			// 
			// CircleSelectionSizeLabel
			// 
			resources.ApplyResources(this.CircleSelectionSizeLabel, "CircleSelectionSizeLabel");
			this.CircleSelectionSizeLabel.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("CircleSelectionSizeLabel.Appearance.BackColor")));
			this.CircleSelectionSizeLabel.Name = "CircleSelectionSizeLabel";
			// 
			// PerspectiveToolButton
			// 
			resources.ApplyResources(this.PerspectiveToolButton, "PerspectiveToolButton");
			this.PerspectiveToolButton.Checked = true;
			this.PerspectiveToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_perspective;
			this.PerspectiveToolButton.GroupIndex = 2;
			this.PerspectiveToolButton.Id = 7;
			this.PerspectiveToolButton.Name = "PerspectiveToolButton";
			this.PerspectiveToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.Projection_CheckedChanged);
			// 
			// OrthographicToolButton
			// 
			resources.ApplyResources(this.OrthographicToolButton, "OrthographicToolButton");
			this.OrthographicToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_orthographic;
			this.OrthographicToolButton.GroupIndex = 2;
			this.OrthographicToolButton.Id = 8;
			this.OrthographicToolButton.Name = "OrthographicToolButton";
			this.OrthographicToolButton.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.Projection_CheckedChanged);
			// 
			// RecenterToolButton
			// 
			resources.ApplyResources(this.RecenterToolButton, "RecenterToolButton");
			this.RecenterToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_recenter;
			this.RecenterToolButton.Id = 38;
			this.RecenterToolButton.Name = "RecenterToolButton";
			this.RecenterToolButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.RecenterToolButton_ItemClick);
			// 
			// StatsLabel
			// 
			resources.ApplyResources(this.StatsLabel, "StatsLabel");
			this.StatsLabel.Id = 10;
			this.StatsLabel.Name = "StatsLabel";
			this.StatsLabel.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// StatLabel2
			// 
			resources.ApplyResources(this.StatLabel2, "StatLabel2");
			this.StatLabel2.Id = 50;
			this.StatLabel2.Name = "StatLabel2";
			this.StatLabel2.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// HelpToolButton
			// 
			this.HelpToolButton.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.HelpToolButton, "HelpToolButton");
			this.HelpToolButton.Glyph = global::LORBELIX.Properties.Resources._16x16_tool_help;
			this.HelpToolButton.Id = 26;
			this.HelpToolButton.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem8),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem9),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem10),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem17),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem11),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem16),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem12),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem13),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem14),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem15),
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemCtrlH)});
			this.HelpToolButton.Name = "HelpToolButton";
			this.HelpToolButton.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
			// 
			// barStaticItem8
			// 
			resources.ApplyResources(this.barStaticItem8, "barStaticItem8");
			this.barStaticItem8.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click;
			this.barStaticItem8.Id = 29;
			this.barStaticItem8.Name = "barStaticItem8";
			this.barStaticItem8.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem9
			// 
			resources.ApplyResources(this.barStaticItem9, "barStaticItem9");
			this.barStaticItem9.Glyph = global::LORBELIX.Properties.Resources.i16x16_right_click;
			this.barStaticItem9.Id = 30;
			this.barStaticItem9.Name = "barStaticItem9";
			this.barStaticItem9.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem10
			// 
			resources.ApplyResources(this.barStaticItem10, "barStaticItem10");
			this.barStaticItem10.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click_shift_ctrl;
			this.barStaticItem10.Id = 31;
			this.barStaticItem10.Name = "barStaticItem10";
			this.barStaticItem10.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem17
			// 
			resources.ApplyResources(this.barStaticItem17, "barStaticItem17");
			this.barStaticItem17.Glyph = global::LORBELIX.Properties.Resources.i16x16__left_click_alt_ctrl;
			this.barStaticItem17.Id = 53;
			this.barStaticItem17.Name = "barStaticItem17";
			this.barStaticItem17.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem11
			// 
			resources.ApplyResources(this.barStaticItem11, "barStaticItem11");
			this.barStaticItem11.Glyph = global::LORBELIX.Properties.Resources.i16x16_double_click_alt;
			this.barStaticItem11.Id = 32;
			this.barStaticItem11.Name = "barStaticItem11";
			this.barStaticItem11.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem16
			// 
			resources.ApplyResources(this.barStaticItem16, "barStaticItem16");
			this.barStaticItem16.Glyph = global::LORBELIX.Properties.Resources.i16x16_double_click_alt_shift;
			this.barStaticItem16.Id = 51;
			this.barStaticItem16.Name = "barStaticItem16";
			this.barStaticItem16.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem16.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem12
			// 
			resources.ApplyResources(this.barStaticItem12, "barStaticItem12");
			this.barStaticItem12.Glyph = global::LORBELIX.Properties.Resources.i16x16_double_click;
			this.barStaticItem12.Id = 33;
			this.barStaticItem12.Name = "barStaticItem12";
			this.barStaticItem12.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem13
			// 
			resources.ApplyResources(this.barStaticItem13, "barStaticItem13");
			this.barStaticItem13.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click_ctrl;
			this.barStaticItem13.Id = 34;
			this.barStaticItem13.Name = "barStaticItem13";
			this.barStaticItem13.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem14
			// 
			resources.ApplyResources(this.barStaticItem14, "barStaticItem14");
			this.barStaticItem14.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click_alt;
			this.barStaticItem14.Id = 35;
			this.barStaticItem14.Name = "barStaticItem14";
			this.barStaticItem14.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem15
			// 
			resources.ApplyResources(this.barStaticItem15, "barStaticItem15");
			this.barStaticItem15.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click_shift;
			this.barStaticItem15.Id = 40;
			this.barStaticItem15.Name = "barStaticItem15";
			this.barStaticItem15.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItemCtrlH
			// 
			resources.ApplyResources(this.barStaticItemCtrlH, "barStaticItemCtrlH");
			this.barStaticItemCtrlH.Glyph = global::LORBELIX.Properties.Resources._16x16_ctrl_h;
			this.barStaticItemCtrlH.Id = 43;
			this.barStaticItemCtrlH.Name = "barStaticItemCtrlH";
			this.barStaticItemCtrlH.TextAlignment = System.Drawing.StringAlignment.Near;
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
			// barStaticItem1
			// 
			resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
			this.barStaticItem1.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click;
			this.barStaticItem1.Id = 13;
			this.barStaticItem1.Name = "barStaticItem1";
			this.barStaticItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem2
			// 
			resources.ApplyResources(this.barStaticItem2, "barStaticItem2");
			this.barStaticItem2.Glyph = global::LORBELIX.Properties.Resources.i16x16_right_click;
			this.barStaticItem2.Id = 14;
			this.barStaticItem2.Name = "barStaticItem2";
			this.barStaticItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem2.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem3
			// 
			resources.ApplyResources(this.barStaticItem3, "barStaticItem3");
			this.barStaticItem3.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click_shift_ctrl;
			this.barStaticItem3.Id = 15;
			this.barStaticItem3.Name = "barStaticItem3";
			this.barStaticItem3.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem3.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem4
			// 
			resources.ApplyResources(this.barStaticItem4, "barStaticItem4");
			this.barStaticItem4.Glyph = global::LORBELIX.Properties.Resources.i16x16_double_click_alt;
			this.barStaticItem4.Id = 16;
			this.barStaticItem4.Name = "barStaticItem4";
			this.barStaticItem4.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem4.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem5
			// 
			resources.ApplyResources(this.barStaticItem5, "barStaticItem5");
			this.barStaticItem5.Glyph = global::LORBELIX.Properties.Resources.i16x16_double_click;
			this.barStaticItem5.Id = 17;
			this.barStaticItem5.Name = "barStaticItem5";
			this.barStaticItem5.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem5.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem6
			// 
			resources.ApplyResources(this.barStaticItem6, "barStaticItem6");
			this.barStaticItem6.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click_ctrl;
			this.barStaticItem6.Id = 18;
			this.barStaticItem6.Name = "barStaticItem6";
			this.barStaticItem6.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem6.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// barStaticItem7
			// 
			resources.ApplyResources(this.barStaticItem7, "barStaticItem7");
			this.barStaticItem7.Glyph = global::LORBELIX.Properties.Resources.i16x16_left_click_alt;
			this.barStaticItem7.Id = 19;
			this.barStaticItem7.Name = "barStaticItem7";
			this.barStaticItem7.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barStaticItem7.TextAlignment = System.Drawing.StringAlignment.Near;
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// repositoryItemPopupContainerEdit1
			// 
			resources.ApplyResources(this.repositoryItemPopupContainerEdit1, "repositoryItemPopupContainerEdit1");
			this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemPopupContainerEdit1.Buttons"))))});
			this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
			// 
			// repositoryItemTextEdit2
			// 
			resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// repositoryItemLookUpEdit1
			// 
			resources.ApplyResources(this.repositoryItemLookUpEdit1, "repositoryItemLookUpEdit1");
			this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemLookUpEdit1.Buttons"))))});
			this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
			// 
			// D3DRenderTimer
			// 
			this.D3DRenderTimer.Interval = 50;
			this.D3DRenderTimer.Tick += new System.EventHandler(this.D3DRenderTimer_Tick);
			// 
			// D3DControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "D3DControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.D3DControl_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.D3DControl_KeyDown);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.D3DControl_OnMouseWheel);
			this.D3DRMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ToolBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CircleSelectionPopupContainer)).EndInit();
			this.CircleSelectionPopupContainer.ResumeLayout(false);
			this.CircleSelectionPopupContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.CircleSelectionRadioGroup.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CircleSelectionSizeSpinEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ContextMenuStrip D3DRMenu;
		private System.Windows.Forms.ToolStripMenuItem deleteSelectedPointsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem invertSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem recenterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem projectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem perspectiveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem orthographicToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pointsMarkersToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pointsOnlyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem markersOnlyToolStripMenuItem;
		/// <summary>
		/// The native viewer's target window; it is created only when a UI exists, and its handle
		/// becomes HandleID in Load.
		/// </summary>
		private System.Windows.Forms.UserControl renderPanel;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarManager ToolBarManager;
		private DevExpress.XtraBars.Bar D3DToolBar;
		private DevExpress.XtraBars.BarCheckItem SolidToolButton;
		private DevExpress.XtraBars.BarCheckItem WireframeToolButton;
		private DevExpress.XtraBars.BarCheckItem TexturedToolButton;
		private DevExpress.XtraBars.BarCheckItem PointsToolButton;
		private DevExpress.XtraBars.BarCheckItem BoundingBoxToolButton;
		private DevExpress.XtraBars.BarCheckItem UseColoursToolButton;
		private DevExpress.XtraBars.BarCheckItem PerspectiveToolButton;
		private DevExpress.XtraBars.BarCheckItem OrthographicToolButton;
		private DevExpress.XtraBars.BarCheckItem DisplayMarkersToolButton;
		private DevExpress.XtraBars.BarStaticItem StatsLabel;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem2;
		private DevExpress.XtraBars.BarStaticItem barStaticItem3;
		private DevExpress.XtraBars.BarStaticItem barStaticItem4;
		private DevExpress.XtraBars.BarStaticItem barStaticItem5;
		private DevExpress.XtraBars.BarStaticItem barStaticItem6;
		private DevExpress.XtraBars.BarStaticItem barStaticItem7;
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
		private DevExpress.XtraBars.BarStaticItem SeparatorToolItem;
		private DevExpress.XtraBars.BarSubItem HelpToolButton;
		private DevExpress.XtraBars.BarStaticItem barStaticItem8;
		private DevExpress.XtraBars.BarStaticItem barStaticItem9;
		private DevExpress.XtraBars.BarStaticItem barStaticItem10;
		private DevExpress.XtraBars.BarStaticItem barStaticItem11;
		private DevExpress.XtraBars.BarStaticItem barStaticItem12;
		private DevExpress.XtraBars.BarStaticItem barStaticItem13;
		private DevExpress.XtraBars.BarStaticItem barStaticItem14;
		private DevExpress.XtraBars.BarButtonItem RecenterToolButton;
		private DevExpress.XtraBars.BarCheckItem UseSpecularToolButton;
		private DevExpress.XtraBars.BarStaticItem barStaticItem15;
		private DevExpress.XtraBars.BarCheckItem ShowRotationToolButton;
		private System.Windows.Forms.ToolStripMenuItem unloadAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectedToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem allToolStripMenuItem;
		private DevExpress.XtraBars.BarStaticItem barStaticItemCtrlH;
		private DevExpress.XtraBars.BarCheckItem CutPlanesToolButton;
		private DevExpress.XtraBars.BarCheckItem SelectionThroughToolButton;
		private DevExpress.XtraBars.BarCheckItem LassoSelectionToolButton;
		private DevExpress.XtraBars.BarButtonItem CircleSelectionToolDropDown;
		/// <summary>
		/// Index 0 means a circle at the cursor, 1 means a fixed-size circle, and -1 means nothing
		/// selected, which updateMeshSelectionMode turns into the lasso.
		/// </summary>
		private DevExpress.XtraEditors.RadioGroup CircleSelectionRadioGroup;
		private DevExpress.XtraEditors.SpinEdit CircleSelectionSizeSpinEdit;
		private DevExpress.XtraEditors.LabelControl CircleSelectionSizeLabel;
		private DevExpress.XtraBars.PopupControlContainer CircleSelectionPopupContainer;
		private System.Windows.Forms.ToolStripMenuItem demoModeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// A WinForms timer, so its ticks run on the UI thread, the same thread as painting and the
		/// mouse handlers.
		/// </summary>
		private System.Windows.Forms.Timer D3DRenderTimer;
		private DevExpress.XtraBars.BarCheckItem AxisToolBoxButton;
		private DevExpress.XtraBars.BarCheckItem WorldGroundToolButton;
		private DevExpress.XtraBars.BarStaticItem StatLabel2;
		private DevExpress.XtraBars.BarStaticItem barStaticItem16;
		private DevExpress.XtraBars.BarStaticItem barStaticItem17;
		private DevExpress.XtraBars.BarCheckItem CircleSelectionToolButton;
	}
}
