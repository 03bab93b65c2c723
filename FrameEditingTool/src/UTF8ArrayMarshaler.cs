/*
 * Marshals a managed string[] to native code as an array of pointers to null-terminated byte
 * strings. MarshalManagedToNative allocates the pointer array and one block per string, recording
 * the string blocks in _dataPtrLookup under the array's address. CleanUpNativeData uses that
 * record to free them, and native-to-managed conversion throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace FrameEditingTool
{
    public class UTF8ArrayMarshaler : ICustomMarshaler
    {
        private Dictionary<IntPtr, List<IntPtr>> _dataPtrLookup = new Dictionary<IntPtr, List<IntPtr>>();

        public unsafe IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
                return IntPtr.Zero;

            if (!(managedObj is string[]))
                throw new MarshalDirectiveException("UTF8ArrayMarshaler can only be used on string[].");

            var strArray = (string[])managedObj;

            // One pointer slot per element, so three strings in a 64-bit process take 24 bytes.
            var ptrArray = Marshal.AllocHGlobal(strArray.Length * sizeof(byte*));
            unsafe
            {
                var byteArray = (byte**)ptrArray.ToPointer();
                var listPtrs = new List<IntPtr>();

                for (int i = 0; i < strArray.Length; ++i)
                {
                    // A null element becomes a null pointer and gets no block, so nothing is
                    // recorded for it.
                    if (strArray[i] == null)
                    {
                        byteArray[i] = null;
                        continue;
                    }

                    byte[] utf8Bytes;
                    // UTF-8 is used only when the ANSI code page cannot round-trip the string;
                    // otherwise the ANSI bytes are sent, so the native side receives either
                    // encoding.
                    if (Utf8.NeedsEncoding(strArray[i]))
                    {
                        utf8Bytes = (Encoding.UTF8.GetBytes(strArray[i]));
                    }
                    else
                    {
                        utf8Bytes = (Encoding.Default.GetBytes(strArray[i]));
                    }
                    // One extra byte holds the terminator written below, so "abc" takes 4 bytes.
                    var strPtr = Marshal.AllocHGlobal(utf8Bytes.Length + 1);

                    Marshal.Copy(utf8Bytes, 0, strPtr, utf8Bytes.Length);
                    Marshal.WriteByte(IntPtr.Add(strPtr, utf8Bytes.Length), 0);

                    byteArray[i] = (byte*)strPtr.ToPointer();

                    listPtrs.Add(strPtr);
                }
                _dataPtrLookup.Add(ptrArray, listPtrs);
            }

            return ptrArray;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            throw new MarshalDirectiveException("UTF8ArrayMarshaler does not support conversion from native to managed.");
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            // The indexer throws KeyNotFoundException for a pointer not made by this instance;
            // IntPtr.Zero from a null array has nothing to free.
            if (pNativeData == IntPtr.Zero)
                return;
            var listPtrs = _dataPtrLookup[pNativeData];
            foreach (var ptr in listPtrs)
            {
                Marshal.FreeHGlobal(ptr);
            }
            // The string blocks are freed first, since their addresses are known only through the
            // record kept for this array.
            Marshal.FreeHGlobal(pNativeData);

            _dataPtrLookup.Remove(pNativeData);
        }

        public void CleanUpManagedData(object managedObj)
        { }

        public int GetNativeDataSize()
        { return -1; }

        /// <summary>
        /// Returns a new instance on every call and ignores the cookie, unlike the shared instance
        /// in UTF8Marshaler.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            return new UTF8ArrayMarshaler();
        }
    }
}
