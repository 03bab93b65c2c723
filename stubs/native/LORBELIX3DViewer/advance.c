/* Stand-in for the entry points of the program's native viewer library (LORBELIX3DViewer.dll) that the
 * Advance plug-in (AdvanceEngine: AdvanceCore, AdvancePlugin, ScanImages) calls.
 * Plain: it computes no geometry. The pattern generators do their file work: each named image is
 * written blank (black), as an 8-bit grey BMP of the asked size. Marker coordinates compute, so they
 * report failure (no markers) and write nothing. The rotary axis calibrations succeed without computing:
 * given the board's point files of two cameras, or at least three transform files, they write a plain
 * rotary calibration file (the axis and the number of inputs; common.c). Texture tracing writes the
 * texture blank; the camera-to-camera trace takes the captured image as the texture and leaves the mesh
 * as it is; Texture2Color is an in-place filter and leaves the mesh as it is. No calibration is loaded:
 * CC_GetCalibration gives no handle. Paths may use '\\'; they are opened with '/'. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

FILE *viewer_fopen(const char *name, const char *mode); /* common.c */
int viewer_exists(const char *name); /* common.c */

static void adv_put32(unsigned char *b, unsigned v) { b[0] = v; b[1] = v >> 8; b[2] = v >> 16; b[3] = v >> 24; }

static int adv_blank_bmp(const char *name, int width, int height)
{
  FILE *f = viewer_fopen(name, "wb");
  if (!f) return 0;
  unsigned stride = (width + 3) & ~3u, size = stride * height, offset = 54 + 1024;
  unsigned char h[54] = { 'B', 'M' }, palette[1024];
  adv_put32(h + 2, offset + size); adv_put32(h + 10, offset); adv_put32(h + 14, 40);
  adv_put32(h + 18, width); adv_put32(h + 22, height);
  h[26] = 1; h[28] = 8; adv_put32(h + 34, size); adv_put32(h + 46, 256);
  for (int i = 0; i < 256; i++) { palette[4 * i] = palette[4 * i + 1] = palette[4 * i + 2] = (unsigned char)i; palette[4 * i + 3] = 0; }
  fwrite(h, 1, sizeof h, f);
  fwrite(palette, 1, sizeof palette, f);
  unsigned char *row = calloc(1, stride);
  for (int y = 0; y < height; y++) fwrite(row, 1, stride, f);
  free(row);
  fclose(f);
  return 1;
}

static int adv_blank_images(int height, int width, int n, const char **imgsOut)
{
  if (height <= 0 || width <= 0 || n < 0 || (n > 0 && !imgsOut)) return 0;
  for (int i = 0; i < n; i++)
    if (!adv_blank_bmp(imgsOut[i], width, height)) return 0;
  return 1;
}

/* ---- ScanImages ---- */
int CC_GenerateBinaryImages(int height, int width, int nImages, float high, int vertical, const char **imgsOut)
{ return adv_blank_images(height, width, nImages, imgsOut); }
int CC_GeneratePhaseImages(int height, int width, int nBinImages, int nPhaseImages, float low, float high, int vertical,
                           const char **imgsOut)
{ return adv_blank_images(height, width, nPhaseImages, imgsOut); }

/* ---- AdvanceCore ---- */
int CC_CalcMarkerCoords(const char *calib, const char *markersIn1, const char *markersIn2, const char *mesh, float minDepth,
                        float maxDepth, float sx, float sy, float sz, const char *outMarkerFile) { return 0; }
int CC_CalcMarkerCoords2(const char *calib, const char *markersIn1, const char *markersIn2, const char *mesh, float zNear,
                         float zFar, float sx, float sy, float sz, const char *outMarkerFile) { return 0; }
int viewer_rotary_file(const char *calibRotaryFile, int axis, const char **files1, const char **files2, int nFiles,
                       int minFiles); /* common.c */
int CC_RotaryAxis(const char *calib, const char *calibRotaryFile, int axis, int boardWidth, int boardHeight, float sx,
                  float sy, float sz, const char **calFiles1, const char **calFiles2, int nFiles)
{ return viewer_rotary_file(calibRotaryFile, axis, calFiles1, calFiles2, nFiles, 1); }
int CC_RotaryAxisAlignTransformation(const char *calibRotaryFile, int axis, float sx, float sy, float sz,
                                     const char **transformFiles, int nFiles)
{ return viewer_rotary_file(calibRotaryFile, axis, transformFiles, NULL, nFiles, 3); }
/* The texture is the captured image: the mesh and that image must exist; the mesh is left as it is. */
int CC_CamCamUVTrace(const char *ifsName, const char *refTransGroup, const char *refTransClient, const char *tarTransGroup,
                     const char *tarTransClient, const char *texture, const char *calib12, const char *calib13, float sx,
                     float sy, float sz)
{ return viewer_exists(ifsName) && viewer_exists(texture); }
int CC_GenerateThumbnail(const char **ifsNames, const char **trNames, int numMeshes, const char *outputImage, int width, int height);
/* no texture is traced: the target's texture is written blank (as common.c writes a thumbnail) */
int CC_UVTrace(const char **refIFSNames, int nRef, const char **refTransGroups, const char **refTransClients,
               const char *tarIFSName, const char *tarTransGroup, const char *tarTransClient, const char **textures,
               const char **calibs12, const char **calibs13, float sx, float sy, float sz, int txtHeight, int txtWidth,
               const char *txtName) { return nRef > 0 && CC_GenerateThumbnail(&tarIFSName, NULL, 1, txtName, txtWidth, txtHeight); }
int CC_Texture2Color(const char *ifsName, const char *texture) { return viewer_exists(ifsName); }

/* ---- AdvancePlugin ---- */
void *CC_GetCalibration(const char *dir) { return NULL; }
