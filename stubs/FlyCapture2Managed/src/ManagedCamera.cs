// Stand-in for FlyCapture2Managed (camera SDK): a connected camera. Its registers read 0 until
// written and keep what is written while the process runs; it has no data flash.
using System.Collections.Generic;

namespace FlyCapture2Managed
{
    public partial class ManagedCamera
    {
        static readonly Dictionary<ulong, uint> registers = new Dictionary<ulong, uint>();
        ManagedPGRGuid guid;

        /// <summary>
        /// Connect accepts any guid, null included, and never fails in this stub; FlyCapture2's
        /// Connect throws an FC2Exception when no camera answers to the guid.
        /// </summary>
        public void Connect(ManagedPGRGuid guid) { this.guid = guid; }

        public CameraInfo GetCameraInfo()
        {
            Check();
            return new CameraInfo { serialNumber = 14000001 + guid.index };
        }

        public uint ReadRegister(uint address)
        {
            uint[] v = new uint[1];
            ReadRegisterBlock(0, address, v);
            return v[0];
        }

        public void ReadRegisterBlock(ushort addressHigh, uint addressLow, uint[] buffer)
        {
            Check();
            for (int i = 0; i < buffer.Length; i++)
            {
                uint v;
                registers.TryGetValue(Address(addressHigh, addressLow, i), out v);
                buffer[i] = v;
            }
        }

        public void WriteRegisterBlock(ushort addressHigh, uint addressLow, uint[] buffer)
        {
            Check();
            for (int i = 0; i < buffer.Length; i++)
                registers[Address(addressHigh, addressLow, i)] = buffer[i];
        }

        ulong Address(ushort high, uint low, int i) { return ((ulong)guid.index << 48) | ((ulong)high << 32) | (low + (uint)i * 4); }

        void Check()
        {
            if (guid == null)
                throw new FC2Exception("Camera is not connected");
        }
    }
}
