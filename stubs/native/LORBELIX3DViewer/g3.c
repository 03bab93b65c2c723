/* Stand-in for the entry points of the program's native viewer library (LORBELIX3DViewer.dll) that the G3
 * plug-in (G3Engine's G3Core) calls. Plain: CC_CreateRawIFS does its file work, writing the sensor's height map as
 * a binary PLY point cloud (x = xOffset + column * xResolution, y likewise by row, z = zOffset + value * zResolution;
 * values of -32768 carry no point; no texture coordinates); the rotary axis calibration computes nothing: given the
 * board's point files of two cameras, it writes a plain rotary calibration file (the axis and the number of inputs;
 * common.c) and succeeds. (CC_RotaryAxisAlignTransformation is in advance.c.) */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

FILE *viewer_fopen(const char *name, const char *mode); /* common.c */
void viewer_ply_points(FILE *f, long n); /* common.c */

int CC_CreateRawIFS(const char *rawIFS, int width, int height, double xOffset, double xResolution, double yOffset,
                    double yResolution, double zOffset, double zResolution, const short *zValues, int generateUvs,
                    int rawPointCloud)
{
  if (!rawIFS || !zValues || width < 0 || height < 0) return 0;
  FILE *f = viewer_fopen(rawIFS, "wb");
  if (!f) return 0;
  long n = 0, i, count = (long)width * height;
  for (i = 0; i < count; i++) if (zValues[i] != -32768) n++;
  viewer_ply_points(f, n);
  for (i = 0; i < count; i++) {
    if (zValues[i] == -32768) continue;
    float v[3] = { (float)(xOffset + (i % width) * xResolution), (float)(yOffset + (i / width) * yResolution),
                   (float)(zOffset + zValues[i] * zResolution) };
    fwrite(v, sizeof v, 1, f);
  }
  fclose(f);
  return 1;
}

int viewer_rotary_file(const char *calibRotaryFile, int axis, const char **files1, const char **files2, int nFiles,
                       int minFiles); /* common.c */
int CC_RotaryAxisG3(const char *calib, const char *calibRotaryFile, int axis, int boardWidth, int boardHeight, float sx,
                    float sy, float sz, const char **calFiles1, const char **calFiles2, int nFiles)
{ return viewer_rotary_file(calibRotaryFile, axis, calFiles1, calFiles2, nFiles, 1); }
