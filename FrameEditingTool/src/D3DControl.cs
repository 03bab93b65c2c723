/*
 * Hosts a native 3D viewer that draws straight into this control's window handle. Load binds a
 * native controller to the handle, then starts a background thread that polls the controller and
 * raises a shared repaint flag, while a UI-thread timer turns that flag into Invalidate calls and
 * Paint asks the native side to render. Mouse input is mapped onto native rotate, slide, zoom,
 * drag and preselect calls, with Shift, Alt, the buttons and the preselect state choosing which
 * one. The render mode lives in application settings as an int; the menu handlers write it, sync
 * the menu checkmarks, then push it to the native controller. OnHandleDestroyed stops the timer
 * and the thread before the controller is removed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace FrameEditingTool
{
    public partial class D3DControl : UserControl
    {
        #region Extern DLL functions
        /// <summary>
        /// Every import below names its entry point and uses Cdecl. Each per-window call passes the
        /// same handle that D3D_NewController received in Load.
        /// </summary>
        private const string SLPDLLNAME = "LORBELIX3DViewer.dll";

        /// <summary>
        /// Load passes false for softwareProcessing.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_NewController")]
        private static extern int D3D_NewController(IntPtr win_handle, bool softwareProcessing);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_RemController")]
        private static extern int D3D_RemController(IntPtr win_handle);

        /// <summary>
        /// D3DUpdate polls this; a false result is what triggers a call to D3D_Update.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_IsUpdated")]
        private static extern bool D3D_IsUpdated(IntPtr win_handle);

        /// <summary>
        /// D3DUpdate counts negative results as consecutive losses and slows its polling once ten
        /// pile up.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_Update")]
        private static extern int D3D_Update(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_Resize")]
        private static extern void D3D_Resize(IntPtr win_handle, int width, int height);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_Render")]
        private static extern void D3D_Render(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_RenderModeSolid")]
        private static extern void D3D_RenderModeSolid(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_RenderWireframe")]
        private static extern void D3D_RenderWireframe(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_RenderModePoints")]
        private static extern void D3D_RenderModePoints(IntPtr win_handle);

        /// <summary>
        /// Reached through HitRotate, which negates sx and tx before the call.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitRotate")]
        private static extern void D3D_HitRotate(IntPtr win_handle, float sx, float sy, float sz, float tx, float ty, float tz);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitZoomIn")]
        private static extern void D3D_HitZoomIn(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitZoomOut")]
        private static extern void D3D_HitZoomOut(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitSlide")]
        private static extern void D3D_HitSlide(IntPtr win_handle, float sx, float sy, float tx, float ty);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitSlideForZ")]
        private static extern void D3D_HitSlideForZ(IntPtr win_handle, float sx, float sy, float tx, float ty);

        /// <summary>
        /// MouseMove reads true as the drag having been taken by the info box, and then skips
        /// rotation.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitSlideDeviationInfoBox")]
        private static extern bool D3D_HitSlideDeviationInfoBox(IntPtr win_handle, float sx, float sy, float tx, float ty);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitRotateClient")]
        private static extern void D3D_HitRotateClient(IntPtr win_handle, float sx, float sy, float sz, float tx, float ty, float tz);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitSlideClient")]
        private static extern void D3D_HitSlideClient(IntPtr win_handle, float sx, float sy, float tx, float ty);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_HitSlideClientForZ")]
        private static extern void D3D_HitSlideClientForZ(IntPtr win_handle, float sx, float sy, float tx, float ty);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionRegionClear")]
        private static extern void D3D_SelectionRegionClear(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionCircleAddPoint")]
        private static extern void D3D_SelectionCircleAddPoint(IntPtr win_handle, int x, int y);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionFixedSizeCircle")]
        private static extern void D3D_SelectionFixedSizeCircle(IntPtr win_handle, int size);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionRegionAddPoint")]
        private static extern void D3D_SelectionRegionAddPoint(IntPtr win_handle, 
            int x, int y);

        /// <summary>
        /// The result becomes the preselect field. light is true for hover and false on mouse down.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionPerformPreselect")]
        private static extern bool D3D_SelectionPerformPreselect(IntPtr window_handle,
            int x, int y, bool light);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionPerformClient")]
        private static extern void D3D_SelectionPerformClient(IntPtr win_handle,
            int x, int y, bool resetPrev);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionRegionPerform")]
        private static extern void D3D_SelectionRegionPerform(IntPtr win_handle, bool resetPrev, bool selThrough, bool subtract);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionPerformPointMeasure")]
        private static extern bool D3D_SelectionPerformPointMeasure(IntPtr win_handle,
            int x, int y, float[] xyz);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionClearP2P")]
        private static extern void D3D_SelectionClearP2P(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectionRegionSize")]
        private static extern int D3D_SelectionRegionSize(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SelectedRegionDelete")]
        public static extern int D3D_SelectedRegionDelete(IntPtr win_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetUseAntiAliasing")]
        private static extern void D3D_SetUseAntiAliasing(IntPtr window_handle, bool useAntiAliasing);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetUseColors")]
        private static extern void D3D_SetUseColors(IntPtr win_handle, bool useColors);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetUseTextures")]
        private static extern void D3D_SetUseTextures(IntPtr window_handle, bool useTextures);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetUseSpecular")]
        private static extern void D3D_SetUseSpecular(IntPtr win_handle, bool useSpecular);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetRenderControlWidget")]
        private static extern void D3D_SetRenderControlWidget(IntPtr window_handle, bool render);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetRenderWorldGround")]
        private static extern void D3D_SetRenderWorldGround(IntPtr window_handle, bool render);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetRenderBoxes")]
        private static extern void D3D_SetRenderBoxes(IntPtr win_handle, bool render);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetPointSize")]
        private static extern void D3D_SetPointSize(IntPtr win_handle, float pointSize);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_IsDemoMode")]
        private static extern bool D3D_IsDemoMode(IntPtr window_handle);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetDemoMode")]
        private static extern void D3D_SetDemoMode(IntPtr window_handle, bool enabled);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetDemoAngle")]
        private static extern void D3D_SetDemoAngle(IntPtr window_handle, float angle);

        /// <summary>
        /// Called from MouseMove only while preselect is true and the left button is held.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_Drag")]
        private static extern bool D3D_Drag(IntPtr win_handle, float tx, float ty, float tz, int x, int y);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_DragEnd")]
        private static extern void D3D_DragEnd(IntPtr win_handle, bool resetPrev);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_ShowRenderEntity")]
        private static extern void D3D_ShowRenderEntity(IntPtr win_handle, bool hide, int type);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_ResetObjectPosition")]
        private static extern int D3D_ResetObjectPosition(IntPtr win_handle);

        /// <summary>
        /// Takes no window handle, so it is not tied to any one control instance.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_SetMaxTextureDimension")]
        private static extern void D3D_SetMaxTextureDimension(int maxDimension);
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_GetMaxTextureDimension")]
        private static extern int D3D_GetMaxTextureDimension();

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_ChangeBGTopColor")]
        private static extern void D3D_ChangeBGTopColor(IntPtr window_handle, int r, int g, int b);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_ChangeBGBottomColor")]
        private static extern void D3D_ChangeBGBottomColor(IntPtr window_handle, int r, int g, int b);

        /// <summary>
        /// Sets the top (tr, tg, tb) and bottom (br, bg, bb) colours in one call.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_ChangeBGColor")]
        private static extern void D3D_ChangeBGColor(IntPtr window_handle, int tr, int tg, int tb,
            int br, int bg, int bb);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_Recenter")]
        public static extern int D3D_Recenter(IntPtr win_handle);

        /// <summary>
        /// Recenter uses this selection-based variant, not D3D_Recenter.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "D3D_RecenterSelected")]
        public static extern int D3D_RecenterSelected(IntPtr win_handle);
        #endregion

        /// <summary>
        /// Stays IntPtr.Zero until Load copies Handle, so native calls made before Load receive a
        /// zero handle.
        /// </summary>
        private IntPtr HandleID = IntPtr.Zero;

        /// <summary>
        /// Last cursor position MouseMove acted on; deltas are measured from it and it is refreshed
        /// at the end of MouseMove.
        /// </summary>
        private Point oldCursor = new Point(0, 0);
        /// <summary>
        /// MouseMove treats (0,0) as "no press recorded", so a press exactly at pixel 0,0 counts as
        /// no press.
        /// </summary>
        private Point mouseDownCursor = new Point(0, 0);

        //Handles D3D update independent of paint messages
        private Thread D3DTimer;
        /// <summary>
        /// Set by OnHandleDestroyed to end the D3DUpdate loop, which checks it once per pass.
        /// </summary>
        private bool shutDown = false;
        /// <summary>
        /// Written by the background thread, by Repaint and by Resize; cleared only by the timer
        /// tick on the UI thread.
        /// </summary>
        private bool repaint = false;
        /// <summary>
        /// While true, ticks leave repaint set, so a repaint requested during the block is
        /// delivered on the first tick after unblocking.
        /// </summary>
        private bool blockRepaint = false;
        /// <summary>
        /// When true, the key and mouse handlers return at once.
        /// </summary>
        private bool blockKeyInput = false;
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread, where Invalidate may be
        /// called.
        /// </summary>
        private System.Windows.Forms.Timer D3DRenderTimer;

        /// <summary>
        /// True while the last preselect call reported a hit; it sends left drags to D3D_Drag
        /// instead of rotation. The mouse wheel clears it.
        /// </summary>
        private bool preselect = false;

        /// <summary>
        /// Values are stored in settings as ints (SOLID 0, POINTS 1, TEXTURED 2, WIREFRAME 3), so
        /// reordering changes what saved settings mean.
        /// </summary>
        public enum RenderMode { RENDER_SOLID, RENDER_POINTS, RENDER_TEXTURED, RENDER_WIREFRAME };

        //Avoid automatic redraws.
        protected override void OnPaintBackground(PaintEventArgs e) { }

        /// <summary>
        /// Pushes the colour, specular, texture and point-size flags first, then the fill mode,
        /// then Refresh paints at once so the change shows without waiting for a tick.
        /// </summary>
        public void updateRenderMode()
        {
            // An out-of-range int still casts; e.g. 7 turns textures off, matches no case and
            // leaves the native fill mode as it was.
            RenderMode rm = (RenderMode)Properties.Settings.Default.Render_Mode;

            D3D_SetUseColors(HandleID, Properties.Settings.Default.Render_UseColors);
            D3D_SetUseSpecular(HandleID, true);
            // Textured uses the same solid fill as Mesh; this flag is the only difference between
            // them.
            D3D_SetUseTextures(HandleID, rm == RenderMode.RENDER_TEXTURED);
            D3D_SetPointSize(HandleID, 1.0f);

            switch (rm)
            {
                case RenderMode.RENDER_SOLID:
                case RenderMode.RENDER_TEXTURED:
                    D3D_RenderModeSolid(HandleID);
                    break;
                case RenderMode.RENDER_WIREFRAME:
                    D3D_RenderWireframe(HandleID);
                    break;
                case RenderMode.RENDER_POINTS:
                    D3D_RenderModePoints(HandleID);
                    break;
                default:
                    break;
            }

            Refresh();
        }

        /// <summary>
        /// Only raises the flag; the paint happens on the next timer tick that is not blocked.
        /// </summary>
        public void Repaint()
        {
            repaint = true;
        }

        /// <summary>
        /// Body of the background thread started in Load; it runs until shutDown is set.
        /// </summary>
        public void D3DUpdate()
        {
            int losses = 0;

            while (!shutDown) {
                if (!D3D_IsUpdated(HandleID)) {
                    int result = D3D_Update(HandleID);
                    // Consecutive negative results raise losses up to a cap of 10; any
                    // non-negative result resets it to 0. E.g. ten failures in a row give 10, and
                    // the next success gives 0.
                    losses = result < 0 ? Math.Min(10, losses + 1) : 0;
                    repaint = true;
                }
                else if (D3D_IsDemoMode(HandleID)) {
                    // In demo mode a repaint is requested on every pass even when the controller
                    // reports nothing new.
                    repaint = true;
                }
                // At 10 losses the loop sleeps 20 ms per pass instead of 5 ms.
                Thread.Sleep(losses == 10 ? 20 : 5);
            }
        }

        private void D3DRenderTimer_Tick(object sender, EventArgs e)
        {
            // The flag is cleared before Invalidate, so a request the thread makes during this
            // paint is caught by a later tick, not lost.
            if (repaint && !blockRepaint) {
                repaint = false;
                Invalidate();
            }
        }

        public void SetBlockRepaint(bool enable) {
            blockRepaint = enable;
        }

        /// <summary>
        /// Runs the native update on the calling thread when one is pending; it does not paint, so
        /// a caller wanting the result on screen must also invalidate.
        /// </summary>
        public void ForceRender() {
            if (!D3D_IsUpdated(HandleID))
            {
                D3D_Update(HandleID);
            }
        }

        private void D3DControl_Paint(object sender, PaintEventArgs e)
        {
            // The PaintEventArgs graphics are not used; all drawing goes through the native
            // controller into the window.
            D3D_Render(HandleID);
            Update();
        }
        
        private void D3DControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (blockKeyInput) {
                return;
            }
        }

        /// <summary>
        /// Records the press point and runs a non-light preselect, whose result decides whether a
        /// later left drag moves the object or rotates the view.
        /// </summary>
        private void D3DControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (blockKeyInput) {
                return;
            }

            oldCursor.X = e.X;
            oldCursor.Y = e.Y;
            mouseDownCursor = oldCursor;
            performPreselect(e.X, e.Y, false);
        }

        /// <summary>
        /// Branches are tried in order and the first match wins: Shift with left+right or middle
        /// slides along Z; left+right or middle slides; Shift+left rotates about the vertical axis;
        /// left with preselect drags; left after a press moves the info box or rotates; right
        /// zooms; anything else is a hover preselect.
        /// </summary>
        private void D3DControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (blockKeyInput) {
                return;
            }

            // Returns before oldCursor is touched, so repeated events at one point do nothing.
            if (e.X == oldCursor.X && e.Y == oldCursor.Y) {
                return;
            }

            // Old minus new, so moving right or down gives negative values; (100,50) to (110,50)
            // gives dx = -10.
            int dx = oldCursor.X-e.X;
            int dy = oldCursor.Y-e.Y;
            bool mouseDown = mouseDownCursor.X != 0 || mouseDownCursor.Y != 0;

            // Checked before the plain slide so that Shift turns a middle or two-button drag into
            // a Z slide.
            if ((Control.ModifierKeys & Keys.Shift) != 0 && 
                (e.Button == (MouseButtons.Left | MouseButtons.Right) ||
                e.Button == (MouseButtons.Middle))) {
                HitSlideForZ(oldCursor.X, oldCursor.Y, e.X, e.Y);
                Invalidate();
            }
            else if (e.Button == (MouseButtons.Left | MouseButtons.Right) || e.Button == MouseButtons.Middle)
            {
                HitSlide(oldCursor.X, oldCursor.Y, e.X, e.Y);
                Invalidate();
            }
            else if ((Control.ModifierKeys & Keys.Shift) != 0 && e.Button == MouseButtons.Left)
            {
                // E.g. moving 10 px right: dx = -10, drx = -0.1, so tx = 0.1 goes to HitRotate,
                // which negates it to -0.1.
                float drx = (float)dx / 100f;
                HitRotate(0, 1, 0, -drx, 1, 0);
                Invalidate();
            }
            else if (e.Button == MouseButtons.Left && preselect)
            {
                // The two negations cancel, so the y passed on is dy/100; moving up 20 px gives dy
                // = 20 and 0.2.
                float drx = (float)dx / 100f;
                float dry = -(float)dy / 100f;
                D3D_Drag(HandleID, drx, -dry, 1f, e.X, e.Y);
                Refresh();
            }
            else if (e.Button == MouseButtons.Left && mouseDown)
            {
                // The info box gets the drag first; rotation happens only when it reports no hit.
                if (!HitSlideDeviationInfoBox(oldCursor.X, oldCursor.Y, e.X, e.Y))
                {                    
                    float drx = (float)dx / 100f;
                    float dry = -(float)dy / 100f;
                    // Rotates from (0,0,1) toward (-drx,-dry,1); with dx = -10 and dy = 0 the
                    // target x is 0.1 before HitRotate negates it.
                    HitRotate(0, 0, 1, -drx, -dry, 1);
                }
                
                Invalidate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Vertical moves of 3 px or less are ignored, and because oldCursor is still
                // updated below they never add up, so slow right drags do not zoom.
                if (Math.Abs(dy) > 3)
                {
                    // dy > 0 means the cursor moved up the screen, which zooms in.
                    if (dy > 0) {
                        D3D_HitZoomIn(HandleID);
                    }
                    else {
                        D3D_HitZoomOut(HandleID);
                    }

                    Refresh();
                }
            }
            else
            {
                // No button case: a light preselect lets the native side highlight what lies under
                // the cursor.
                performPreselect(e.X, e.Y, true);
            }

            oldCursor.X = e.X;
            oldCursor.Y = e.Y;
        }

        private void D3DControl_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// One zoom step per event whatever the size of Delta, so 240 and 120 both zoom in once; a
        /// zero Delta only invalidates.
        /// </summary>
        private void D3DControl_MouseWheel(object sender, MouseEventArgs e)
        {
            preselect = false;

            if (e.Delta > 0) {
                D3D_HitZoomIn(HandleID);
            }
            else if (e.Delta < 0) {
                D3D_HitZoomOut(HandleID);
            }

            Invalidate();
        }

        /// <summary>
        /// Refreshes when something is hit now or was hit before, so a highlight both appears and
        /// is cleared; e.g. moving off an object turns true into false, refreshes, and clears
        /// preselect.
        /// </summary>
        private void performPreselect(int x, int y, bool light) {
            bool wasPreselect = D3D_SelectionPerformPreselect(HandleID, x, y, light);
            if (wasPreselect || preselect) {
                Refresh();
            }
            preselect = wasPreselect;
        }

        /// <summary>
        /// Alt picks the client variant; both variants get sx and tx negated.
        /// </summary>
        public void HitRotate(float sx, float sy, float sz, float tx, float ty, float tz)
        {
            if ((Control.ModifierKeys & Keys.Alt) != 0) {
                D3D_HitRotateClient(HandleID, -sx, sy, sz, -tx, ty, tz);
            }
            else {
                D3D_HitRotate(HandleID, -sx, sy, sz, -tx, ty, tz);
            }
        }

        /// <summary>
        /// Alt picks the client variant; unlike HitRotate, no coordinates are negated.
        /// </summary>
        public void HitSlide(float sx, float sy, float tx, float ty)
        {
            if ((Control.ModifierKeys & Keys.Alt) != 0) {
                D3D_HitSlideClient(HandleID, sx, sy, tx, ty);
            }
            else {
                D3D_HitSlide(HandleID, sx, sy, tx, ty);
            }
        }

        public void HitSlideForZ(float sx, float sy, float tx, float ty) {
            if ((Control.ModifierKeys & Keys.Alt) != 0) {
                D3D_HitSlideClientForZ(HandleID, sx, sy, tx, ty);
            }
            else {
                D3D_HitSlideForZ(HandleID, sx, sy, tx, ty);
            }
        }

        public bool HitSlideDeviationInfoBox(float sx, float sy, float tx, float ty)
        {
            return D3D_HitSlideDeviationInfoBox(HandleID, sx, sy, tx, ty);
        }

        private void D3DControl_Resize(object sender, EventArgs e)
        {
            // Anti-aliasing is switched off on every resize.
            D3D_SetUseAntiAliasing(HandleID, false);
            // Resizes the native target to the control's current pixel size before painting.
            D3D_Resize(HandleID, Width, Height);
            Refresh();
            // Refresh paints now, and Repaint queues another paint for the next tick.
            Repaint();
        }
        public D3DControl()
        {
            // Only the designer parts are built here; native setup waits for Load, when Handle
            // exists.
            InitializeComponent();
        }

        private void D3DControl_Load(object sender, EventArgs e)
        {
            // Wired here because the designer file does not hook MouseWheel.
            this.MouseWheel += new MouseEventHandler(this.D3DControl_MouseWheel);
            HandleID = Handle;
            // The controller must exist before the thread starts, since the thread calls
            // D3D_IsUpdated on HandleID straight away.
            D3D_NewController(HandleID, false);

            // IsBackground is not set, so this is a foreground thread that keeps running until
            // OnHandleDestroyed sets shutDown.
            D3DTimer = new Thread(new ThreadStart(D3DUpdate));
            D3DTimer.Name = "D3D Thread";
            D3DTimer.Priority = ThreadPriority.Normal;
            D3DTimer.Start();

            D3DRenderTimer = new System.Windows.Forms.Timer();
            // Matches the 5 ms sleep of the update thread.
            D3DRenderTimer.Interval = 5;
            D3DRenderTimer.Tick += new EventHandler(D3DRenderTimer_Tick);
            D3DRenderTimer.Start();

            // Applies the saved render mode once the controller exists.
            updateRenderMode();
        }

        /// <summary>
        /// Order matters here. The timer is stopped so no more invalidations are queued. The thread
        /// is then told to stop and joined, so it has finished with the handle before the
        /// controller is removed and the base class releases the handle.
        /// </summary>
        protected override void OnHandleDestroyed(System.EventArgs e)
        {
            D3DRenderTimer.Stop();

            if (D3DTimer != null) {
                shutDown = true;
                D3DTimer.Join();
            }

            D3D_RemController(HandleID);
            base.OnHandleDestroyed(e);
        }

        public void Recenter()
        {
            // Invalidate queues the repaint instead of painting at once.
            D3D_RecenterSelected(HandleID);
            Invalidate();
        }

        private void recenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Recenter();
        }

        private void updateRenderModeButtons()
        {
            // All four are cleared first so that exactly one is checked afterwards.
            meshToolStripMenuItem.Checked = false;
            wireFrameToolStripMenuItem.Checked = false;
            pointCloudToolStripMenuItem.Checked = false;
            textureToolStripMenuItem.Checked = false;

            switch (Properties.Settings.Default.Render_Mode)
            {
                case ((int)RenderMode.RENDER_SOLID):
                    meshToolStripMenuItem.Checked = true;
                    break;
                case ((int)RenderMode.RENDER_POINTS):
                    pointCloudToolStripMenuItem.Checked = true;
                    break;
                case ((int)RenderMode.RENDER_TEXTURED):
                    textureToolStripMenuItem.Checked = true;
                    break;
                case ((int)RenderMode.RENDER_WIREFRAME):
                    wireFrameToolStripMenuItem.Checked = true;
                    break;
                default:
                    // An out-of-range setting is rewritten to solid, so the updateRenderMode call
                    // that follows in each handler sees a valid mode; e.g. 9 becomes 0 and Mesh is
                    // checked.
                    Properties.Settings.Default.Render_Mode = (int)RenderMode.RENDER_SOLID;
                    meshToolStripMenuItem.Checked = true;
                    break;
            }
        }
        
        private void meshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The setting is written before the two updates because both read it from settings.
            Properties.Settings.Default.Render_Mode = (int)RenderMode.RENDER_SOLID;
            updateRenderModeButtons();
            updateRenderMode();
        }

        private void pointCloudToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Render_Mode = (int)RenderMode.RENDER_POINTS;
            updateRenderModeButtons();
            updateRenderMode();
        }

        private void wireFrameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Render_Mode = (int)RenderMode.RENDER_WIREFRAME;
            updateRenderModeButtons();
            updateRenderMode();
        }

        private void textureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Render_Mode = (int)RenderMode.RENDER_TEXTURED;
            updateRenderModeButtons();
            updateRenderMode();
        }
    }
}
