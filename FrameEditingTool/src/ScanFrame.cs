/*
 * Tracks one scan frame backed by a directory: its name, load, select, delete and cache flags, a
 * 4x4 transform held as 16 doubles starting as identity, and a native mesh pointer. The finalizer
 * frees that pointer through the native library, and removeCache deletes the cache folder.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace FrameEditingTool
{
    public class ScanFrame
    {
        public String frameName = "";
        public DirectoryInfo dirInfo;

        public int nVertices;

        public bool isCacheMark = false;
        public String cacheMarkName;
        public bool isDeleted = false;
        public bool isLoaded = false;
        public bool isSelected = false;

        public unsafe void* pIFS = null;
        public double[] transform = { 1, 0, 0, 0,
                                      0, 1, 0, 0,
                                      0, 0, 1, 0,
                                      0, 0, 0, 1 };

        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern void HH_DisposeMPAIFS(void* ifs);

        unsafe public ScanFrame(DirectoryInfo _dirInfo)
        {
            dirInfo = _dirInfo;
            frameName = _dirInfo.Name;
        }
        /// <summary>
        /// Runs only when the pointer was set, so frames never loaded make no native call.
        /// </summary>
        unsafe ~ScanFrame()
        {
            if (pIFS != null)
                HH_DisposeMPAIFS(pIFS);
        }
        unsafe public void removeCache()
        {
            if (cacheMarkName != null && cacheMarkName != "")//if cache file exists, remove it
            {
                FileInfo markInfo = new FileInfo(cacheMarkName);
                // A missing mark file returns early, leaving cacheMarkName and isCacheMark
                // unchanged.
                if (!markInfo.Exists)
                    return;

                DirectoryInfo oldCacheDir = new DirectoryInfo(markInfo.DirectoryName);
                // Deletes the mark file's whole parent folder recursively, including any other
                // files in it.
                oldCacheDir.Delete(true);
            }
            cacheMarkName = "";
            isCacheMark = false;
        }
    }
}
