/* Stand-in for GocatorCore.dll, the glue between GocatorEngine and the sensor library, with only the functions that
 * GocatorEngine calls. Plain device stand-in: it reaches the sensor through the HdiApi stand-in beside it
 * (libHdiApi.so, whose handles it shares through ../HdiApi/hdi.h) and does the file work of its calls:
 *  - GC_Backup writes the sensor's calibration record (sensor.cal: serial and image size) into the scanner folder,
 *    GC_CopyCalibration copies it into a scan folder, GC_IsCalibrated looks for it, GC_GetProcessor and
 *    GC_GetCalibration build a processor from it (kept per folder);
 *  - GC_LensCapture, GC_ScanInline write the sensor's blank images;
 *  - GC_ScanInline and GC_Process turn blank images into what blank images give: a flat range image, one point
 *    (x = column, y = row, times the scale factors; z = 0) per sampled pixel (every decimationX-th column and
 *    decimationY-th row), written as a binary PLY point cloud, with two triangles per grid cell unless pointsOnly.
 *  - GC_RotaryAxis and GC_UVTrace succeed without computing: given the board's point files of two cameras, the
 *    first writes a plain rotary calibration file (the axis and the number of inputs); the second writes the texture
 *    blank at the size asked.
 * It detects no markers (that call reports failure). */
#define _GNU_SOURCE
#include "../HdiApi/hdi.h"
#include <dlfcn.h>
#include <libgen.h>

typedef void (*HOOK_MessageHandler)(int type, const char *message);
static HOOK_MessageHandler messageHandler;
void GC_SetMessageHandler(HOOK_MessageHandler handler) { messageHandler = handler; }

/* A function of the sensor library beside this one. */
static void *hdi(const char *name)
{
  static void *lib;
  if (!lib) {
    Dl_info info;
    if (!dladdr((void *)hdi, &info)) return NULL;
    char *self = strdup(info.dli_fname), path[4096];
    snprintf(path, sizeof path, "%s/libHdiApi.so", dirname(self));
    free(self);
    lib = dlopen(path, RTLD_NOW);
    if (!lib) return NULL;
  }
  return dlsym(lib, name);
}

#define CALL(type, name, ...) ((type (*)())hdi(#name))(__VA_ARGS__)

uint32_t GC_MinimumFirmwareVersion(HdiVersion *version)
{
  HdiVersion v = { 1, 0, 0, 0 };
  *version = v;
  return HDI_OK;
}

/* ---- discovery ---- */
static uint32_t listCount, listIds[16], listAddresses[16];

uint32_t GC_BuildScannerList(void)
{
  uint32_t *ids = NULL, count = 0;
  HdiAddressInfo *addresses = NULL;
  listCount = 0;
  if (CALL(int32_t, HdiSensor_Discover, &ids, &addresses, &count) != HDI_OK) return 0;
  for (uint32_t i = 0; i < count && i < 16; i++) { listIds[i] = ids[i]; listAddresses[i] = addresses[i].address; listCount++; }
  CALL(int32_t, HdiFree, ids);
  CALL(int32_t, HdiFree, addresses);
  return listCount;
}
uint32_t GC_GetScannerID(uint32_t index) { return index < listCount ? listIds[index] : 0; }
uint32_t GC_GetScannerAddress(uint32_t index) { return index < listCount ? listAddresses[index] : 0; }

int GC_ShutDown(HdiSensor *sensor)
{
  if (!sensor) return 0;
  CALL(int32_t, HdiSensor_Stop, sensor);
  sensor->connected = 0;
  sensor->callback = NULL;
  return 1;
}

/* ---- calibration record ---- */
static void folder_file(char *out, size_t n, const char *dir, const char *name) { snprintf(out, n, "%s/%s", dir, name); }

int GC_Backup(HdiSensor *sensor, const char *scannerDir)
{
  char path[4096];
  if (!sensor || !sensor->connected || !scannerDir) return 0;
  folder_file(path, sizeof path, scannerDir, "sensor.cal");
  FILE *f = hdi_open(path, "w");
  if (!f) return 0;
  fprintf(f, "serial %u\nwidth %u\nheight %u\n", sensor->id, sensor->width, sensor->height);
  fclose(f);
  return 1;
}

int GC_IsCalibrated(const char *dir)
{
  char path[4096];
  if (!dir) return 0;
  folder_file(path, sizeof path, dir, "sensor.cal");
  FILE *f = hdi_open(path, "r");
  if (f) fclose(f);
  return f != NULL;
}

int GC_CopyCalibration(const char *scannerDir, const char *scanDir)
{
  char in[4096], out[4096], buf[4096];
  if (!scannerDir || !scanDir) return 0;
  folder_file(in, sizeof in, scannerDir, "sensor.cal");
  folder_file(out, sizeof out, scanDir, "sensor.cal");
  FILE *a = hdi_open(in, "rb"), *b = a ? hdi_open(out, "wb") : NULL;
  size_t n;
  if (!b) { if (a) fclose(a); return 0; }
  while ((n = fread(buf, 1, sizeof buf, a)) > 0) fwrite(buf, 1, n, b);
  fclose(a);
  fclose(b);
  return 1;
}

/* One processor per calibration folder, made once and kept. */
static struct { char dir[4096]; HdiProcessor processor; } processors[32];
static int processorCount;

HdiProcessor *GC_GetProcessor(const char *dir)
{
  char path[4096];
  unsigned serial = 0;
  if (!dir) return NULL;
  for (int i = 0; i < processorCount; i++) if (!strcmp(processors[i].dir, dir)) return &processors[i].processor;
  folder_file(path, sizeof path, dir, "sensor.cal");
  FILE *f = hdi_open(path, "r");
  if (!f) return NULL;
  int ok = fscanf(f, "serial %u", &serial) == 1;
  fclose(f);
  if (!ok || processorCount == 32) return NULL;
  snprintf(processors[processorCount].dir, sizeof processors[0].dir, "%s", dir);
  HdiProcessor p = { serial, 0.0, 1.0, 1.0, -273.15, 0 };
  processors[processorCount].processor = p;
  return &processors[processorCount++].processor;
}

void *GC_GetCalibration(const char *dir) { return GC_GetProcessor(dir); }

/* ---- capture ---- */
int GC_LensCapture(HdiSensor *sensor, const char **imgNames, int nImgs)
{
  if (!sensor || !sensor->connected || !imgNames) return 0;
  for (int i = 0; i < nImgs; i++)
    if (!hdi_write_blank_bmp(imgNames[i], sensor->width / sensor->xSub, sensor->height / sensor->ySub)) return 0;
  return 1;
}

static int write_range_image(HdiProcessor *p, uint32_t width, uint32_t height, const char *meshFileName,
                             float sx, float sy, float sz, int pointsOnly)
{
  uint32_t dx = p->decimationX >= 1 ? (uint32_t)p->decimationX : 1, dy = p->decimationY >= 1 ? (uint32_t)p->decimationY : 1;
  uint32_t cols = (width + dx - 1) / dx, rows = (height + dy - 1) / dy;
  long faces = pointsOnly || cols < 2 || rows < 2 ? 0 : 2L * (cols - 1) * (rows - 1);
  FILE *f = hdi_open(meshFileName, "wb");
  if (!f) return 0;
  fprintf(f, "ply\nformat binary_little_endian 1.0\nelement vertex %ld\nproperty float x\nproperty float y\n"
             "property float z\n", (long)cols * rows);
  if (faces) fprintf(f, "element face %ld\nproperty list uchar int vertex_indices\n", faces);
  fprintf(f, "end_header\n");
  for (uint32_t r = 0; r < rows; r++)
    for (uint32_t c = 0; c < cols; c++) {
      float v[3] = { (float)(c * dx) * sx, (float)(r * dy) * sy, 0.0f * sz };
      fwrite(v, sizeof v, 1, f);
    }
  for (uint32_t r = 0; faces && r + 1 < rows; r++)
    for (uint32_t c = 0; c + 1 < cols; c++) {
      int32_t a = r * cols + c, t[2][3] = { { a, a + cols, a + 1 }, { a + 1, a + cols, a + cols + 1 } };
      for (int k = 0; k < 2; k++) { unsigned char three = 3; fwrite(&three, 1, 1, f); fwrite(t[k], sizeof t[k], 1, f); }
    }
  fclose(f);
  return 1;
}

/* Scans with the sensor (images kept where lists are given) and writes the range image when a mesh file is named. */
int GC_ScanInline(HdiSensor *sensor, HdiProcessor *processor, const char **images0, const char **images1, uint32_t frameCount,
                  const char *meshFileName, int nSmooth, int nErode, float smallCompTol, float degTriTol, float sx, float sy,
                  float sz, float decimation, int pointsOnly, int pointsFiltered)
{
  if (!sensor || !processor || CALL(int32_t, HdiSensor_CaptureScan, sensor, images0, images1, frameCount) != HDI_OK) return 0;
  return !meshFileName || write_range_image(processor, sensor->width, sensor->height, meshFileName, sx, sy, sz, pointsOnly);
}

/* Reads the scan's images (every one must be a BMP of one size) and writes their range image. */
int GC_Process(HdiProcessor *processor, const char **images0, const char **images1, uint32_t frameCount,
               const char *meshFileName, int nSmooth, int nErode, float smallCompTol, float degTriTol, float sx, float sy,
               float sz, float decimation, int pointsOnly, int pointsFiltered)
{
  uint32_t w = 0, h = 0, w2, h2;
  if (!processor || !images0 || !images1 || frameCount == 0 || !meshFileName) return 0;
  for (uint32_t i = 0; i < frameCount; i++) {
    if (!hdi_read_bmp_size(images0[i], &w2, &h2) || (i && (w2 != w || h2 != h))) return 0;
    w = w2; h = h2;
    if (!hdi_read_bmp_size(images1[i], &w2, &h2) || w2 != w || h2 != h) return 0;
  }
  return write_range_image(processor, w, h, meshFileName, sx, sy, sz, pointsOnly);
}

/* ---- projector patterns (the sensor library's video pattern types) ---- */
int GC_ShowFocusPattern(HdiSensor *s) { return CALL(int32_t, HdiSensor_SetVideoPatternType, s, 5) == HDI_OK; }
int GC_ShowSolidPattern(HdiSensor *s) { return CALL(int32_t, HdiSensor_SetVideoPatternType, s, 1) == HDI_OK; }
int GC_ShowBlackPattern(HdiSensor *s) { return CALL(int32_t, HdiSensor_SetVideoPatternType, s, 2) == HDI_OK; }
int GC_ShowPhasePattern(HdiSensor *s) { return CALL(int32_t, HdiSensor_SetVideoPatternType, s, 4) == HDI_OK; }

int GC_ImageSize(HdiSensor *s, int *width, int *height)
{
  if (!s || !s->connected) return 0;
  *width = (int)CALL(uint32_t, HdiSensor_ImageWidth, s);
  *height = (int)CALL(uint32_t, HdiSensor_ImageHeight, s);
  return 1;
}

/* ---- computations the stand-in does not make ---- */
int GC_RotaryAxis(const char *scannerDir, const char *calibRotaryFile, int axis, int boardWidth, int boardHeight, float sx,
                  float sy, float sz, const char **calFiles1, const char **calFiles2, int nFiles)
{
  FILE *f;
  for (int i = 0; i < nFiles; i++)
    for (int k = 0; k < 2; k++) {
      if (!(f = hdi_open((k ? calFiles2 : calFiles1)[i], "rb"))) return 0;
      fclose(f);
    }
  if (nFiles < 1 || !(f = hdi_open(calibRotaryFile, "w"))) return 0;
  fprintf(f, "<?xml version=\"1.0\"?>\n<rotaryCalibration axis=\"%d\" inputs=\"%d\"/>\n", axis, nFiles);
  return fclose(f) == 0;
}
int GC_CalcMarkerCoords(const char *scanDir, const char *markersIn1, const char *markersIn2, const char *meshFileName,
                        float minScanDepth, float maxScanDepth, float sx, float sy, float sz, const char *outMarkerFile,
                        double lineThreshold) { return 0; }
int GC_UVTrace(const char **refIFSNames, int nRef, const char **refTransGroups, const char **refTransClients,
               const char *tarIFSName, const char *tarTransGroup, const char *tarTransClient, const char **textures,
               const char **scanDir, float sx, float sy, float sz, int txtHeight, int txtWidth, const char *txtName)
{ return nRef > 0 && txtWidth > 0 && txtHeight > 0 && hdi_write_blank_bmp(txtName, txtWidth, txtHeight); }
