using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Common.Resources;

namespace Common
{
    public static partial class Utf8
    {
        /// <summary>
        /// Decodes from UTF-8 if str doesn't appear to contain non-ascii characters
        /// </summary>
        public static string DecodeIfNeeded(string str)
        {
            if (str == null)
                return null;

            if (NeedsEncoding(str))
            {
                return str;
            }
            Decoder decoder = Encoding.UTF8.GetDecoder();

            // The exception fallback makes invalid UTF-8 throw, so the catch returns the input
            // unchanged instead of producing replacement characters.
            decoder.Fallback = DecoderFallback.ExceptionFallback;
            char[] chars = new char[str.Length];

            // Encoding with the ANSI code page recovers the bytes that EncodeIfNeeded stored as
            // chars.
            byte[] bytes = Encoding.Default.GetBytes(str);
            int bytesUsed;
            bool completed;
            int charsUsed = 0;
            try
            {
                decoder.Convert(bytes, 0, bytes.Length, chars, 0, chars.Length, true, out bytesUsed, out charsUsed, out completed);
            }
            catch { return str; }
            return new string(chars, 0, charsUsed);
        }

        /// <summary>
        /// encodes to UTF-8 if str doesn't appear to contain non-ascii characters
        /// </summary>
        public static string EncodeIfNeeded(string str)
        {
            if (str == null)
                return null;
            if (!NeedsEncoding(str))
            {
                return str;
            }

            // The result holds one char per UTF-8 byte as read in the ANSI code page. Encoding it
            // again with Encoding.Default gives back the UTF-8 bytes of str.
            return Encoding.Default.GetString(Encoding.UTF8.GetBytes(str));
        }
    }

	public class UTF8Marshaler : ICustomMarshaler
	{
        private static UTF8Marshaler instance;

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
                return IntPtr.Zero;

            if (!(managedObj is string))
                throw new MarshalDirectiveException("UTF8Marshaler must be used on a string.");

            // not null terminated
            var str = managedObj as string;

            byte[] buffer;
            // When NeedsEncoding is true the string is sent as UTF-8; otherwise it is sent in the
            // ANSI code page.
            if (Utf8.NeedsEncoding(str))
            {
                buffer = Encoding.UTF8.GetBytes(str);
            }
            else
            {
                buffer = Encoding.Default.GetBytes(str);
            }

            // Allocate native buffer memory
            var nativeData = Marshal.AllocHGlobal(buffer.Length + 1);

            // Copy buffer into native memory
            Marshal.Copy(buffer, 0, nativeData, buffer.Length);

            // write the terminating null
            Marshal.WriteByte(nativeData + buffer.Length, 0);

            // The caller owns this memory until CleanUpNativeData frees it with FreeHGlobal.
            return nativeData;
        }

        public unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return null;

            // The native data must be null-terminated, because this walk has no length bound.
            var walk = (byte*)pNativeData;

            // find the end of the string
            while (*walk != 0)
                walk++;

            int length = (int)(walk - (byte*)pNativeData);

            var data = new byte[length];
            Marshal.Copy(pNativeData, data, 0, length);

            // should not be null terminated
            string theStr = UTF8Encoding.UTF8.GetString(data);
            return theStr;
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            // Free native memory
            Marshal.FreeHGlobal(pNativeData);
        }

        public void CleanUpManagedData(object managedObj)
        {
            // Do nothing
        }

        public int GetNativeDataSize()
        {
            return -1; // The size isn't a fixed number of bytes
        }

        /// <summary>
        /// One shared instance is returned, and the cookie is ignored.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (instance == null)
                instance = new UTF8Marshaler();
            return instance;
        }
    }

    public class UTF8ArrayMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Each native array pointer maps to its element buffers so that CleanUpNativeData can free
        /// all of them.
        /// </summary>
        private static Dictionary<IntPtr, List<IntPtr>> _dataPtrLookup = new Dictionary<IntPtr, List<IntPtr>>();

        public unsafe IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
                return IntPtr.Zero;

            if (!(managedObj is string[]))
                throw new MarshalDirectiveException("UTF8ArrayMarshaler can only be used on string[].");

            // not null terminated
            var strs = managedObj as string[];

            // Allocate array
            var nativeArray = Marshal.AllocHGlobal(strs.Length * sizeof(byte*));
            var pArr = (byte**)nativeArray.ToPointer();

            var ptrs = new List<IntPtr>();

            for (int i = 0; i < strs.Length; ++i)
            {
                if (strs[i] == null)
                {
                    // Null elements become null pointers and get no buffer.
                    pArr[i] = null;
                }
                else
                {
                    // Determine bytes needed to represent UTF-8 data
                    byte[] buffer;

                    if (Utf8.NeedsEncoding(strs[i]))
                    {
                        buffer = Encoding.UTF8.GetBytes(strs[i]);
                    }
                    else
                    {
                        buffer = Encoding.Default.GetBytes(strs[i]);
                    }

                    // Allocate native buffer memory
                    var nativeData = Marshal.AllocHGlobal(buffer.Length + 1);

                    // Copy buffer into native memory
                    Marshal.Copy(buffer, 0, nativeData, buffer.Length);

                    // write the terminating null
                    Marshal.WriteByte(IntPtr.Add(nativeData, buffer.Length), 0);

                    pArr[i] = (byte*)nativeData.ToPointer();
                    ptrs.Add(nativeData);
                }
            }

            lock (_dataPtrLookup) _dataPtrLookup.Add(nativeArray, ptrs);

            return nativeArray;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            throw new MarshalDirectiveException("UTF8ArrayMarshaler does not support conversion from native to managed.");
        }



        /// <summary>
        /// Accepts only pointers returned by MarshalManagedToNative. Any other
        /// pointer makes the lookup throw KeyNotFoundException.
        /// </summary>
        public void CleanUpNativeData(IntPtr pNativeData)
        {
            // IntPtr.Zero from a null array has nothing to free.
            if (pNativeData == IntPtr.Zero)
                return;
            // Free ptr to each element
            List<IntPtr> ptrs;
            lock (_dataPtrLookup)
            {
                ptrs = _dataPtrLookup[pNativeData];
                _dataPtrLookup.Remove(pNativeData);
            }
            foreach (var ptr in ptrs)
            {
                Marshal.FreeHGlobal(ptr);
            }

            // Free native memory
            Marshal.FreeHGlobal(pNativeData);
        }

        public void CleanUpManagedData(object managedObj)
        {
            // Do nothing
        }

        public int GetNativeDataSize()
        {
            return -1; // The size isn't a fixed number of bytes
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The runtime keeps an instance it gets here for later calls from any thread (a call may be cleaned up by
            // another instance than marshaled it), so the pointer map is one for all and locked.
            return new UTF8ArrayMarshaler();
        }
    }

}
