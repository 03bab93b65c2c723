/*
 * Feeds scan frames into a native alignment controller and mirrors them in the handheld preview
 * mesh, all through P/Invoke calls on opaque pointers. GetIFS loads each frame's mesh from its
 * folder on first use and caches the pointer, vertex count and transform on the ScanFrame;
 * AddToController, UpdateLatestMesh, SaveCache and LoadCache then reuse them. The cutplane given
 * to SetCutplane is remembered and sent again after every reinit or parameter change. Only
 * ChangeControllerP2P, DisposeController and ReinitController check the controller pointer, so
 * CreateController or ReinitController has to run before the other controller calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace FrameEditingTool
{
    /// <summary>
    /// Wraps one native alignment controller plus the shared handheld preview mesh; all state
    /// passes through LORBELIX3DViewer.dll.
    /// </summary>
    class Registrator
    {
        #region Library functions in DLL
        /// <summary>
        /// Every import is a Cdecl entry point of the native viewer library, and each void* is a
        /// handle that the library creates and frees; this class disposes the temporary meshes it
        /// creates in SaveCache, LoadCache and ExportPointCloud.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void* HH_CreateAlignmentController();

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_DisposeAlignmentController(void* alignCtrl);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_ReinitAlignmentController(void* alignCtrl);

        /// <summary>
        /// Callers here vary only p2p and initialize, and pass every other tuning argument as 0.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern bool HH_SetAlignParameter(void* alignCtrl, double p2p, int numOfICPIterations, int samplingSize, int numOfGlobalEvaluation, int timeout, double overlappingTolerance, double icpTolerance, double globalICPTolerance, int failedScanLimit, int presetType, bool initialize);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HH_ShowHHPreviewMesh(bool enable);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HH_ZEnable(bool enable);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HH_ClearHHPreviewMesh();

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void HH_CreateHHPreviewMesh();

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_ReinitHHPreviewMesh(void* pIFS, bool resetCamera);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool PROJ_AddGroup([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string groupID);


        /// <summary>
        /// Fills the caller's transform array, which has 16 doubles in every call here, and writes
        /// the vertex count through nVertices.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern bool HH_LoadIFSFromBinary(void* pifs, ref int nVertices, double[] transform, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string binName, bool reverseTransform);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void* HH_CreateMPAIFS();

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_DisposeMPAIFS(void* ifs);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_AppendNewIFS(void* src, void* dst, int[] newIds, ref int newIdCount);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_UpdateOnlyLatestMesh(void* pIFS, double[] trMat, bool resetCamera, bool alignFailed);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_SaveMPAIFS([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string a_IFSName, void* ifs, int formatType);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern bool HH_GenerateControllerSnapshot(void* controller, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string tempPath);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern bool HH_LoadControllerSnapshot(void* controller, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string tempPath);

        /// <summary>
        /// The caller allocates newIds and passes newIdCount by reference starting at 0; the same
        /// array and count are then handed to HH_AddHHPreviewMesh or HH_AppendNewIFS.
        /// </summary>
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern bool HH_AddAlignedMesh(void* alignCtrl, void* pIFS, int[] newIds, ref int newIdCount, double[] transform);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_SetCutplane(void* alignCtrl, float[] normal, float distance);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern bool HH_AddBinaryToController(void* controller, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string binName, bool enhancedTextureFiltering);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern void HH_AddHHPreviewMesh(void* pIFS, int[] newIds, ref int newIdCount, double[] transform, bool resetCamera, bool updateLatestMesh);

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern bool HH_GenerateIFSFromController(void* controller, void* pIFS, int smoothingOption);
        #endregion

        /// <summary>
        /// Null until CreateController or ReinitController creates it, and null again after
        /// DisposeController.
        /// </summary>
        unsafe void* controller = null;
        public bool isCameraAutoUpdate() {
            return _cameraAutoUpdate;
        }
        public void enableCameraAutoUpdate(bool enable) {
            _cameraAutoUpdate = enable;
        }

        /// <summary>
        /// The last cutplane given to SetCutplane, a zero normal and distance until then; it is
        /// kept so the plane can be sent again after ReinitController, ChangeControllerP2P,
        /// SaveCache and LoadCache.
        /// </summary>
        float[] _cutplaneNormals = { 0, 0, 0 };
        float _cutplaneDistance = 0;
        public unsafe void SetCutplane(float[] normals, float distance) {
            HH_SetCutplane(controller, normals, distance);
            // The caller's array reference is kept rather than copied, so later changes to that
            // array appear in the next re-send.
            _cutplaneNormals = normals;
            _cutplaneDistance = distance;
        }
        /// <summary>
        /// A temporary controller skips the preview group and preview mesh setup. p2p defaults to
        /// 2, and initialize is passed as true only here.
        /// </summary>
        public unsafe void CreateController(bool temporaryController = false, double p2p = 2) {
            controller = HH_CreateAlignmentController();
            HH_SetAlignParameter(controller, p2p, 0, 0, 0, 0, 0, 0, 0, 0, 0, true);
            if(!temporaryController)
            {
                PROJ_AddGroup("PreviewMesh@Handheld");
                HH_CreateHHPreviewMesh();
                HH_ZEnable(false);
                HH_ShowHHPreviewMesh(true);
            }
        }
        /// <summary>
        /// Does nothing without a controller. It passes initialize as false, then sends the stored
        /// cutplane again.
        /// </summary>
        public unsafe void ChangeControllerP2P(double p2p) {
            if(controller != ((void*)0)) {
                HH_SetAlignParameter(controller, p2p, 0, 0, 0, 0, 0, 0, 0, 0, 0, false);
                HH_SetCutplane(controller, _cutplaneNormals, _cutplaneDistance);
            }
        }
        public unsafe void DisposeController() {
            if(controller != ((void*)0)) {
                // The pointer is cleared afterwards, so a later call on this instance does not
                // see the disposed handle.
                HH_DisposeAlignmentController(controller);
                controller = null;
            }
        }
        /// <summary>
        /// Reuses the existing controller if there is one and creates a fresh one otherwise; in
        /// both cases the stored cutplane is applied afterwards.
        /// </summary>
        public unsafe void ReinitController() {
            if(controller != ((void*)0)) {
                HH_ReinitAlignmentController(controller);
            } else {
                controller = HH_CreateAlignmentController();
            }
            HH_SetCutplane(controller, _cutplaneNormals, _cutplaneDistance);
        }
        /// <summary>
        /// The preview is cleared, recreated and shown in that order, which leaves an empty visible
        /// preview.
        /// </summary>
        public void ClearRenderMesh() {
            HH_ClearHHPreviewMesh();
            HH_CreateHHPreviewMesh();
            HH_ShowHHPreviewMesh(true);
        }

        /// <summary>
        /// Loads the mesh only while frame.pIFS is null, reading the file ifs inside the frame's
        /// folder, and stores the pointer, the transform and the vertex count on the frame. Later
        /// calls return the cached pointer without reading the file again.
        /// </summary>
        private unsafe void* GetIFS(ScanFrame frame) {
            if(frame.pIFS == ((void*)0)) {
                frame.pIFS = HH_CreateMPAIFS();
                int numVertices = 0;
                double[] trans = new double[16];
				HH_LoadIFSFromBinary(frame.pIFS, ref numVertices, trans, frame.dirInfo.FullName+"\\ifs", false);
				frame.transform = trans;
                frame.nVertices = numVertices;
            }
            return frame.pIFS;
        }

        bool _cameraAutoUpdate = true;
        bool _renderInitialized = false;
        public unsafe void UpdateLatestMesh(ScanFrame frame) {
            void* pIFS = GetIFS(frame);
            // _renderInitialized forces a reset on the first call. With _cameraAutoUpdate false,
            // the first call resets the camera and every later call passes false.
            bool resetCamera = _cameraAutoUpdate;
            if(!_renderInitialized) {
                resetCamera = true;
                _renderInitialized = true;
            }
            HH_UpdateOnlyLatestMesh(pIFS, frame.transform, resetCamera, false);
        }
        /// <summary>
        /// In export mode each frame's binary file is given to the controller by path and the
        /// preview is left alone. Otherwise the frame's mesh is aligned into the controller and the
        /// new ids are added to the preview. GetIFS runs in both modes, so nVertices and transform
        /// are loaded. After the loop the last frame is shown as the latest mesh; an empty list
        /// changes nothing.
        /// </summary>
        public unsafe void AddToController(List<ScanFrame> frames, bool forExport = false) {
            void* pIFS; int[] newIds; int newIdCount;
            foreach(ScanFrame frame in frames) {
                pIFS = GetIFS(frame);
                if(forExport) {
                    HH_AddBinaryToController(controller, frame.dirInfo.FullName + "\\ifs", false);
                } else {
                    // The id buffer is sized to the vertex count that GetIFS has just set.
                    newIds = new int[frame.nVertices];
                    newIdCount = 0;
					HH_AddAlignedMesh(controller, pIFS, newIds, ref newIdCount, frame.transform);
					HH_AddHHPreviewMesh(pIFS, newIds, ref newIdCount, frame.transform, _cameraAutoUpdate, false);
                }
            }
            if(frames.Count > 0) {
                UpdateLatestMesh(frames[frames.Count - 1]);
            }

        }
        /// <summary>
        /// Rebuilds the controller from these frames only. It is reinitialized and the cutplane
        /// restored, then each frame is aligned in order and its new ids are appended into a
        /// temporary mesh. The merged mesh is saved in format 1 to cachePath plus "_render", and
        /// the snapshot to cachePath; LoadCache reads back exactly this pair.
        /// </summary>
        public unsafe void SaveCache(List<ScanFrame> frames, string cachePath) {
            void* tempIFS = HH_CreateMPAIFS();
            HH_ReinitAlignmentController(controller);
            HH_SetCutplane(controller, _cutplaneNormals, _cutplaneDistance);
            foreach(ScanFrame frame in frames) {
                void* pIFS = GetIFS(frame);
                int[] newIds = new int[frame.nVertices];
                int newIdCount = 0;
                HH_AddAlignedMesh(controller, pIFS, newIds, ref newIdCount, frame.transform);
                HH_AppendNewIFS(pIFS, tempIFS, newIds, ref newIdCount);
            }
            HH_SaveMPAIFS(cachePath + "_render", tempIFS, 1);
            HH_GenerateControllerSnapshot(controller, cachePath);
            HH_DisposeMPAIFS(tempIFS);
        }
        /// <summary>
        /// Restores what SaveCache wrote under frame.cacheMarkName: first the controller snapshot,
        /// then the merged render mesh, which replaces the preview. GetIFS then fills frame.pIFS
        /// and frame.transform so the frame can be drawn as the latest mesh.
        /// </summary>
        public unsafe void LoadCache(ScanFrame frame) {
            HH_ReinitAlignmentController(controller);
            HH_SetCutplane(controller, _cutplaneNormals, _cutplaneDistance);
            HH_LoadControllerSnapshot(controller, frame.cacheMarkName);
            string renderIFSPath = frame.cacheMarkName + "_render";
            void* tempIFS = HH_CreateMPAIFS();

            int nVertices = 0;
            double[] trans = new double[16];
            HH_LoadIFSFromBinary(tempIFS, ref nVertices, trans, renderIFSPath, false);
            HH_ReinitHHPreviewMesh(tempIFS, _cameraAutoUpdate);
            GetIFS(frame);
            HH_UpdateOnlyLatestMesh(frame.pIFS, frame.transform, _cameraAutoUpdate, false);
            HH_DisposeMPAIFS(tempIFS);
        }
        /// <summary>
        /// Builds a point cloud from the controller's current state, using the smoothing option
        /// from the application settings, and saves it in a format chosen from the extension.
        /// </summary>
        public unsafe void ExportPointCloud(string filePath) {
            void* pIFS = HH_CreateMPAIFS();
            HH_GenerateIFSFromController(controller, pIFS, Properties.Settings.Default.Export_Smoothing);

            var ext = Path.GetExtension(filePath);
            int fileType = 0;
            // Matching is case-sensitive and by substring, so ".3d3" gives 3 and ".ply" gives 2,
            // while any other extension, including ".PLY", gives 0.
            if (ext.Contains("3d3"))
            {
                fileType = 3;
            }
            else if (ext.Contains("ply"))
            {
                fileType = 2;
            }
            
            HH_SaveMPAIFS(filePath, pIFS, fileType);
            HH_DisposeMPAIFS(pIFS);
        }
    }
}
