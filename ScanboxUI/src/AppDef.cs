using PluggableScannerBase;

namespace ScanboxUI
{
    /// <summary>
    /// The cameras the live view shows, by their index in the scanner (PluggableScannerBase.CAMERA): the first scan
    /// camera, which shows the hand-scan preview, and the texture (visible light) camera.
    /// </summary>
    internal static class AppDef
    {
        public enum CameraType
        {
            CT_PREVIEW = CAMERA.CAM1,
            CT_VIS = CAMERA.TEXTURE,
        }
    }
}
