/* Stand-in for the entry points of the program's native viewer library (LORBELIX3DViewer.dll) that
 * Common calls: UIHook's progress, abort flag and message handler (HOOK_*), the mesh file queries
 * (CC_IFS*), the thumbnail (CC_GenerateThumbnail) and the erode filter (CC_ErodeImage); it also holds helpers
 * that the other files here share (file opening, checking and copying, PLY headers, the plain rotary calibration file).
 * Plain: it keeps the progress and abort state that its callers set and read back; it renders nothing.
 * The shared state lives here; other files of this folder use it through
 *   void hook_progress(int current, int max, const char *message);  (message may be NULL)
 *   void hook_message(int type, const char *message);               (type: HOOK_MESSAGE_* of UIHook)
 *   int  hook_aborted(void);
 * Mesh files are read as the other files here write them: a PLY file (its header gives the vertex and
 * face counts, and normals when the vertices have nx) or else raw float x,y,z triples (12 bytes a
 * point). Paths may use '\\' (Windows style); they are read with '/'. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

/* ---- progress, abort flag, message handler ---- */
typedef void (*HOOK_MessageHandler)(int type, const char *message);

static unsigned char hook_abort_flag;
static int hook_current, hook_max;
static char *hook_text;
static HOOK_MessageHandler hook_handler;
static pthread_mutex_t hook_lock = PTHREAD_MUTEX_INITIALIZER;

unsigned char *HOOK_Abort(void) { return &hook_abort_flag; }
int HOOK_GetProgressCurrent(void) { return hook_current; }
void HOOK_SetProgressCurrent(int i) { hook_current = i; }
int HOOK_GetProgressMax(void) { return hook_max; }
void HOOK_SetProgressMax(int i) { hook_max = i; }

/* The caller's marshaller frees the returned string, so each call hands out its own copy. */
char *HOOK_GetProgressMessage(void)
{
  pthread_mutex_lock(&hook_lock);
  char *s = strdup(hook_text ? hook_text : "");
  pthread_mutex_unlock(&hook_lock);
  return s;
}

static void hook_set_text(const char *message)
{
  pthread_mutex_lock(&hook_lock);
  free(hook_text);
  hook_text = message ? strdup(message) : NULL;
  pthread_mutex_unlock(&hook_lock);
}

void HOOK_ResetProgress(void) { hook_current = 0; hook_max = 0; hook_set_text(NULL); }
void HOOK_SetMessageHandler(HOOK_MessageHandler handler) { hook_handler = handler; }

void hook_progress(int current, int max, const char *message)
{
  hook_current = current;
  hook_max = max;
  if (message) hook_set_text(message);
}

void hook_message(int type, const char *message) { if (hook_handler) hook_handler(type, message); }
int hook_aborted(void) { return hook_abort_flag != 0; }

/* ---- files: the callers name them with Windows-style '\\' separators; the other files of this stand-in open them here too ---- */
FILE *viewer_fopen(const char *name, const char *mode)
{
  if (!name || !*name) return NULL;
  char *p = strdup(name), *s;
  for (s = p; *s; s++) if (*s == '\\') *s = '/';
  FILE *f = fopen(p, mode);
  free(p);
  return f;
}

/* 1 if the file can be opened for reading. */
int viewer_exists(const char *name)
{
  FILE *f = viewer_fopen(name, "rb");
  if (f) fclose(f);
  return f != NULL;
}

/* Copies a file as it is (1 = copied). */
int viewer_copy(const char *from, const char *to)
{
  FILE *a = viewer_fopen(from, "rb"), *b;
  char buf[65536];
  size_t n;
  if (!a) return 0;
  if (!(b = viewer_fopen(to, "wb"))) { fclose(a); return 0; }
  while ((n = fread(buf, 1, sizeof buf, a)) > 0) fwrite(buf, 1, n, b);
  fclose(a);
  return fclose(b) == 0;
}

/* A plain rotary calibration file (1 = written): nothing is computed; it holds the axis and the number of inputs,
 * given at least minFiles inputs that all exist (files2, when given, pairs each of files1: a second camera's points). */
int viewer_rotary_file(const char *calibRotaryFile, int axis, const char **files1, const char **files2, int nFiles,
                       int minFiles)
{
  FILE *f;
  for (int i = 0; i < nFiles; i++)
    if (!viewer_exists(files1[i]) || (files2 && !viewer_exists(files2[i]))) return 0;
  if (nFiles < minFiles || !(f = viewer_fopen(calibRotaryFile, "w"))) return 0;
  fprintf(f, "<?xml version=\"1.0\"?>\n<rotaryCalibration axis=\"%d\" inputs=\"%d\"/>\n", axis, nFiles);
  return fclose(f) == 0;
}

/* The header of a binary PLY of n points (x, y, z floats) and, when faces > 0, that many faces (list uchar int), as
 * the meshes of this stand-in are written; viewer_ply_points is that of a point cloud. */
void viewer_ply_mesh(FILE *f, long n, long faces)
{
  fprintf(f, "ply\nformat binary_little_endian 1.0\nelement vertex %ld\nproperty float x\nproperty float y\nproperty float z\n", n);
  if (faces > 0) fprintf(f, "element face %ld\nproperty list uchar int vertex_indices\n", faces);
  fprintf(f, "end_header\n");
}
void viewer_ply_points(FILE *f, long n) { viewer_ply_mesh(f, n, 0); }

/* ---- mesh file queries ---- */
typedef struct { long points, faces, normals; int ok; } CC_Counts;

static CC_Counts cc_count(const char *name)
{
  CC_Counts c = { 0, 0, 0, 0 };
  char line[256];
  FILE *f = viewer_fopen(name, "rb");
  if (!f) return c;
  c.ok = 1;
  if (fgets(line, sizeof line, f) && strncmp(line, "ply", 3) == 0) {
    int inVertex = 0;
    while (fgets(line, sizeof line, f) && strncmp(line, "end_header", 10) != 0) {
      if (sscanf(line, "element vertex %ld", &c.points) == 1) inVertex = 1;
      else if (sscanf(line, "element face %ld", &c.faces) == 1) inVertex = 0;
      else if (strncmp(line, "element", 7) == 0) inVertex = 0;
      else if (inVertex && strstr(line, "property") && strstr(line, " nx")) c.normals = c.points;
    }
  } else {
    fseek(f, 0, SEEK_END);
    c.points = ftell(f) / 12;
  }
  fclose(f);
  return c;
}

/* Utility.Type3D3Files: 0 invalid, 1 points, 2 mesh (faces) */
int CC_IFSType(const char *fileName)
{
  CC_Counts c = cc_count(fileName);
  return (c.points > 0 ? 1 : 0) | (c.faces > 0 ? 2 : 0);
}
int CC_IFSNumPoints(const char *fileName) { return (int)cc_count(fileName).points; }
int CC_IFSNumFaces(const char *fileName) { return (int)cc_count(fileName).faces; }
int CC_IFSNumNormals(const char *fileName) { return (int)cc_count(fileName).normals; }

/* ---- thumbnail: nothing is rendered; the image file is written blank (black), as a 24-bit BMP ---- */
static void put32(unsigned char *b, unsigned v) { b[0] = v; b[1] = v >> 8; b[2] = v >> 16; b[3] = v >> 24; }

int CC_GenerateThumbnail(const char **ifsNames, const char **trNames, int numMeshes, const char *outputImage, int width, int height)
{
  if (numMeshes <= 0 || width <= 0 || height <= 0 || !outputImage) return 0;
  FILE *f = viewer_fopen(outputImage, "wb");
  if (!f) return 0;
  unsigned stride = (width * 3 + 3) & ~3u, size = stride * height;
  unsigned char h[54] = { 'B', 'M' };
  put32(h + 2, 54 + size); put32(h + 10, 54); put32(h + 14, 40);
  put32(h + 18, width); put32(h + 22, height);
  h[26] = 1; h[28] = 24; put32(h + 34, size);
  fwrite(h, 1, sizeof h, f);
  unsigned char *row = calloc(1, stride);
  for (int y = 0; y < height; y++) fwrite(row, 1, stride, f);
  free(row);
  fclose(f);
  return 1;
}

/* ---- erode: each byte becomes the minimum of its (2*filterSize+1)^2 neighbourhood, per channel ---- */
typedef struct { int Width, Height, Bpp, Stride; unsigned char *Data; } LORBELIXImage;

int CC_ErodeImage(LORBELIXImage *in, LORBELIXImage *out, int filterSize)
{
  if (!in || !out || !in->Data || !out->Data || in->Bpp < 8 || out->Width != in->Width || out->Height != in->Height) return 0;
  int bpp = in->Bpp / 8, w = in->Width, h = in->Height;
  unsigned char *res = malloc((size_t)in->Stride * h);
  if (!res) return 0;
  memcpy(res, in->Data, (size_t)in->Stride * h);
  for (int y = 0; y < h; y++)
    for (int x = 0; x < w; x++)
      for (int ch = 0; ch < bpp; ch++) {
        unsigned char m = 255;
        for (int dy = -filterSize; dy <= filterSize; dy++)
          for (int dx = -filterSize; dx <= filterSize; dx++) {
            int yy = y + dy, xx = x + dx;
            if (yy < 0 || yy >= h || xx < 0 || xx >= w) continue;
            unsigned char v = in->Data[yy * in->Stride + xx * bpp + ch];
            if (v < m) m = v;
          }
        res[y * in->Stride + x * bpp + ch] = m;
      }
  for (int y = 0; y < h; y++) memcpy(out->Data + y * out->Stride, res + y * in->Stride, (size_t)w * bpp);
  free(res);
  return 1;
}
