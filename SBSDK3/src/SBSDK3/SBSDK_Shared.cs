/*
 * Declares the native SBSDK3 types and two SBSDKNet3 unmanaged handler types as empty structs
 * whose only fixed property is their byte size. Managed code can therefore hold typed pointers to
 * them and reserve or free blocks of the right size. The SBSDKNet3 wrapper classes store such
 * pointers as void* and cast them back to these types when they call native methods.
 * NativeCppClass marks each struct as a native C++ class, and UnsafeValueType asks the runtime to
 * add buffer-overrun checks for the structs that carry it.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SBSDK3
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal partial struct SBCalib
    {
        /// <summary>
        /// Runs only the native destructor on the given instance and frees nothing, so the caller
        /// still owns the 24-byte block and must release it separately.
        /// </summary>
        [SpecialName]
        public unsafe static void DestroyNative(SBCalib* native)
        {
            SBCalib.__dtor(native);
        }
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal partial struct ISBScanner
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct SBCaptureParams
    {
    }

    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 48)]
    internal struct SBDeviceInfo
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct SBDeviceList
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct SBErrorEventMessage
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct SBEventHandler
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct SBEventMessage
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct SBFace
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal partial struct SBImage
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct SBImageList
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct SBInputEventMessage
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 88)]
    internal partial struct SBMesh
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct SBProcessParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 56)]
    [NativeCppClass]
    internal struct SBScan
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct SBScanHandler
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    [UnsafeValueType]
    [NativeCppClass]
    internal struct SBString
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [NativeCppClass]
    [UnsafeValueType]
    internal partial struct SBTransform
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct SBUv
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [UnsafeValueType]
    internal struct SBVector
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct SBWhiteBalance
    {
    }
}

namespace SBSDKNet3
{
    /// <summary>
    /// Like the SBSDK3 structs, these declare no fields, so the Size value alone sets sizeof; it
    /// has to match the native object for pointer arithmetic and allocations through these types to
    /// stay correct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct CaptureHandler_Unmanaged
    {
    }

    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct EventHandler_Unmanaged
    {
    }
}
