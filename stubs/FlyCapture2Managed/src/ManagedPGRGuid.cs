// Stand-in for FlyCapture2Managed (camera SDK): the identifier of a found camera.
namespace FlyCapture2Managed
{
    public partial class ManagedPGRGuid
    {
        internal readonly uint index;
        internal ManagedPGRGuid(uint index) { this.index = index; }
    }
}
