/* Stand-in for the LORBELIX3DViewer.dll entry points that the main program's engine (008 LORBELIX) calls:
 * the project's groups (PROJ_*), registration (REG_*), combining (COMB_*), the IPC server (IPC_*), marker
 * detection (CC_DetectMarkers*) and UV parametrization (PAR_Parametrize).
 * Plain: it keeps the state its callers set and read back (groups with their load, selection, lock, edit
 * and hide flags, group and scan transforms, counts, cut plane, spheres, tuning points, render switches,
 * the IPC handler) and does the file work that is a call's whole point (transform files, marker export,
 * mesh export and copies, baking a group transform into its scans' transform files). Calls that would
 * compute geometry (alignment, deviation, smoothing, clipping, merging, decimation, marker detection,
 * parametrization) succeed without computing: a mesh they would write is its input copied unchanged
 * (several inputs joined, as the export joins them), a transform stays as it is (an alignment moves nothing), deviations are zero, counts come from the
 * input files.
 * A transform file holds the 4x4 matrix as 16 numbers, row by row; a missing file reads as identity.
 * Marker files hold one marker a line, "x y z" first; a single scan's group without a marker file of its
 * own reads the scan's markers.asc. Mesh files are read as common.c reads them.
 * Paths may use '\\' (Windows style); they are read with '/'. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>

int CC_IFSNumPoints(const char *fileName);
int CC_IFSNumFaces(const char *fileName);

typedef struct LxGroup {
  char *id;
  int loaded, selected, locked, edited, hidden, colour;
  double tr[16];
  int n;                  /* scans loaded */
  char **scanIDs, **meshes;
  double (*scanTr)[16];
  char *markerName;
  char *result; long resultSize;  /* a mesh set from a file, written to the first scan's mesh on save */
  long verts, faces;
  int markers;
  float cutN[3], cutD, sphereRad[2], sphereCenter[2][3], tp1[3], tp2[3];
  struct LxGroup *next;
} LxGroup;

static LxGroup *lx_groups;
static int lx_colours;
static int lx_renderBoxes, lx_renderAxis, lx_renderCutPlanes, lx_renderMarkers, lx_renderSpheres, lx_renderTuning;
static float lx_hhCutOffset;
static int lx_ipcRunning;
typedef const char *(*IPC_AppHandler)(const char *command);
static IPC_AppHandler lx_ipcHandler;

static const double lx_identity[16] = { 1,0,0,0, 0,1,0,0, 0,0,1,0, 0,0,0,1 };

static char *lx_path(const char *p)
{
  char *s = strdup(p ? p : ""), *c;
  for (c = s; *c; c++) if (*c == '\\') *c = '/';
  return s;
}

FILE *viewer_fopen(const char *name, const char *mode); /* common.c */
int viewer_exists(const char *name); /* common.c */
int viewer_copy(const char *from, const char *to); /* common.c */
void viewer_ply_points(FILE *f, long n); /* common.c */

static int lx_read_matrix(const char *file, double *m)
{
  FILE *f = viewer_fopen(file, "r");
  int i, ok = 1;
  memcpy(m, lx_identity, sizeof lx_identity);
  if (!f) return 0;
  for (i = 0; i < 16 && ok; i++) ok = fscanf(f, "%lf", &m[i]) == 1;
  fclose(f);
  if (!ok) memcpy(m, lx_identity, sizeof lx_identity);
  return ok;
}

static int lx_write_matrix(const char *file, const double *m)
{
  FILE *f = viewer_fopen(file, "w");
  int r;
  if (!f) return 0;
  for (r = 0; r < 4; r++) fprintf(f, "%.17g %.17g %.17g %.17g\n", m[r * 4], m[r * 4 + 1], m[r * 4 + 2], m[r * 4 + 3]);
  return fclose(f) == 0;
}

/* markers: lines that start with three numbers */
static int lx_read_markers(const char *file, double *xyz, int max)
{
  FILE *f = viewer_fopen(file, "r");
  char line[512];
  double x, y, z;
  int n = 0;
  if (!f) return 0;
  while (fgets(line, sizeof line, f))
    if (sscanf(line, "%lf %lf %lf", &x, &y, &z) == 3) {
      if (xyz && n < max) { xyz[3 * n] = x; xyz[3 * n + 1] = y; xyz[3 * n + 2] = z; }
      n++;
    }
  fclose(f);
  return n;
}

static LxGroup *lx_find(const char *id)
{
  LxGroup *g;
  for (g = lx_groups; g && id; g = g->next) if (!strcmp(g->id, id)) return g;
  return NULL;
}

static LxGroup *lx_get(const char *id)
{
  LxGroup *g = lx_find(id);
  if (g || !id) return g;
  g = calloc(1, sizeof *g);
  g->id = strdup(id);
  g->colour = lx_colours++;
  g->sphereRad[0] = g->sphereRad[1] = -1;
  memcpy(g->tr, lx_identity, sizeof lx_identity);
  g->next = lx_groups;
  lx_groups = g;
  return g;
}

static void lx_unload(LxGroup *g)
{
  int i;
  for (i = 0; i < g->n; i++) { free(g->scanIDs[i]); free(g->meshes[i]); }
  free(g->scanIDs); free(g->meshes); free(g->scanTr); free(g->markerName); free(g->result);
  g->scanIDs = g->meshes = NULL; g->scanTr = NULL; g->markerName = NULL; g->result = NULL;
  g->n = 0; g->verts = g->faces = 0; g->markers = 0;
  g->loaded = g->edited = 0;
}

static void lx_free(LxGroup *g) { lx_unload(g); free(g->id); free(g); }

/* ==================== PROJ: groups ==================== */

int PROJ_AddGroup(const char *groupID)
{
  int existed = lx_find(groupID) != NULL;
  lx_get(groupID);
  return !existed;
}

void PROJ_RemoveGroup(const char *groupID)
{
  LxGroup **p;
  for (p = &lx_groups; *p; p = &(*p)->next)
    if (!strcmp((*p)->id, groupID)) { LxGroup *g = *p; *p = g->next; lx_free(g); return; }
}

void PROJ_ClearProject(void)
{
  while (lx_groups) { LxGroup *g = lx_groups; lx_groups = g->next; lx_free(g); }
  lx_colours = 0;
}

int PROJ_LoadGroup(const char *groupID, const char *trName, const char *markerName, int unifiedMarkers, int referenceMarker,
                   const char **scanIDs, const char **ifsNames, const char **trNames, const char **txtNames, int n,
                   const float *cutPlaneNormal, float cutPlaneOffset, float sphereRad0, const float *sphereCenter0,
                   float sphereRad1, const float *sphereCenter1, const float *tuningPoint1, const float *tuningPoint2, int heMesh)
{
  LxGroup *g = lx_get(groupID);
  int i;
  if (!g) return 0;
  lx_unload(g);
  g->n = n > 0 ? n : 0;
  g->scanIDs = calloc(g->n + 1, sizeof(char *));
  g->meshes = calloc(g->n + 1, sizeof(char *));
  g->scanTr = calloc(g->n + 1, sizeof *g->scanTr);
  for (i = 0; i < g->n; i++) {
    g->scanIDs[i] = strdup(scanIDs[i] ? scanIDs[i] : "");
    g->meshes[i] = strdup(ifsNames[i] ? ifsNames[i] : "");
    lx_read_matrix(trNames[i], g->scanTr[i]);
    g->verts += CC_IFSNumPoints(g->meshes[i]);
    g->faces += CC_IFSNumFaces(g->meshes[i]);
  }
  lx_read_matrix(trName, g->tr);
  g->markerName = strdup(markerName ? markerName : "");
  /* a single scan's group without a marker file of its own has the scan's markers (markers.asc beside its mesh) */
  if (!unifiedMarkers && g->n == 1) {
    char *slash = strrchr(g->meshes[0], '/') ? strrchr(g->meshes[0], '/') : strrchr(g->meshes[0], '\\');
    int dir = slash ? (int)(slash - g->meshes[0]) + 1 : 0;
    free(g->markerName);
    g->markerName = malloc(dir + sizeof "markers.asc");
    memcpy(g->markerName, g->meshes[0], dir);
    strcpy(g->markerName + dir, "markers.asc");
  }
  g->markers = lx_read_markers(g->markerName, NULL, 0);
  if (cutPlaneNormal) memcpy(g->cutN, cutPlaneNormal, sizeof g->cutN);
  g->cutD = cutPlaneOffset;
  g->sphereRad[0] = sphereRad0; g->sphereRad[1] = sphereRad1;
  if (sphereCenter0) memcpy(g->sphereCenter[0], sphereCenter0, 3 * sizeof(float));
  if (sphereCenter1) memcpy(g->sphereCenter[1], sphereCenter1, 3 * sizeof(float));
  if (tuningPoint1) memcpy(g->tp1, tuningPoint1, sizeof g->tp1);
  if (tuningPoint2) memcpy(g->tp2, tuningPoint2, sizeof g->tp2);
  g->loaded = 1;
  g->edited = 0;
  return 1;
}

static int lx_scan_index(LxGroup *g, const char *scanID)
{
  int i;
  for (i = 0; i < g->n; i++) if (scanID && !strcmp(g->scanIDs[i], scanID)) return i;
  return -1;
}

int PROJ_SaveGroup(const char *groupID, const char *trName, const char *markerName, const char **scanIDs, const char **ifsNames,
                   const char **trNames, const char **markerNames, int n, int heMesh)
{
  LxGroup *g = lx_find(groupID);
  int i, k;
  if (!g || !g->loaded) return 0;
  if (!lx_write_matrix(trName, g->tr)) return 0;
  for (i = 0; i < n; i++)
    if ((k = lx_scan_index(g, scanIDs[i])) >= 0 && !lx_write_matrix(trNames[i], g->scanTr[k])) return 0;
  if (g->result && n > 0) {
    FILE *f = viewer_fopen(ifsNames[0], "wb");
    if (!f || fwrite(g->result, 1, g->resultSize, f) != (size_t)g->resultSize) { if (f) fclose(f); return 0; }
    fclose(f);
    free(g->result); g->result = NULL;
  }
  g->edited = 0;
  return 1;
}

void PROJ_UnloadGroup(const char *groupID) { LxGroup *g = lx_find(groupID); if (g) lx_unload(g); }
int PROJ_IsLoaded(const char *groupID) { LxGroup *g = lx_find(groupID); return g && g->loaded; }
int PROJ_IsEdited(const char *groupID) { LxGroup *g = lx_find(groupID); return g && g->edited; }

int PROJ_IsAnyEdited(void)
{
  LxGroup *g;
  for (g = lx_groups; g; g = g->next) if (g->edited) return 1;
  return 0;
}

int PROJ_NumVerticesGroup(const char *groupID) { LxGroup *g = lx_find(groupID); return g ? (int)g->verts : 0; }
int PROJ_NumFacesGroup(const char *groupID) { LxGroup *g = lx_find(groupID); return g ? (int)g->faces : 0; }
int PROJ_NumMarkersGroup(const char *groupID) { LxGroup *g = lx_find(groupID); return g ? g->markers : 0; }

int PROJ_NumVertices(void)
{
  long n = 0;
  LxGroup *g;
  for (g = lx_groups; g; g = g->next) n += g->verts;
  return (int)n;
}

int PROJ_NumFaces(void)
{
  long n = 0;
  LxGroup *g;
  for (g = lx_groups; g; g = g->next) n += g->faces;
  return (int)n;
}

/* ==================== PROJ: lock, selection, view ==================== */

void PROJ_Lock(const char *groupID) { LxGroup *g = lx_get(groupID); if (g) g->locked = 1; }
void PROJ_Unlock(const char *groupID) { LxGroup *g = lx_find(groupID); if (g) g->locked = 0; }
int PROJ_IsLocked(const char *groupID) { LxGroup *g = lx_find(groupID); return g && g->locked; }
void PROJ_Select(const char *groupID) { LxGroup *g = lx_get(groupID); if (g) g->selected = 1; }
void PROJ_Deselect(const char *groupID) { LxGroup *g = lx_find(groupID); if (g) g->selected = 0; }
int PROJ_IsSelected(const char *groupID) { LxGroup *g = lx_find(groupID); return g && g->selected; }
void PROJ_SelectAll(void) { LxGroup *g; for (g = lx_groups; g; g = g->next) g->selected = 1; }
void PROJ_DeselectAll(void) { LxGroup *g; for (g = lx_groups; g; g = g->next) g->selected = 0; }
void PROJ_RenderModeHide(const char *groupID, int hide) { LxGroup *g = lx_find(groupID); if (g) g->hidden = hide; }
void PROJ_Recenter(void) { }
void PROJ_SetRenderBoxes(int render) { lx_renderBoxes = render; }
void PROJ_SetRenderAxisCenter(int render) { lx_renderAxis = render; }
void PROJ_SetRenderCutPlanes(int render) { lx_renderCutPlanes = render; }
void PROJ_SetRenderMarkers(int render) { lx_renderMarkers = render; }
void PROJ_SetRenderFitSpheres(int render) { lx_renderSpheres = render; }
void PROJ_SetRenderTuningPoints(int render) { lx_renderTuning = render; }

/* a fixed palette, one colour a group in the order the groups were made */
void PROJ_GetGroupColour(const char *groupID, float *r, float *g, float *b)
{
  static const float palette[8][3] = { {0.9f,0.3f,0.3f}, {0.3f,0.8f,0.3f}, {0.3f,0.5f,0.9f}, {0.9f,0.8f,0.2f},
                                       {0.8f,0.4f,0.9f}, {0.2f,0.8f,0.8f}, {0.9f,0.6f,0.3f}, {0.6f,0.6f,0.6f} };
  LxGroup *grp = lx_find(groupID);
  int c = grp ? grp->colour % 8 : 7;
  *r = palette[c][0]; *g = palette[c][1]; *b = palette[c][2];
}

void PROJ_SetTuningPoints(const char *groupID, const float *tuningPoint1, const float *tuningPoint2)
{
  LxGroup *g = lx_get(groupID);
  if (!g) return;
  if (tuningPoint1) memcpy(g->tp1, tuningPoint1, sizeof g->tp1);
  if (tuningPoint2) memcpy(g->tp2, tuningPoint2, sizeof g->tp2);
}

void PROJ_ResetTuningSpheres(const char *groupID, int sphereID)
{
  LxGroup *g = lx_find(groupID);
  if (!g || sphereID < 0 || sphereID > 1) return;
  g->sphereRad[sphereID] = -1;
  memset(g->sphereCenter[sphereID], 0, sizeof g->sphereCenter[sphereID]);
}

/* clipping cuts the mesh: nothing is cut, the loaded group stays as it is */
int PROJ_ClipGroup(const char *groupID, double xMin, double xMax, double yMin, double yMax, double zMin, double zMax) { return PROJ_IsLoaded(groupID); }

/* ==================== PROJ: transforms ==================== */

int PROJ_LoadTransform(const char *groupID, const char *trName)
{
  LxGroup *g = lx_get(groupID);
  return g && lx_read_matrix(trName, g->tr);
}

int PROJ_SaveTransform(const char *groupID, const char *trName)
{
  LxGroup *g = lx_find(groupID);
  return lx_write_matrix(trName, g ? g->tr : lx_identity);
}

int PROJ_SaveMeshTransform(const char *groupID, const char *clientID, const char *trName)
{
  LxGroup *g = lx_find(groupID);
  int k = g ? lx_scan_index(g, clientID) : -1;
  return lx_write_matrix(trName, k >= 0 ? g->scanTr[k] : lx_identity);
}

int PROJ_SaveTransforms(const char *groupID, const char *trName, const char **clientIDs, const char **trNames, int n)
{
  int i, ok = PROJ_SaveTransform(groupID, trName);
  for (i = 0; i < n; i++) ok &= PROJ_SaveMeshTransform(groupID, clientIDs[i], trNames[i]);
  return ok;
}

/* the preset (master) transforms are copied to the scans' transform files */
int PROJ_SavePresetTransform(const char **trNamesIn, const char **trNamesOut, int n)
{
  int i;
  double m[16];
  for (i = 0; i < n; i++) {
    lx_read_matrix(trNamesIn[i], m);
    if (!lx_write_matrix(trNamesOut[i], m)) return 0;
  }
  return 1;
}

int PROJ_CopyGroupTransform(const char *sourceID, const char *targetID)
{
  LxGroup *s = lx_find(sourceID), *t = lx_get(targetID);
  if (!s || !t) return 0;
  memcpy(t->tr, s->tr, sizeof t->tr);
  t->edited = 1;
  return 1;
}

void PROJ_GetTransform(const char *groupID, double *m00, double *m01, double *m02, double *m03, double *m10, double *m11, double *m12,
                       double *m13, double *m20, double *m21, double *m22, double *m23, double *m30, double *m31, double *m32, double *m33)
{
  LxGroup *g = lx_find(groupID);
  const double *t = g ? g->tr : lx_identity;
  double *out[16] = { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
  int i;
  for (i = 0; i < 16; i++) *out[i] = t[i];
}

void PROJ_SetTransform(const char *groupID, double m00, double m01, double m02, double m03, double m10, double m11, double m12,
                       double m13, double m20, double m21, double m22, double m23, double m30, double m31, double m32, double m33)
{
  LxGroup *g = lx_get(groupID);
  double m[16] = { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
  if (!g) return;
  memcpy(g->tr, m, sizeof m);
  g->edited = 1;
}

/* ==================== PROJ: export and markers ==================== */

/* Several binary PLY meshes of one vertex layout (faces: list uchar int) are joined into one: the vertices one
 * after another, the faces with their indices moved past the vertices before them. */
typedef struct { long verts, faces; int vsize; char props[2048]; long data; } LxPly;

static int lx_ply_header(FILE *f, LxPly *h)
{
  char line[256], type[32];
  int inVertex = 0;
  memset(h, 0, sizeof *h);
  if (!fgets(line, sizeof line, f) || strncmp(line, "ply", 3) || !fgets(line, sizeof line, f) || !strstr(line, "binary_little_endian")) return 0;
  while (fgets(line, sizeof line, f) && strncmp(line, "end_header", 10)) {
    if (sscanf(line, "element vertex %ld", &h->verts) == 1) inVertex = 1;
    else if (sscanf(line, "element face %ld", &h->faces) == 1) inVertex = 0;
    else if (!strncmp(line, "element", 7)) return 0;
    else if (inVertex && sscanf(line, "property %31s", type) == 1) {
      h->vsize += !strcmp(type, "double") ? 8 : strstr(type, "char") ? 1 : strstr(type, "short") ? 2 : 4;
      if (strlen(h->props) + strlen(line) < sizeof h->props) strcat(h->props, line);
    } else if (!inVertex && strncmp(line, "property list uchar int", 23) && strncmp(line, "comment", 7)) return 0;
  }
  h->data = ftell(f);
  return 1;
}

static int lx_join_ply(const char **files, int n, const char *out)
{
  LxPly h[64], all = { 0 };
  FILE *in[64], *f;
  int i, k, ok = n > 1 && n <= 64, opened = 0;
  long j, base = 0;
  for (i = 0; i < n && ok; i++) {
    if (!(in[i] = viewer_fopen(files[i], "rb"))) { ok = 0; break; }
    opened++;
    ok = lx_ply_header(in[i], &h[i]) && (!i || (h[i].vsize == h[0].vsize && !strcmp(h[i].props, h[0].props)));
    all.verts += h[i].verts; all.faces += h[i].faces;
  }
  if (ok && (f = viewer_fopen(out, "wb"))) {
    fprintf(f, "ply\nformat binary_little_endian 1.0\nelement vertex %ld\n%selement face %ld\nproperty list uchar int vertex_indices\nend_header\n",
            all.verts, h[0].props, all.faces);
    for (i = 0; i < n; i++) {
      char *v = malloc(h[i].vsize * (h[i].verts ? h[i].verts : 1) + 1);
      if (!v) { ok = 0; break; }
      fseek(in[i], h[i].data, SEEK_SET);
      ok &= fread(v, h[i].vsize, h[i].verts, in[i]) == (size_t)h[i].verts;
      fwrite(v, h[i].vsize, h[i].verts, f);
      free(v);
    }
    for (i = 0; i < n; base += h[i].verts, i++)
      for (j = 0; j < h[i].faces && ok; j++) {
        unsigned char c;
        int idx;
        ok = fread(&c, 1, 1, in[i]) == 1;
        fwrite(&c, 1, 1, f);
        for (k = 0; k < c && ok; k++) { ok = fread(&idx, 4, 1, in[i]) == 1; idx += (int)base; fwrite(&idx, 4, 1, f); }
      }
    ok &= fclose(f) == 0;
  } else ok = 0;
  for (i = 0; i < opened; i++) fclose(in[i]);
  return ok;
}

/* Mesh files are written as they are: one mesh is copied; several are joined, as PLY meshes (above) or
 * raw points. A ".ply" output of raw points gets a PLY header. Transforms are not applied (nothing is computed). */
static int lx_write_meshes(const char **files, int n, const char *out)
{
  FILE *f, *in;
  char *p = lx_path(out), buf[65536], line[8];
  const char *ext = strrchr(p, '.');
  long points = 0;
  int i, raw = 1;
  size_t k;
  for (i = 0; i < n; i++) {
    if ((in = viewer_fopen(files[i], "rb"))) {
      if (fgets(line, sizeof line, in) && !strncmp(line, "ply", 3)) raw = 0;
      fclose(in);
    }
    points += CC_IFSNumPoints(files[i]);
  }
  if (!raw && n > 1) { free(p); return lx_join_ply(files, n, out); }
  if (n <= 0) { free(p); return 0; }
  if (!raw) { i = viewer_copy(files[0], p); free(p); return i; }
  f = fopen(p, "wb");
  i = ext && !strcmp(ext, ".ply");
  free(p);
  if (!f) return 0;
  if (i)
    viewer_ply_points(f, points);
  for (i = 0; i < n; i++)
    if ((in = viewer_fopen(files[i], "rb"))) {
      while ((k = fread(buf, 1, sizeof buf, in)) > 0) fwrite(buf, 1, k, f);
      fclose(in);
    }
  return fclose(f) == 0;
}

/* for the merge stand-in in scannerbase.c */
int lx_join_meshes(const char **files, int n, const char *out) { return lx_write_meshes(files, n, out); }

int PROJ_ExportGroup(const char *groupID, const char *outputFile, const char *textureFile, int embedTransform, int flipVertical,
                     int moveToOrigin, int worldSpace, double scaleFactor, const char *ext3d3)
{
  LxGroup *g = lx_find(groupID);
  if (!g || !g->loaded) return 0;
  return lx_write_meshes((const char **)g->meshes, g->n, outputFile);
}

int PROJ_ExportMarkers(const char *groupID, const char *outputFile, int embedTransform, int flipVertical, int moveToOrigin,
                       int worldSpace, double scaleFactor)
{
  LxGroup *g = lx_find(groupID);
  return g && g->markerName && viewer_copy(g->markerName, outputFile);
}

int PROJ_ExportMultiIFSToSinglePLY(const char **scanPaths, int scanCount, const char **transformPaths, int transformCount,
                                   const char **textureNames, int textureNamesCount, const char *fileName)
{
  return lx_write_meshes(scanPaths, scanCount, fileName);
}

/* the PLY result becomes the group's (first) mesh; a group with no mesh loaded keeps it, loaded, until it is saved */
int PROJ_SetGroupIFSFromPLYResult(const char *groupID, const char *plyPath)
{
  LxGroup *g = lx_find(groupID);
  FILE *f;
  if (g && g->n < 1 && (f = viewer_fopen(plyPath, "rb"))) {
    fseek(f, 0, SEEK_END);
    g->resultSize = ftell(f);
    rewind(f);
    free(g->result);
    g->result = malloc(g->resultSize + 1);
    g->resultSize = fread(g->result, 1, g->resultSize, f);
    fclose(f);
    g->verts = CC_IFSNumPoints(plyPath);
    g->faces = CC_IFSNumFaces(plyPath);
    g->loaded = g->edited = 1;
    return 1;
  }
  if (!g || g->n < 1 || !viewer_copy(plyPath, g->meshes[0])) return 0;
  g->verts = CC_IFSNumPoints(g->meshes[0]);
  g->faces = CC_IFSNumFaces(g->meshes[0]);
  g->edited = 1;
  return 1;
}

int PROJ_GetMarkers(const char *groupID, int numMarkers, double *markers)
{
  LxGroup *g = lx_find(groupID);
  return g && g->markerName && lx_read_markers(g->markerName, markers, numMarkers) >= numMarkers;
}

/* ==================== REG: registration ==================== */

/* deviation: nothing is measured; every point of the group deviates by zero. The export writes one line a
 * vertex ("id deviation" with ids, else the deviation) and returns 0 on success. */
int REG_SaveDeviation(const char *groupID, int ids, int targetPoints, const char *name)
{
  LxGroup *g = lx_find(groupID);
  FILE *f = g && g->loaded ? viewer_fopen(name, "w") : NULL;
  long i;
  if (!f) return 1;
  for (i = 0; i < g->verts; i++) { if (ids) fprintf(f, "%ld ", i); fprintf(f, targetPoints ? "0 0 0 0\n" : "0\n"); }
  return fclose(f) != 0;
}
void REG_Deviation(const char *refID, const char *tarID, int selDevAlg, int invSign) { }
void REG_DeviationClear(void) { }
void REG_DeviationMinMax(float *devMin, float *devMax, float clamp) { *devMin = *devMax = 0; }
void REG_DeviationAbsoluteAverage(float *avgAbs, float clamp) { *avgAbs = 0; }
void REG_DeviationMinMaxAverage(float *avgMin, float *avgMax, float clamp) { *avgMin = *avgMax = 0; }
void REG_DeviationStandard(float *devStd, float clamp) { *devStd = 0; }
void REG_DeviationColorsSet(float devMaxGreen, float devMinGreen, float clamp, float stepSize, int step) { }
void REG_DeviationColorMapShowIndividualText(int individual) { }
void REG_ShowDeviationColorMapBar(int show) { }
void REG_MakeCallOutFromPointSelect(int x, int y) { }
void REG_ClearCallOut(void) { }

/* alignment: nothing is computed; a loaded group is taken as aligned where it stands (its transform is kept) */
int REG_AlignHandheld(const char *groupID, int numIterations, int samples, int numEval, double tolerance) { return PROJ_IsLoaded(groupID); }
int REG_Snap(const char *groupID, void *calib, int numIterations, int sampleSize, double tolerance, int selected, int useCache) { return PROJ_IsLoaded(groupID); }
int REG_AlignGlobal(const char *groupID, void *calib, int numICPIter, int numEvals, int sampleSize, double tolerance) { return PROJ_IsLoaded(groupID); }
int REG_AlignOpen3DGlobal(const char *groupID, double *rmse, double *fitness, int numICPIter, int sampleSize, double voxelSize,
                          double icpTolerance, int fastMode, int livePreview, int firstRun, int lastRun, long long globalTimeout)
{
  *rmse = 0; *fitness = 1;
  return PROJ_IsLoaded(groupID);
}
/* the fine alignment's error: zero, or -1 when a group is not loaded */
double REG_AlignFine(const char **groupIDs, int nClients, int numIterations, int sampleSize, double tolerance, int eval)
{
  int i;
  for (i = 0; i < nClients; i++) if (!PROJ_IsLoaded(groupIDs[i])) return -1;
  return 0;
}
void REG_UndoAlign(const char *groupID) { }
int REG_SnapMarkersGlobal(const char *groupID, int rescale, double termTol) { return PROJ_IsLoaded(groupID); }
int REG_SnapMarkersPLG(const char *groupID, int *validCount, float *averageDistance, int minPoints, int matchPoint,
                       float distTolMin, float distTolMax, float distTolStep, int onlyTarget)
{
  *validCount = PROJ_NumMarkersGroup(groupID); *averageDistance = 0;
  return PROJ_IsLoaded(groupID);
}

/* mesh and texture filters: nothing is computed; a filtered group counts as edited */
static int lx_touch(const char *groupID) { LxGroup *g = lx_find(groupID); if (g && g->loaded) g->edited = 1; return g && g->loaded; }
void REG_Smooth(const char *groupID, int smoothPasses) { lx_touch(groupID); }
void REG_Erode(const char *groupID, int erodePasses) { lx_touch(groupID); }
int REG_ApplyTextureToVertexColours(const char **srcGroupIDs, int nClients, const char *destGroupID, int useConfidence, int prioritizeTextures) { return lx_touch(destGroupID); }
int REG_ApplyTextureToHoles(const char *srcGroupID) { return lx_touch(srcGroupID); }
int REG_RemoveTextureNoise(const char *groupID, int filterSize, int smoothPasses) { return lx_touch(groupID); }
int REG_SharpenTexture(const char *groupID, int filterSize, int passes) { return lx_touch(groupID); }
void REG_DebTest(const char *groupID) { }
void REG_TranslucencyCompensation(const char *groupID, float k) { }

/* cut planes: the planes the callers set are kept; cutting itself is not done */
int REG_CutPlane(float offset, int presetAlignment) { return 1; }
void REG_CutPlaneReset(void) { }
void REG_CutPlaneSetDistance(const char *groupID, float D) { LxGroup *g = lx_get(groupID); if (g) g->cutD = D; }

int REG_CutPlaneGet(const char *groupID, float *N, float *D)
{
  LxGroup *g = lx_find(groupID);
  if (!g || (g->cutN[0] == 0 && g->cutN[1] == 0 && g->cutN[2] == 0)) return 0;
  memcpy(N, g->cutN, sizeof g->cutN);
  *D = g->cutD;
  return 1;
}

int REG_PresetCutPlaneHH(float offset) { lx_hhCutOffset = offset; return 1; }
int REG_ResetCutPlaneHH(void) { lx_hhCutOffset = 0; return 1; }
int REG_ApplyCutPlaneHH(void) { return 1; }

/* spheres: the radius and centre given at load are read back; fitting is not done */
void REG_FitSphere(const char *clientID, int id) { }

double REG_SphereRadius(const char *clientID, int id)
{
  LxGroup *g = lx_find(clientID);
  return g && id >= 0 && id < 2 ? g->sphereRad[id] : -1;
}

void REG_SphereCenter(const char *clientID, int id, double *xyz)
{
  LxGroup *g = lx_find(clientID);
  int i;
  for (i = 0; i < 3; i++) xyz[i] = g && id >= 0 && id < 2 ? g->sphereCenter[id][i] : 0;
}

/* the factor that scales the mean measured distance between the sphere pairs to the given distance */
void REG_SphereFactor(const double *centers0, const double *centers1, int numCenters, double givenDist, double *factor)
{
  double sum = 0;
  int i;
  for (i = 0; i < numCenters; i++) {
    double dx = centers1[3 * i] - centers0[3 * i], dy = centers1[3 * i + 1] - centers0[3 * i + 1], dz = centers1[3 * i + 2] - centers0[3 * i + 2];
    sum += sqrt(dx * dx + dy * dy + dz * dz);
  }
  for (i = 0; i < 3; i++) factor[i] = numCenters > 0 && sum > 0 ? givenDist / (sum / numCenters) : 1;
}

/* the rotary transform comes from the rotary calibration, which is not computed here: the scan keeps identity */
int REG_RotarySetTransform(const char *scanDir, const double *angles, const char *trFile) { return lx_write_matrix(trFile, lx_identity); }

/* ==================== COMB: combining ==================== */

/* The group transform is multiplied into each scan's transform file (scan = group x scan) and the group
 * transform file is reset to identity. */
int COMB_BakeGroupTransformIn(const char *trName, const char **trNames, int trNum)
{
  double g[16], s[16], r[16];
  int i, j, k, n;
  lx_read_matrix(trName, g);
  for (n = 0; n < trNum; n++) {
    lx_read_matrix(trNames[n], s);
    for (i = 0; i < 4; i++)
      for (j = 0; j < 4; j++)
        for (r[i * 4 + j] = 0, k = 0; k < 4; k++) r[i * 4 + j] += g[i * 4 + k] * s[k * 4 + j];
    if (!lx_write_matrix(trNames[n], r)) return 0;
  }
  return lx_write_matrix(trName, lx_identity);
}

/* Removing overlap, decimating and voxel-grid merging change the meshes in place: they are left as they are.
 * Combining markers joins the scans' marker files; finalizing writes the scans' meshes to one file as the
 * export does (one mesh is copied, several are joined). Transforms are not applied. */
static int lx_all_exist(const char **files, int n)
{
  int i;
  for (i = 0; i < n; i++) if (!viewer_exists(files[i])) return 0;
  return n > 0;
}
int COMB_Combine(const char **ifsNames, const char **trNames, const char **txtNames, int blendColors, int N) { return lx_all_exist(ifsNames, N); }
int COMB_CombineMarkers(const char **ifsNames, const char **trNames, int N, const char *combName)
{
  FILE *out = viewer_fopen(combName, "w"), *in;
  char line[512];
  int i;
  if (!out) return 0;
  for (i = 0; i < N; i++)
    if ((in = viewer_fopen(ifsNames[i], "r"))) { while (fgets(line, sizeof line, in)) fputs(line, out); fclose(in); }
  return fclose(out) == 0;
}
int COMB_Finalize(const char **ifsNames, const char **trNames, int N, int smooth, float avEdgeMult, float smallCompTol,
                  float autoHoleFilling, const char *ifsName, int vertexColor) { return lx_write_meshes(ifsNames, N, ifsName); }
int COMB_Decimate(const char *ifsName, int percentage) { return lx_all_exist(&ifsName, 1); }
int COMB_VoxelGridCombine(const char **ifsNames, const char **trNames, int N, double voxelGridSize) { return lx_all_exist(ifsNames, N); }

/* ==================== markers, parametrization ==================== */

/* No marker is found: the marker file is written empty, the image is left as it is. */
int CC_DetectMarkers(const char *inImage, const char *outImage, const char *outCal, double t1, double t2, int aSize,
                     int applyToneMapping, double maxDiamTol)
{
  FILE *f = viewer_fopen(outCal, "w");
  if (!f) return 0;
  fclose(f);
  return strcmp(inImage, outImage) ? viewer_copy(inImage, outImage) : 1;
}
int CC_DetectMarkers2(const char *inImage, const char *outImage, const char *outCal, int detectCodedMarkers)
{
  return CC_DetectMarkers(inImage, outImage, outCal, 0, 0, 0, 0, 0);
}
/* the mesh is not parametrized: it is written unchanged */
int PAR_Parametrize(const char *inName, const char *outName) { return strcmp(inName, outName) ? viewer_copy(inName, outName) : lx_all_exist(&inName, 1); }

/* ==================== IPC: the server for other programs ==================== */
/* No server is hosted: the handler is kept, and a notification reaches no client. */

int IPC_Start(void) { lx_ipcRunning = 1; return 1; }
int IPC_Stop(void) { lx_ipcRunning = 0; return 1; }
void IPC_SetAppHandler(IPC_AppHandler appHandler) { lx_ipcHandler = appHandler; }
int IPC_CaptureCompletedCallback(const char *scannerName) { return lx_ipcRunning; }
int IPC_DimTriggeredCallback(void) { return lx_ipcRunning; }
int IPC_MotionDetectedCallback(const char *scannerName) { return lx_ipcRunning; }
int IPC_MotionStoppedCallback(const char *scannerName, int motionDetected) { return lx_ipcRunning; }

/* ==================== CO: coordinate tool (TransformCtrl) ====================
 * Each call changes the transforms of the selected groups: translation is the matrix's last column, rotation
 * its upper 3x3 block. Calls that need the mesh itself (centres, picked points, regions) change nothing. */
static void lx_co_apply(void (*fn)(double *tr, const double *arg), const double *arg)
{
  LxGroup *g;
  for (g = lx_groups; g; g = g->next) if (g->selected && !g->locked) { fn(g->tr, arg); g->edited = 1; }
}
static void lx_co_translate(double *m, const double *a) { m[3] += a[0]; m[7] += a[1]; m[11] += a[2]; }
static void lx_co_move_to(double *m, const double *a) { m[3] = a[0]; m[7] = a[1]; m[11] = a[2]; }
static void lx_co_rotate(double *m, const double *a)
{
  double r[9] = { 1,0,0, 0,1,0, 0,0,1 }, c = cos(a[1]), s = sin(a[1]), t[12];
  int i = ((int)a[0] + 1) % 3, j = ((int)a[0] + 2) % 3, row, col;
  r[4 * i] = c; r[3 * i + j] = -s; r[3 * j + i] = s; r[4 * j] = c;
  for (row = 0; row < 3; row++)
    for (col = 0; col < 4; col++)
      t[4 * row + col] = r[3 * row] * m[col] + r[3 * row + 1] * m[4 + col] + r[3 * row + 2] * m[8 + col];
  memcpy(m, t, sizeof t);
}
static void lx_co_reset_rotation(double *m, const double *a) { int i; for (i = 0; i < 11; i++) if (i % 4 != 3) m[i] = (i % 5 == 0); }

void CO_TranslateGroupMatrix(float x, float y, float z) { double a[3] = { x, y, z }; lx_co_apply(lx_co_translate, a); }
void CO_RotateGroupMatrix(int axis, float radian) { double a[2] = { axis, radian }; lx_co_apply(lx_co_rotate, a); }
void CO_TranslateMesh(float x, float y, float z, int moveCenter) { double a[3] = { x, y, z }; lx_co_apply(lx_co_move_to, a); }
void CO_ResetTranslation(void) { double a[3] = { 0, 0, 0 }; lx_co_apply(lx_co_move_to, a); }
void CO_ResetRotation(void) { lx_co_apply(lx_co_reset_rotation, NULL); }
void CO_GetCurrentMeshCenterPoint(float *point)
{
  LxGroup *g;
  point[0] = point[1] = point[2] = 0;
  for (g = lx_groups; g; g = g->next)
    if (g->selected) { point[0] = (float)g->tr[3]; point[1] = (float)g->tr[7]; point[2] = (float)g->tr[11]; return; }
}
void CO_LocalSpacCenterMatcheMeshCenter(void) { }
void CO_LocalSpaceCenterMatchBoundingBoxCenter(void) { }
void CO_LocalSpaceCenterMatchWorldCenter(void) { }
void CO_SelectedPointToMeshCenter(int x, int y) { }
void CO_SelectedPointToMakeAxis(int axis, int x, int y) { }
int D3D_isSelectionRegionPerformed(void *win);
int CO_SelectedRegionToMakeAxis(int axis, const char *groupID) { return lx_find(groupID) && D3D_isSelectionRegionPerformed(NULL); }
