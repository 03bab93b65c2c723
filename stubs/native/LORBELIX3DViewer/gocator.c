/* Stand-in for the image filters of the program's native viewer library (LORBELIX3DViewer.dll) that the Gocator
 * plug-in's auto exposure calls (CC_RotaryAxis and CC_RotaryAxisAlignTransformation are in advance.c).
 * Plain filters on 8-bit images, in place allowed (input and output may be the same image):
 *  - CC_GenerateCannyImage2: an edge map, 255 where the Sobel gradient (|gx| + |gy|) reaches the high threshold,
 *    or the low one next to such a pixel, else 0 (no thinning);
 *  - CC_BlurImage2: a box blur, each byte the mean of its (2r+1) x (2r+1) neighbourhood within the image. */
#include <stdlib.h>
#include <string.h>

typedef struct { int Width, Height, Bpp, Stride; unsigned char *Data; } LORBELIXImage;

static int gc_same_size(LORBELIXImage *in, LORBELIXImage *out)
{
  return in && out && in->Data && out->Data && out->Width == in->Width && out->Height == in->Height && in->Bpp == out->Bpp;
}

static void gc_store(LORBELIXImage *out, const unsigned char *res, int rowBytes)
{
  for (int y = 0; y < out->Height; y++) memcpy(out->Data + y * out->Stride, res + y * rowBytes, rowBytes);
}

int CC_GenerateCannyImage2(LORBELIXImage *in, LORBELIXImage *out, double t1, double t2, int aSize)
{
  if (!gc_same_size(in, out) || in->Bpp != 8) return 0;
  int w = in->Width, h = in->Height;
  float *g = calloc((size_t)w * h, sizeof(float));
  unsigned char *res = calloc((size_t)w * h, 1);
  if (!g || !res) { free(g); free(res); return 0; }
#define PX(x, y) in->Data[(y) * in->Stride + (x)]
  for (int y = 1; y + 1 < h; y++)
    for (int x = 1; x + 1 < w; x++) {
      int gx = PX(x + 1, y - 1) + 2 * PX(x + 1, y) + PX(x + 1, y + 1) - PX(x - 1, y - 1) - 2 * PX(x - 1, y) - PX(x - 1, y + 1);
      int gy = PX(x - 1, y + 1) + 2 * PX(x, y + 1) + PX(x + 1, y + 1) - PX(x - 1, y - 1) - 2 * PX(x, y - 1) - PX(x + 1, y - 1);
      g[y * w + x] = (float)(abs(gx) + abs(gy));
    }
#undef PX
  for (int y = 0; y < h; y++)
    for (int x = 0; x < w; x++) {
      float v = g[y * w + x];
      int edge = v >= t2;
      for (int dy = -1; !edge && v >= t1 && dy <= 1; dy++)
        for (int dx = -1; dx <= 1; dx++) {
          int yy = y + dy, xx = x + dx;
          if (yy >= 0 && yy < h && xx >= 0 && xx < w && g[yy * w + xx] >= t2) { edge = 1; break; }
        }
      res[y * w + x] = edge ? 255 : 0;
    }
  gc_store(out, res, w);
  free(g);
  free(res);
  return 1;
}

int CC_BlurImage2(LORBELIXImage *in, LORBELIXImage *out, int blurRadius)
{
  if (!gc_same_size(in, out) || in->Bpp < 8 || blurRadius < 0) return 0;
  int bpp = in->Bpp / 8, w = in->Width, h = in->Height, rowBytes = w * bpp, r = blurRadius;
  float *tmp = malloc(sizeof(float) * rowBytes * h);
  unsigned char *res = malloc((size_t)rowBytes * h);
  if (!tmp || !res) { free(tmp); free(res); return 0; }
  for (int y = 0; y < h; y++)
    for (int x = 0; x < w; x++)
      for (int c = 0; c < bpp; c++) {
        float sum = 0; int n = 0;
        for (int xx = x - r; xx <= x + r; xx++) if (xx >= 0 && xx < w) { sum += in->Data[y * in->Stride + xx * bpp + c]; n++; }
        tmp[y * rowBytes + x * bpp + c] = sum / n;
      }
  for (int y = 0; y < h; y++)
    for (int x = 0; x < rowBytes; x++) {
      float sum = 0; int n = 0;
      for (int yy = y - r; yy <= y + r; yy++) if (yy >= 0 && yy < h) { sum += tmp[yy * rowBytes + x]; n++; }
      res[y * rowBytes + x] = (unsigned char)(sum / n + 0.5f);
    }
  gc_store(out, res, rowBytes);
  free(tmp);
  free(res);
  return 1;
}
