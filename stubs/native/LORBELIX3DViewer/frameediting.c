/* Stand-in for the LORBELIX3DViewer.dll entry points that 017 FrameEditingTool calls (D3D_*, HH_*; the
 * PROJ_* ones it calls, PROJ_AddGroup, PROJ_Recenter and PROJ_IsAnyEdited, are those of lorbelix.c).
 * A plain stand-in: it keeps the state its callers set and read back and does the file work of a load,
 * save or snapshot call; it computes no geometry and renders nothing.
 * A mesh (MPAIFS) is the raw bytes of a frame's binary, read as float x,y,z triples (12 bytes a vertex, as
 * common.c reads mesh files);
 * an alignment controller holds the bytes of the meshes added to it. A ".ply" save (format 2) writes a
 * little-endian PLY header before those bytes; other formats write the bytes as they are.
 * Every function is weak, so that a definition of the same name in another file of this folder wins
 * without a duplicate-symbol error. Paths may use '\\' (Windows style); they are read with '/'. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FE_API __attribute__((weak))

typedef struct { unsigned char *data; long size; double tr[16]; } FE_IFS;
typedef struct { FE_IFS mesh; double p2p; float normal[3]; float dist; } FE_Ctrl;

static const double fe_identity[16] = { 1,0,0,0, 0,1,0,0, 0,0,1,0, 0,0,0,1 };

/* viewer state the callers set and read back */
static int fe_updated, fe_renderMode, fe_useColors, fe_useTextures, fe_useSpecular, fe_antiAliasing, fe_demoMode;
static float fe_pointSize = 1.0f;
static int fe_width, fe_height, fe_previewShown, fe_zEnabled = 1;
static FE_IFS *fe_preview;
static long fe_latestVertices;

static void fe_changed(void) { fe_updated = 0; }

static char *fe_path(const char *p)
{
  char *s = strdup(p ? p : ""), *c;
  for (c = s; *c; c++) if (*c == '\\') *c = '/';
  return s;
}

static void fe_append(FE_IFS *dst, const unsigned char *data, long size)
{
  if (size <= 0) return;
  dst->data = realloc(dst->data, dst->size + size);
  memcpy(dst->data + dst->size, data, size);
  dst->size += size;
}

static void fe_clear(FE_IFS *m) { free(m->data); m->data = NULL; m->size = 0; memcpy(m->tr, fe_identity, sizeof m->tr); }

static int fe_readfile(const char *name, FE_IFS *into)
{
  char *p = fe_path(name);
  FILE *f = fopen(p, "rb");
  free(p);
  if (!f) return 0;
  unsigned char buf[65536];
  size_t n;
  while ((n = fread(buf, 1, sizeof buf, f)) > 0) fe_append(into, buf, (long)n);
  fclose(f);
  return 1;
}

static int fe_writefile(const char *name, const char *header, const FE_IFS *m, long size)
{
  char *p = fe_path(name);
  FILE *f = fopen(p, "wb");
  free(p);
  if (!f) return 0;
  if (header) fputs(header, f);
  if (m && size > 0) fwrite(m->data, 1, size, f);
  fclose(f);
  return 1;
}

/* ---- meshes ---- */
FE_API void *HH_CreateMPAIFS(void) { FE_IFS *m = calloc(1, sizeof(FE_IFS)); memcpy(m->tr, fe_identity, sizeof m->tr); return m; }
FE_API void HH_DisposeMPAIFS(void *ifs) { if (ifs) { fe_clear(ifs); free(ifs); } }

FE_API int HH_LoadIFSFromBinary(void *ifs, int *nVertices, double *transform, const char *binName, int reverseTransform)
{
  FE_IFS *m = ifs;
  if (!m) return 0;
  fe_clear(m);
  int ok = fe_readfile(binName, m);
  *nVertices = (int)(m->size / 12);
  if (transform) memcpy(transform, m->tr, sizeof m->tr);
  return ok;
}

FE_API void HH_AppendNewIFS(void *src, void *dst, int *newIds, int *newIdCount)
{
  if (src && dst) fe_append(dst, ((FE_IFS *)src)->data, ((FE_IFS *)src)->size);
}

FE_API void HH_SaveMPAIFS(const char *name, void *ifs, int formatType)
{
  FE_IFS *m = ifs;
  char header[160];
  if (!m) return;
  if (formatType == 2)
    snprintf(header, sizeof header, "ply\nformat binary_little_endian 1.0\nelement vertex %ld\n"
             "property float x\nproperty float y\nproperty float z\nend_header\n", m->size / 12);
  fe_writefile(name, formatType == 2 ? header : NULL, m, formatType == 2 ? m->size / 12 * 12 : m->size);
}

/* ---- alignment controller ---- */
FE_API void *HH_CreateAlignmentController(void) { FE_Ctrl *c = calloc(1, sizeof(FE_Ctrl)); c->p2p = 2; return c; }
FE_API void HH_DisposeAlignmentController(void *ctrl) { if (ctrl) { fe_clear(&((FE_Ctrl *)ctrl)->mesh); free(ctrl); } }

FE_API void HH_ReinitAlignmentController(void *ctrl)
{
  FE_Ctrl *c = ctrl;
  if (!c) return;
  fe_clear(&c->mesh);
  memset(c->normal, 0, sizeof c->normal);
  c->dist = 0;
}

FE_API int HH_SetAlignParameter(void *ctrl, double p2p, int numOfICPIterations, int samplingSize, int numOfGlobalEvaluation, int timeout,
                                 double overlappingTolerance, double icpTolerance, double globalICPTolerance, int failedScanLimit, int presetType, int initialize)
{
  if (!ctrl) return 0;
  ((FE_Ctrl *)ctrl)->p2p = p2p;
  return 1;
}

FE_API void HH_SetCutplane(void *ctrl, const float *normal, float distance)
{
  FE_Ctrl *c = ctrl;
  if (!c) return;
  if (normal) memcpy(c->normal, normal, sizeof c->normal);
  c->dist = distance;
}

FE_API int HH_AddAlignedMesh(void *ctrl, void *ifs, int *newIds, int *newIdCount, double *transform)
{
  FE_Ctrl *c = ctrl;
  FE_IFS *m = ifs;
  if (!c || !m) return 0;
  int base = (int)(c->mesh.size / 12), n = (int)(m->size / 12), i;
  fe_append(&c->mesh, m->data, m->size);
  if (newIds) for (i = 0; i < n; i++) newIds[i] = base + i;
  if (newIdCount) *newIdCount = n;
  return 1;
}

FE_API int HH_AddBinaryToController(void *ctrl, const char *binName, int enhancedTextureFiltering)
{
  return ctrl ? fe_readfile(binName, &((FE_Ctrl *)ctrl)->mesh) : 0;
}

FE_API int HH_GenerateIFSFromController(void *ctrl, void *ifs, int smoothingOption)
{
  if (!ctrl || !ifs) return 0;
  fe_clear(ifs);
  fe_append(ifs, ((FE_Ctrl *)ctrl)->mesh.data, ((FE_Ctrl *)ctrl)->mesh.size);
  return 1;
}

FE_API int HH_GenerateControllerSnapshot(void *ctrl, const char *path)
{
  return ctrl ? fe_writefile(path, NULL, &((FE_Ctrl *)ctrl)->mesh, ((FE_Ctrl *)ctrl)->mesh.size) : 0;
}

FE_API int HH_LoadControllerSnapshot(void *ctrl, const char *path)
{
  FE_Ctrl *c = ctrl;
  if (!c) return 0;
  fe_clear(&c->mesh);
  return fe_readfile(path, &c->mesh);
}

/* ---- handheld preview mesh ---- */
FE_API void HH_CreateHHPreviewMesh(void) { if (!fe_preview) fe_preview = HH_CreateMPAIFS(); fe_changed(); }
FE_API void HH_ClearHHPreviewMesh(void) { HH_DisposeMPAIFS(fe_preview); fe_preview = NULL; fe_latestVertices = 0; fe_changed(); }
FE_API void HH_ShowHHPreviewMesh(int enable) { fe_previewShown = enable; fe_changed(); }
FE_API void HH_ZEnable(int enable) { fe_zEnabled = enable; }

FE_API void HH_ReinitHHPreviewMesh(void *ifs, int resetCamera)
{
  HH_CreateHHPreviewMesh();
  fe_clear(fe_preview);
  if (ifs) fe_append(fe_preview, ((FE_IFS *)ifs)->data, ((FE_IFS *)ifs)->size);
}

FE_API void HH_AddHHPreviewMesh(void *ifs, int *newIds, int *newIdCount, double *transform, int resetCamera, int updateLatestMesh)
{
  HH_CreateHHPreviewMesh();
  if (ifs) fe_append(fe_preview, ((FE_IFS *)ifs)->data, ((FE_IFS *)ifs)->size);
}

FE_API void HH_UpdateOnlyLatestMesh(void *ifs, double *trMat, int resetCamera, int alignFailed)
{
  fe_latestVertices = ifs ? ((FE_IFS *)ifs)->size / 12 : 0;
  fe_changed();
}

/* ---- 3D view ---- */
FE_API int D3D_NewController(void *win, int softwareProcessing) { fe_changed(); return 0; }
FE_API int D3D_RemController(void *win) { return 0; }
FE_API int D3D_IsUpdated(void *win) { return fe_updated; }
FE_API int D3D_Update(void *win) { fe_updated = 1; return 0; }
FE_API void D3D_Resize(void *win, int width, int height) { fe_width = width; fe_height = height; fe_changed(); }
FE_API void D3D_Render(void *win) { }
FE_API void D3D_RenderModeSolid(void *win) { fe_renderMode = 0; fe_changed(); }
FE_API void D3D_RenderModePoints(void *win) { fe_renderMode = 1; fe_changed(); }
FE_API void D3D_RenderWireframe(void *win) { fe_renderMode = 3; fe_changed(); }
FE_API void D3D_HitRotate(void *win, float sx, float sy, float sz, float tx, float ty, float tz) { fe_changed(); }
FE_API void D3D_HitRotateClient(void *win, float sx, float sy, float sz, float tx, float ty, float tz) { fe_changed(); }
FE_API void D3D_HitZoomIn(void *win) { fe_changed(); }
FE_API void D3D_HitZoomOut(void *win) { fe_changed(); }
FE_API void D3D_HitSlide(void *win, float sx, float sy, float tx, float ty) { fe_changed(); }
FE_API void D3D_HitSlideForZ(void *win, float sx, float sy, float tx, float ty) { fe_changed(); }
FE_API void D3D_HitSlideClient(void *win, float sx, float sy, float tx, float ty) { fe_changed(); }
FE_API void D3D_HitSlideClientForZ(void *win, float sx, float sy, float tx, float ty) { fe_changed(); }
FE_API int D3D_HitSlideDeviationInfoBox(void *win, float sx, float sy, float tx, float ty) { return 0; }
FE_API int D3D_SelectionPerformPreselect(void *win, int x, int y, int light) { return 0; }
FE_API int D3D_Drag(void *win, float tx, float ty, float tz, int x, int y) { fe_changed(); return 0; }
FE_API void D3D_SetUseAntiAliasing(void *win, int use) { fe_antiAliasing = use; }
FE_API void D3D_SetUseColors(void *win, int use) { fe_useColors = use; fe_changed(); }
FE_API void D3D_SetUseTextures(void *win, int use) { fe_useTextures = use; fe_changed(); }
FE_API void D3D_SetUseSpecular(void *win, int use) { fe_useSpecular = use; fe_changed(); }
FE_API void D3D_SetPointSize(void *win, float size) { fe_pointSize = size; fe_changed(); }
FE_API int D3D_IsDemoMode(void *win) { return fe_demoMode; }
FE_API int D3D_RecenterSelected(void *win) { fe_changed(); return 0; }
