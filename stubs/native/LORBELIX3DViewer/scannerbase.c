/* Stand-in for the calibration and meshing entry points of the program's native viewer library
 * (LORBELIX3DViewer.dll) that PluggableScannerBase's Calibration and Meshing call.
 * Plain: it computes no geometry and detects nothing. Calls whose whole point is simple file work
 * (copy a calibration, import a mesh or marker file, combine HDR images) do that work; merging succeeds
 * without computing (its output is its input copied), and so do a lens capture's projector image, the
 * correspondence map and its mesh, each written for the next step to read: the map keeps the size of the
 * camera images it is given (BMP or PNG), and its mesh is what blank images give, a flat grid of one point
 * per pixel (x = column, y = row, times the scale factors; z = 0), thinned by the decimation (a percentage of the
 * points kept), with two triangles per grid cell unless pointsOnly (binary PLY).
 * Board detection and calibration succeed with plain values: each board image gives the board's nominal corner
 * grid (nH x nW points: "x y" image points spread evenly over the image; traced boards "x y z" at the grid
 * spacing, z = 0), the calibration file is an XML file with one line per camera (its image size) and one for the
 * stereo calibration, and every board's error is the same plain 0.01 (mm), and so their average: no board is dropped
 * at the program's default limit of twice the average, and the calibration reports that error. Colour to texture
 * writes the mesh's texture blank at the size asked. Other meshing reports failure. Paths may use '\\'. */
#include <stdio.h>
#include <string.h>
#include <stdlib.h>
#include <math.h>

FILE *viewer_fopen(const char *name, const char *mode); /* common.c */
int viewer_copy(const char *from, const char *to); /* common.c */
int viewer_exists(const char *name); /* common.c */
void viewer_ply_mesh(FILE *f, long n, long faces); /* common.c */
void viewer_ply_points(FILE *f, long n); /* common.c */

/* A 32-bit number of a file header, little- or big-endian. */
static int sb_int32(const unsigned char *b, int big) {
    return big ? (int)((unsigned)b[0] << 24 | (unsigned)b[1] << 16 | (unsigned)b[2] << 8 | b[3])
               : (int)((unsigned)b[3] << 24 | (unsigned)b[2] << 16 | (unsigned)b[1] << 8 | b[0]);
}

/* The width and height of a BMP or PNG image. */
static int sb_image_size(const char *name, int *w, int *h) {
    unsigned char b[26];
    FILE *f = viewer_fopen(name, "rb");
    size_t n = f ? fread(b, 1, sizeof b, f) : 0;
    if (f) fclose(f);
    if (n < sizeof b) return 0;
    if (b[0] == 'B' && b[1] == 'M') { *w = sb_int32(b + 18, 0); *h = abs(sb_int32(b + 22, 0)); }
    else if (!memcmp(b, "\x89PNG", 4)) { *w = sb_int32(b + 16, 1); *h = sb_int32(b + 20, 1); }
    else return 0;
    return *w > 0 && *h > 0;
}

static int sb_all_exist(const char **names, int n) {
    int i;
    for (i = 0; i < n; i++) if (!names || !viewer_exists(names[i])) return 0;
    return n > 0;
}

/* ---- Calibration ---- */
/* A corner grid file: nH rows of nW points, one "x y" (or "x y 0") a line, from (x0, y0) in steps of (dx, dy). */
static int sb_grid_file(const char *name, int nH, int nW, float x0, float dx, float y0, float dy, int withZ) {
    FILE *f;
    int i, j;
    if (nH <= 0 || nW <= 0 || !(f = viewer_fopen(name, "w"))) return 0;
    for (i = 0; i < nH; i++)
        for (j = 0; j < nW; j++) fprintf(f, withZ ? "%g %g 0\n" : "%g %g\n", x0 + j * dx, y0 + i * dy);
    return fclose(f) == 0;
}

/* Sets one line of the calibration file (slot 0 and 1: the cameras, 2: the stereo calibration), keeping the others. */
static int sb_calib_set(const char *file, int slot, const char *entry) {
    static const char *keys[3] = { "<camera id=\"0\"", "<camera id=\"1\"", "<stereo" };
    char lines[3][256] = { "", "", "" }, line[256];
    FILE *f = viewer_fopen(file, "r");
    int k;
    while (f && fgets(line, sizeof line, f))
        for (k = 0; k < 3; k++) if (!strncmp(line, keys[k], strlen(keys[k]))) snprintf(lines[k], sizeof lines[k], "%s", line);
    if (f) fclose(f);
    snprintf(lines[slot], sizeof lines[slot], "%s\n", entry);
    if (!(f = viewer_fopen(file, "w"))) return 0;
    fprintf(f, "<?xml version=\"1.0\"?>\n<calibration>\n%s%s%s</calibration>\n", lines[0], lines[1], lines[2]);
    return fclose(f) == 0;
}

/* The image's corners: the nH x nW grid spread evenly over the image; the image is left as it is. */
int CC_FindPoints(const char *imgIn, const char *imgOut, const char *calOut, int nH, int nW, int pattern,
                  int maskOptimization, int saveCheckerLines) {
    int w, h;
    if (!sb_image_size(imgIn, &w, &h) || nW <= 0 || nH <= 0 ||
        !sb_grid_file(calOut, nH, nW, (float)w / (nW + 1), (float)w / (nW + 1), (float)h / (nH + 1), (float)h / (nH + 1), 0))
        return 0;
    return !imgOut || !strcmp(imgIn, imgOut) || viewer_copy(imgIn, imgOut);
}
int CC_PreCalibrate(int camID, const char **calIn, int nImgs, int imgH, int imgW, int nH, int nW,
                    float grid, const char *outFile) {
    char entry[128];
    if (camID < 0 || camID > 1 || !sb_all_exist(calIn, nImgs)) return 0;
    snprintf(entry, sizeof entry, "<camera id=\"%d\" imageWidth=\"%d\" imageHeight=\"%d\"/>", camID, imgW, imgH);
    return sb_calib_set(outFile, camID, entry);
}
/* The stereo calibration is added to the file that the cameras' calibration wrote. */
int CC_PostCalibrate(const char **calIn1, const char **calIn2, int nImgs, int nH, int nW, float grid,
                     int fixIntrinsic, const char *outFile) {
    char entry[160];
    if (!viewer_exists(outFile) || !sb_all_exist(calIn1, nImgs) || !sb_all_exist(calIn2, nImgs)) return 0;
    snprintf(entry, sizeof entry, "<stereo boardRows=\"%d\" boardColumns=\"%d\" grid=\"%g\" error=\"0\"/>", nH, nW, grid);
    return sb_calib_set(outFile, 2, entry);
}
int CC_PrepTextureCalib(const char *calFileIn, const char *calFileOut) { return viewer_copy(calFileIn, calFileOut); }
/* The projector's view (0 = success) is not decoded from the patterns: it is the first (black) pattern's image. */
int CC_GenerateProjectorImage(const char **imageNames, int numBinary, int numPhase, const char *out) {
    return imageNames && viewer_copy(imageNames[0], out) ? 0 : -1;
}
/* Each shot that both cameras found (names may be NULL) gives its board, the nominal grid; 0 = success. */
int CC_StereoTraceBoards(const char *calib, const char **calIn1, const char **calIn2, int nImgs, int nH, int nW,
                         float grid, const char **pointsOut) {
    int i, n = 0;
    if (!viewer_exists(calib) || !calIn1 || !calIn2 || !pointsOut) return -1;
    for (i = 0; i < nImgs; i++) {
        if (!viewer_exists(calIn1[i]) || !viewer_exists(calIn2[i])) continue;
        if (!sb_grid_file(pointsOut[i], nH, nW, 0, grid, 0, grid, 1)) return -1;
        n++;
    }
    return n > 0 ? 0 : -1;
}
/* Each board's error is 0.01 (-1 where there is no board), and so is their average. */
float CC_EvalBoards(const char **boardNames, int nImgs, int nH, int nW, float grid, float *eval) {
    int i, n = 0;
    if (!boardNames || !eval) return -1.0f;
    for (i = 0; i < nImgs; i++) {
        eval[i] = viewer_exists(boardNames[i]) ? 0.01f : -1.0f;
        n += eval[i] > 0;
    }
    return n > 0 ? 0.01f : -1.0f;
}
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
        if (!viewer_copy(imageNames[i], imageNamesOut[i])) return 0;
    return 1;
}
/* The correspondence map holds the size of the first camera's first image: "width height". */
static int sb_corr_map(const char **cam1, int nImages, const char *calib, const char *corrImgName) {
    int w, h;
    FILE *f;
    if (!viewer_exists(calib) || !cam1 || nImages <= 0 || !sb_image_size(cam1[0], &w, &h) || !(f = viewer_fopen(corrImgName, "w")))
        return 0;
    fprintf(f, "%d %d\n", w, h);
    return fclose(f) == 0;
}
int CC_CorrMapDuo(const char **cam1, const char **cam2, int nImages, int nGray, int nPhase, int nWide,
                  float contrastTol, float gammaTol, const char *calib, float degStepTol, int snapDistOffset,
                  int hotPixelCorrection, int widePhaseBlurRadius, const char *corrImgName) {
    return sb_corr_map(cam1, nImages, calib, corrImgName);
}
int CC_CorrMapSingle(const char **cam1, int nImages, int nGray, int nPhase, int nWide, float contrastTol,
                     float gammaTol, const char *calib, float degStepTol, int snapDistOffset, int hotPixelCorrection,
                     int width, int widePhaseBlurRadius, const char *corrImgName) {
    return sb_corr_map(cam1, nImages, calib, corrImgName);
}
/* The map's flat grid: every step-th column and row, where step keeps about decimation percent of the points. */
int CC_MeshCorrMap(const char *corrImgName, const char *calib, float minDepth, float maxDepth, int nSmooth,
                   int kSize, int filterType, int nErode, float smallCompTol, float degTriTol, float sx, float sy,
                   float sz, float decimation, int pointsOnly, int pointsFiltered, const char *meshFileName) {
    int w = 0, h = 0, step = decimation > 0 && decimation < 100 ? (int)(sqrtf(100 / decimation) + 0.5f) : 1, ok, k;
    long cols, rows, r, c, faces;
    FILE *f = viewer_fopen(corrImgName, "r");
    ok = f && fscanf(f, "%d %d", &w, &h) == 2 && w > 0 && h > 0;
    if (f) fclose(f);
    if (!ok || !(f = viewer_fopen(meshFileName, "wb"))) return 0;
    cols = (w + step - 1) / step;
    rows = (h + step - 1) / step;
    faces = pointsOnly || cols < 2 || rows < 2 ? 0 : 2 * (cols - 1) * (rows - 1);
    viewer_ply_mesh(f, cols * rows, faces);
    for (r = 0; r < rows; r++)
        for (c = 0; c < cols; c++) {
            float v[3] = { c * step * sx, r * step * sy, 0 * sz };
            fwrite(v, sizeof v, 1, f);
        }
    for (r = 0; faces && r + 1 < rows; r++)
        for (c = 0; c + 1 < cols; c++) {
            int a = (int)(r * cols + c), t[2][3] = { { a, a + (int)cols, a + 1 }, { a + 1, a + (int)cols, a + (int)cols + 1 } };
            unsigned char three = 3;
            for (k = 0; k < 2; k++) { fwrite(&three, 1, 1, f); fwrite(t[k], sizeof t[k], 1, f); }
        }
    return fclose(f) == 0;
}
int CC_SaveDepthMapFromPointCloud(const char *meshFileName, const char *depthFileName, float scale) { return 0; }
/* In-place filters leave the file as it is. */
int CC_PointCloudMedianSmoothing(const char *meshFileName, int knn) { return viewer_exists(meshFileName); }
int CC_MeshFromPointCloud(const char *meshFileName, int nSmooth, int nErode, float smallCompTol, float degTriTol,
                          float decimation) { return 0; }
int CC_CutPlane(const char *meshFileName, float *N, float D) { return viewer_exists(meshFileName) ? 0 : -1; }
/* Merging (0 = success) reconstructs nothing: the output is the input mesh copied, or, when the input is the
 * merge list (mesh and transform file names, one a line), the list's meshes joined as the export joins them
 * (lorbelix.c); trimming copies; the cleanup leaves the merged mesh as it is. */
int lx_join_meshes(const char **files, int n, const char *out);
int CC_PoissonMerge(const char *app, const char *in, const char *out, int power, int depth, int density,
                    int color) {
    char line[4096], *meshes[256];
    FILE *f = viewer_fopen(in, "rb");
    int n = 0, k = 0, ok;
    if (!f) return -1;
    if (fgets(line, sizeof line, f) && !strncmp(line, "ply", 3)) { fclose(f); return viewer_copy(in, out) ? 0 : -1; }
    rewind(f);
    while (n < 256 && fgets(line, sizeof line, f))
        if (k++ % 2 == 0) { line[strcspn(line, "\r\n")] = 0; meshes[n++] = strdup(line); }
    fclose(f);
    ok = lx_join_meshes((const char **)meshes, n, out);
    while (n > 0) free(meshes[--n]);
    return ok ? 0 : -1;
}
int CC_SurfaceTrimmer(const char *app, const char *in, const char *out, int trimLevel) { return viewer_copy(in, out) ? 0 : -1; }
int CC_MergeCleanup(const char *merged, const char **ifsNames, const char **trNames, int n, float evMult,
                    int fastDevAlg) { return viewer_exists(merged) ? 0 : -1; }
int VAR_Import(const char *ifsIn, const char *ifsOut, const char *ext3d3) { return viewer_copy(ifsIn, ifsOut) ? 0 : -1; }
/* The markers (lines that start with x y z) are copied, and written as the points of the marker mesh (binary PLY). */
int VAR_MarkerImport(const char *markerIn, const char *markerOut, const char *markerMeshOut, const char *ext3d3,
                     int importCoded, int rayRejectionTarget) {
    FILE *in, *out;
    char line[512];
    float v[3];
    long n = 0;
    if (!viewer_copy(markerIn, markerOut) || !(in = viewer_fopen(markerIn, "r"))) return -1;
    while (fgets(line, sizeof line, in)) if (sscanf(line, "%f %f %f", &v[0], &v[1], &v[2]) == 3) n++;
    if (!markerMeshOut || !(out = viewer_fopen(markerMeshOut, "wb"))) { fclose(in); return -1; }
    viewer_ply_points(out, n);
    rewind(in);
    while (fgets(line, sizeof line, in)) if (sscanf(line, "%f %f %f", &v[0], &v[1], &v[2]) == 3) fwrite(v, sizeof v, 1, out);
    fclose(in);
    return fclose(out) == 0 ? 0 : -1;
}
/* No colour is baked: the texture is written blank at the size asked (as common.c writes a thumbnail). */
int CC_GenerateThumbnail(const char **ifsNames, const char **trNames, int numMeshes, const char *outputImage, int width, int height);
int CC_Color2Texture(const char *ifsName, int txtHeight, int txtWidth, const char *txtName) {
    return viewer_exists(ifsName) && CC_GenerateThumbnail(&ifsName, NULL, 1, txtName, txtWidth, txtHeight);
}

/* The viewer would reload the processed scan; the stand-in has nothing to show. */
int IPC_ScanProcessedCallback(const char *scannerName, const char *meshFileName, const char *textureFileName) { return 1; }
