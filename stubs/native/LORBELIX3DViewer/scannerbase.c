/* Stand-in for the calibration and meshing entry points of the program's native viewer library
 * (LORBELIX3DViewer.dll) that PluggableScannerBase's Calibration and Meshing call.
 * Plain: it computes no geometry and detects nothing. Calls whose whole point is simple file work
 * (copy a calibration, import a mesh or marker file, combine HDR images) do that work; merging succeeds
 * without computing (its output is its input copied), and so do a lens capture's projector image, the
 * correspondence map (an empty map file) and its mesh (an empty point cloud), each written for the next step
 * to read; calls that would compute (board detection, calibration, other meshing) report failure and write
 * nothing. */
#include <stdio.h>
#include <string.h>
#include <stdlib.h>

void viewer_ply_points(FILE *f, long n); /* common.c */

static int sb_exists(const char *f) {
    FILE *fp = f ? fopen(f, "rb") : NULL;
    if (!fp) return 0;
    fclose(fp);
    return 1;
}

/* Writes an empty file, or with ply set an empty point cloud (binary PLY without vertices). */
static int sb_write(const char *f, int ply) {
    FILE *fp = f ? fopen(f, "wb") : NULL;
    if (!fp) return 0;
    if (ply) viewer_ply_points(fp, 0);
    return fclose(fp) == 0;
}

static int sb_copy(const char *in, const char *out) {
    FILE *a, *b;
    char buf[65536];
    size_t n;
    if (!in || !out || !(a = fopen(in, "rb"))) return 0;
    if (!(b = fopen(out, "wb"))) { fclose(a); return 0; }
    while ((n = fread(buf, 1, sizeof buf, a)) > 0) fwrite(buf, 1, n, b);
    fclose(a);
    fclose(b);
    return 1;
}

/* ---- Calibration ---- */
int CC_FindPoints(const char *imgIn, const char *imgOut, const char *calOut, int nH, int nW, int pattern,
                  int maskOptimization, int saveCheckerLines) { return 0; }
int CC_PreCalibrate(int camID, const char **calIn, int nImgs, int imgH, int imgW, int nH, int nW,
                    float grid, const char *outFile) { return 0; }
int CC_PostCalibrate(const char **calIn1, const char **calIn2, int nImgs, int nH, int nW, float grid,
                     int fixIntrinsic, const char *outFile) { return 0; }
int CC_PrepTextureCalib(const char *calFileIn, const char *calFileOut) { return sb_copy(calFileIn, calFileOut); }
/* The projector's view (0 = success) is not decoded from the patterns: it is the first (black) pattern's image. */
int CC_GenerateProjectorImage(const char **imageNames, int numBinary, int numPhase, const char *out) {
    return imageNames && sb_copy(imageNames[0], out) ? 0 : -1;
}
int CC_StereoTraceBoards(const char *calib, const char **calIn1, const char **calIn2, int nImgs, int nH, int nW,
                         float grid, const char **pointsOut) { return -1; }
float CC_EvalBoards(const char **boardNames, int nImgs, int nH, int nW, float grid, float *eval) { return -1.0f; }
float CC_EvalXYCalibrationCoverage(const char **calIn, int nImgs, int nHBoxes, int nWBoxes, int imgH, int imgW,
                                   const char *imgOut) { return 0.0f; }
float CC_EvalZCalibrationCoverage(const char *calib, const char **boardNames, int nImgs, int imgH, int imgW,
                                  int nHBoxes, int nWBoxes, const char *imgOut, float *zFilters) { return 0.0f; }
void CC_EvalCalibration(const char *calib, float zNear, float zFar, float *dispError, float *ppDist) {
    *dispError = 0.0f;
    *ppDist = 0.0f;
}

/* ---- Meshing ---- */
/* Each output image i takes image i of the first exposure. */
int CC_HDRCombine(const char **imageNames, int nImages, int nScans, int nGray, int nPhase, int nWidePhase,
                  const char **imageNamesOut, int nImagesOut) {
    int i;
    if (!imageNames || !imageNamesOut || nImagesOut > nImages) return 0;
    for (i = 0; i < nImagesOut; i++)
        if (!sb_copy(imageNames[i], imageNamesOut[i])) return 0;
    return 1;
}
int CC_CorrMapDuo(const char **cam1, const char **cam2, int nImages, int nGray, int nPhase, int nWide,
                  float contrastTol, float gammaTol, const char *calib, float degStepTol, int snapDistOffset,
                  int hotPixelCorrection, int widePhaseBlurRadius, const char *corrImgName) {
    return sb_exists(calib) && sb_write(corrImgName, 0);
}
int CC_CorrMapSingle(const char **cam1, int nImages, int nGray, int nPhase, int nWide, float contrastTol,
                     float gammaTol, const char *calib, float degStepTol, int snapDistOffset, int hotPixelCorrection,
                     int width, int widePhaseBlurRadius, const char *corrImgName) {
    return sb_exists(calib) && sb_write(corrImgName, 0);
}
int CC_MeshCorrMap(const char *corrImgName, const char *calib, float minDepth, float maxDepth, int nSmooth,
                   int kSize, int filterType, int nErode, float smallCompTol, float degTriTol, float sx, float sy,
                   float sz, float decimation, int pointsOnly, int pointsFiltered, const char *meshFileName) {
    return sb_exists(corrImgName) && sb_write(meshFileName, 1);
}
int CC_SaveDepthMapFromPointCloud(const char *meshFileName, const char *depthFileName, float scale) { return 0; }
/* In-place filters leave the file as it is. */
int CC_PointCloudMedianSmoothing(const char *meshFileName, int knn) { return sb_exists(meshFileName); }
int CC_MeshFromPointCloud(const char *meshFileName, int nSmooth, int nErode, float smallCompTol, float degTriTol,
                          float decimation) { return 0; }
int CC_CutPlane(const char *meshFileName, float *N, float D) { return sb_exists(meshFileName) ? 0 : -1; }
/* Merging (0 = success) reconstructs nothing: the output is the input mesh copied, or, when the input is the
 * merge list (mesh and transform file names, one a line), the list's meshes joined as the export joins them
 * (lorbelix.c); trimming copies; the cleanup leaves the merged mesh as it is. */
int lx_join_meshes(const char **files, int n, const char *out);
int CC_PoissonMerge(const char *app, const char *in, const char *out, int power, int depth, int density,
                    int color) {
    char line[4096], *meshes[256];
    FILE *f = in ? fopen(in, "rb") : NULL;
    int n = 0, k = 0, ok;
    if (!f) return -1;
    if (fgets(line, sizeof line, f) && !strncmp(line, "ply", 3)) { fclose(f); return sb_copy(in, out) ? 0 : -1; }
    rewind(f);
    while (n < 256 && fgets(line, sizeof line, f))
        if (k++ % 2 == 0) { line[strcspn(line, "\r\n")] = 0; meshes[n++] = strdup(line); }
    fclose(f);
    ok = lx_join_meshes((const char **)meshes, n, out);
    while (n > 0) free(meshes[--n]);
    return ok ? 0 : -1;
}
int CC_SurfaceTrimmer(const char *app, const char *in, const char *out, int trimLevel) { return sb_copy(in, out) ? 0 : -1; }
int CC_MergeCleanup(const char *merged, const char **ifsNames, const char **trNames, int n, float evMult,
                    int fastDevAlg) { return sb_exists(merged) ? 0 : -1; }
int VAR_Import(const char *ifsIn, const char *ifsOut, const char *ext3d3) { return sb_copy(ifsIn, ifsOut) ? 0 : -1; }
/* The markers (lines that start with x y z) are copied, and written as the points of the marker mesh (binary PLY). */
int VAR_MarkerImport(const char *markerIn, const char *markerOut, const char *markerMeshOut, const char *ext3d3,
                     int importCoded, int rayRejectionTarget) {
    FILE *in, *out;
    char line[512];
    float v[3];
    long n = 0;
    if (!sb_copy(markerIn, markerOut) || !(in = fopen(markerIn, "r"))) return -1;
    while (fgets(line, sizeof line, in)) if (sscanf(line, "%f %f %f", &v[0], &v[1], &v[2]) == 3) n++;
    if (!markerMeshOut || !(out = fopen(markerMeshOut, "wb"))) { fclose(in); return -1; }
    viewer_ply_points(out, n);
    rewind(in);
    while (fgets(line, sizeof line, in)) if (sscanf(line, "%f %f %f", &v[0], &v[1], &v[2]) == 3) fwrite(v, sizeof v, 1, out);
    fclose(in);
    return fclose(out) == 0 ? 0 : -1;
}
int CC_Color2Texture(const char *ifsName, int txtHeight, int txtWidth, const char *txtName) { return 0; }

/* The viewer would reload the processed scan; the stand-in has nothing to show. */
int IPC_ScanProcessedCallback(const char *scannerName, const char *meshFileName, const char *textureFileName) { return 1; }
