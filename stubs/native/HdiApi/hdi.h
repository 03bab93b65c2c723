/* Stand-in for the sensor library HdiApi.dll (the structured-light sensor's API): the state of its one sensor and
 * processor, shared with the GocatorCore stand-in (stubs/native/GocatorCore), which reaches a sensor or processor
 * through the handles this library hands out. Plain: see hdiapi.c. */
#ifndef HDI_STANDIN_H
#define HDI_STANDIN_H
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

#define HDI_OK 1
#define HDI_ERROR 0
#define HDI_MODE_NONE ((uint32_t)0x80000000u)
#define HDI_MODE_VIDEO 0u
#define HDI_MODE_SCAN 1u
#define HDI_MODE_TRIGGER 2u
#define HDI_MAX_HDR 64

typedef struct { int32_t useDhcp; uint32_t address, mask, gateway; } HdiAddressInfo;
typedef struct { uint32_t major, minor, release, build; } HdiVersion;
typedef int32_t (*HdiEventCallback)(void *context, void *sensor, int32_t eventID, void *eventInfo, uint32_t eventInfoSize);
typedef int32_t (*HdiUpgradeCallback)(void *context, void *sensor, double progress);

/* The one sensor: what it keeps between connections, and the connection's callback. */
typedef struct {
  uint32_t id;
  HdiAddressInfo address;
  HdiVersion firmware;
  int connected;
  uint32_t width, height;               /* full-resolution camera image size */
  double exposure;                      /* microseconds */
  double hdr[HDI_MAX_HDR];
  uint32_t hdrCount;
  int hdrEnabled, widePhase, advancePattern;
  uint32_t xSub, ySub, patternPeriod, patternOffset;
  int32_t pattern;
  uint32_t mode, sequence;              /* sequence: next image of a sequenced capture */
  HdiEventCallback callback;
  void *context;
} HdiSensor;

/* A processor, as GocatorCore builds one from a calibration folder; the sensor library keeps its settings. */
typedef struct {
  uint32_t sensorId;
  double erosion, decimationX, decimationY, temperature;
  int clipping;
} HdiProcessor;

#define HDI_EVENT_CAPTURE_COMPLETED 2

/* Frames of a scan: reference + stripe + phase, and the wide-phase frames when wide phase is on. */
#define HDI_REFERENCE_FRAMES 2u
#define HDI_STRIPE_FRAMES 8u
#define HDI_PHASE_FRAMES 8u
#define HDI_WIDE_PHASE_FRAMES 8u

/* A path as the callers give it, Windows separators turned into '/'. */
static inline FILE *hdi_open(const char *path, const char *mode)
{
  if (!path) return NULL;
  char *p = strdup(path), *s;
  for (s = p; *s; s++) if (*s == '\\') *s = '/';
  FILE *f = fopen(p, mode);
  free(p);
  return f;
}

static inline void hdi_put32(FILE *f, uint32_t v) { unsigned char b[4] = { v, v >> 8, v >> 16, v >> 24 }; fwrite(b, 4, 1, f); }

/* Writes an 8-bit greyscale BMP of the given size, all black: a blank camera image. */
static inline int hdi_write_blank_bmp(const char *path, uint32_t width, uint32_t height)
{
  FILE *f = hdi_open(path, "wb");
  if (!f) return 0;
  uint32_t stride = (width + 3) & ~3u, offset = 14 + 40 + 1024, size = stride * height;
  fwrite("BM", 2, 1, f);
  hdi_put32(f, offset + size); hdi_put32(f, 0); hdi_put32(f, offset);
  hdi_put32(f, 40); hdi_put32(f, width); hdi_put32(f, height);
  hdi_put32(f, 1 | (8u << 16)); hdi_put32(f, 0); hdi_put32(f, size);
  hdi_put32(f, 2835); hdi_put32(f, 2835); hdi_put32(f, 256); hdi_put32(f, 256);
  for (uint32_t i = 0; i < 256; i++) hdi_put32(f, i | (i << 8) | (i << 16));
  unsigned char *row = calloc(stride ? stride : 1, 1);
  for (uint32_t y = 0; y < height; y++) fwrite(row, stride, 1, f);
  free(row);
  fclose(f);
  return 1;
}

/* Reads the width and height of a BMP file; 0 if it is none. */
static inline int hdi_read_bmp_size(const char *path, uint32_t *width, uint32_t *height)
{
  unsigned char h[26];
  FILE *f = hdi_open(path, "rb");
  if (!f) return 0;
  size_t n = fread(h, 1, sizeof h, f);
  fclose(f);
  if (n < sizeof h || h[0] != 'B' || h[1] != 'M') return 0;
  *width = h[18] | h[19] << 8 | h[20] << 16 | (uint32_t)h[21] << 24;
  int32_t hh = h[22] | h[23] << 8 | h[24] << 16 | (uint32_t)h[25] << 24;
  *height = (uint32_t)(hh < 0 ? -hh : hh);
  return 1;
}
#endif
