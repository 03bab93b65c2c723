/* Stand-in for the LORBELIX3DViewer.dll entry points of the main program's screens that the other files of
 * this folder lack: D3DControl's view (D3D_*: selection region, P2P measure, render switches, demo mode,
 * background colours, counts), HoleFillCtrl's hole filling (HF_*), PROJ_SetSelection*, and ScanSetupCtrl's
 * REG_SetHandheldDistanceBarParams. Plain: it keeps the state that callers set and read back; it renders
 * nothing and computes no geometry (a pick hits nothing, no hole is found, no region selects anything). */
#include <string.h>

int PROJ_NumVertices(void);
int PROJ_NumFaces(void);

static int ui_regionPoints, ui_regionPerformed, ui_circleSize, ui_demoMode, ui_perspective = 1, ui_maxTexture = 4096;
static int ui_renderBoxes, ui_renderWidget, ui_renderGround, ui_hideLoaded, ui_selectMarkers, ui_selectPoints;
static int ui_entityShown[8], ui_bgTop[3], ui_bgBottom[3];
static float ui_demoAngle, ui_depthMin, ui_depthMax;
static int hf_tol, hf_undo;

void D3D_SelectionRegionClear(void *win) { ui_regionPoints = 0; ui_regionPerformed = 0; }
void D3D_SelectionCircleAddPoint(void *win, int x, int y) { ui_regionPoints++; }
void D3D_SelectionFixedSizeCircle(void *win, int size) { ui_circleSize = size; }
void D3D_SelectionRegionAddPoint(void *win, int x, int y) { ui_regionPoints++; }
int D3D_SelectionRegionSize(void *win) { return ui_regionPoints; }
void D3D_SelectionRegionPerform(void *win, int resetPrev, int selThrough, int subtract) { ui_regionPerformed = ui_regionPoints > 0; ui_regionPoints = 0; }
int D3D_isSelectionRegionPerformed(void *win) { return ui_regionPerformed; }
void D3D_SelectionPerformClient(void *win, int x, int y, int resetPrev) { }
int D3D_SelectionPerformPointMeasure(void *win, int x, int y, float *xyz) { return 0; }
void D3D_SelectionClearP2P(void *win) { }
float D3D_nTotSelectionArea(void *win) { return 0; }
int D3D_SelectedRegionDelete(void *win) { ui_regionPerformed = 0; return 0; }
int D3D_SelectedRegionInvert(void *win) { return 0; }
void D3D_DragEnd(void *win, int resetPrev) { }
int D3D_Recenter(void *win) { return 0; }
int D3D_undoSelectedAlign(void *win) { return 0; }
int D3D_ResetObjectPosition(void *win) { return 0; }
void D3D_ProjectionPerspective(void *win, int persp) { ui_perspective = persp; }
void D3D_SetRenderControlWidget(void *win, int render) { ui_renderWidget = render; }
void D3D_SetRenderWorldGround(void *win, int render) { ui_renderGround = render; }
void D3D_SetRenderBoxes(void *win, int render) { ui_renderBoxes = render; }
void D3D_ShowRenderEntity(void *win, int hide, int type) { if (type >= 0 && type < 8) ui_entityShown[type] = hide; }
void D3D_HideAllLoadedGroups(void *win, int hide) { ui_hideLoaded = hide; }
void D3D_SetDemoMode(void *win, int enabled) { ui_demoMode = enabled; }
void D3D_SetDemoAngle(void *win, float angle) { ui_demoAngle = angle; }
void D3D_SetMaxTextureDimension(int maxDimension) { ui_maxTexture = maxDimension; }
int D3D_GetMaxTextureDimension(void) { return ui_maxTexture; }
void D3D_ChangeBGTopColor(void *win, int r, int g, int b) { ui_bgTop[0] = r; ui_bgTop[1] = g; ui_bgTop[2] = b; }
void D3D_ChangeBGBottomColor(void *win, int r, int g, int b) { ui_bgBottom[0] = r; ui_bgBottom[1] = g; ui_bgBottom[2] = b; }
void D3D_ChangeBGColor(void *win, int tr, int tg, int tb, int br, int bg, int bb)
{
  D3D_ChangeBGTopColor(win, tr, tg, tb);
  D3D_ChangeBGBottomColor(win, br, bg, bb);
}
int D3D_nTotVertices(void *win, int waitForLock) { return PROJ_NumVertices(); }
int D3D_nTotFaces(void *win, int waitForLock) { return PROJ_NumFaces(); }

void PROJ_SetSelectionMarkers(int val) { ui_selectMarkers = val; }
void PROJ_SetSelectionPoints(int val) { ui_selectPoints = val; }
void REG_SetHandheldDistanceBarParams(float depthMin, float depthMax) { ui_depthMin = depthMin; ui_depthMax = depthMax; }

/* hole filling: no boundary is found, so a fill fills nothing and leaves nothing to undo */
int HF_SetTol(int tol) { hf_tol = tol; return 1; }
int HF_NumBoundaries(void) { return 0; }
int HF_NumSelectedBoundaries(void) { return 0; }
int HF_NumSelectedBoundariesAuto(void) { return 0; }
int HF_AutoFill(void) { int n = HF_NumSelectedBoundariesAuto(); hf_undo = n > 0; return n; }
int HF_SelectedFill(void) { int n = HF_NumSelectedBoundaries(); hf_undo = n > 0; return n; }
void HF_Undo(void) { hf_undo = 0; }
int HF_IsUndo(void) { return hf_undo; }
