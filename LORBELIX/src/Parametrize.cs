/*
 * Declares the native PAR_Parametrize import, which takes UTF-8 input and output IFS file names
 * and reads its result as a one-byte bool, matching a C++ bool return.
 */
using System.Runtime.InteropServices;

namespace LORBELIX
{
    internal class Parametrize
    {
//bool PAR_Parametrize(std::string& inIFSFilename,std::string& outIFSFilename);
        [DllImport("LORBELIX3DViewer.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        internal static extern bool PAR_Parametrize([MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string a_IFSInName,
                                                    [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(Common.UTF8Marshaler))] string a_IFSOutName);
    }
}
