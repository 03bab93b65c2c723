using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// The native viewer's coordinate tool: moves and turns the selected groups in the 3-D view (TransformCtrl).
    /// Axis is 0, 1 or 2 for X, Y, Z; angles are in radians; x, y are view pixels.
    /// </summary>
    public static class D3DCoordinate
    {
        private const string SLPDLLNAME = "LORBELIX3DViewer.dll";

        /// <summary>The kinds of measuring entity the viewer draws; the project keeps its entities by these.</summary>
        public enum RenderEntityType { RET_PLANE, RET_CIRCLE }

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_TranslateGroupMatrix(float x, float y, float z);
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_RotateGroupMatrix(int axis, float radian);
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_TranslateMesh(float x, float y, float z, bool moveCenter);
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_ResetTranslation();
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_ResetRotation();
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_GetCurrentMeshCenterPoint([In, Out] float[] point);
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_LocalSpacCenterMatcheMeshCenter();
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_LocalSpaceCenterMatchBoundingBoxCenter();
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_LocalSpaceCenterMatchWorldCenter();
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_SelectedPointToMeshCenter(int x, int y);
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CO_SelectedPointToMakeAxis(int axis, int x, int y);
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CO_SelectedRegionToMakeAxis(int axis,
            [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(UTF8Marshaler))] string groupID);
    }
}
