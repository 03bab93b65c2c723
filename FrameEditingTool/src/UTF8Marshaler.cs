using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FrameEditingTool
{
	/// <summary>
	/// Marshaler suitable for returning c# strings between .NET and native calls encoded as UTF8.
	/// </summary>
	public class UTF8Marshaler : ICustomMarshaler
	{
		/// <summary>
		/// One shared instance handed out by GetInstance; it keeps no per-call state, so sharing it
		/// across calls is fine.
		/// </summary>
		static UTF8Marshaler _instance;

		/// <summary>
		/// Converts a managed data object into its unmanaged equivalent (c# string to char *)
		/// </summary>
		/// <returns>The handle to the native string pointer</returns>
		/// <param name="managedObj">Managed object to convert.</param>
		public IntPtr MarshalManagedToNative(object managedObj)
		{
			if (managedObj == null)
				return IntPtr.Zero;

			if (!(managedObj is string))
				throw new MarshalDirectiveException("UTF8Marshaler must be used on a string.");

			byte[] utf8;
			var str = (string)managedObj;
			// Text that needs encoding is sent as UTF-8, other text in the ANSI code page, so the
			// native side receives both kinds of byte layout.
			if (Utf8.NeedsEncoding(str))
			{
				utf8 = (Encoding.UTF8.GetBytes(str));
			}
			else
			{
				utf8 = (Encoding.Default.GetBytes(str));
			}
			
			// One extra byte for the terminating zero written below; the block is released by
			// CleanUpNativeData through FreeHGlobal.
			IntPtr nativeData = Marshal.AllocHGlobal(utf8.Length + 1);
			Marshal.Copy(utf8, 0, nativeData, utf8.Length);
			Marshal.WriteByte(nativeData + utf8.Length, 0);
			return nativeData;
		}

		/// <summary>
		/// Converts an unmanaged data object into its managed equivalent (char * to c# string)
		/// </summary>
		/// <returns>The c# string.</returns>
		/// <param name="pNativeData">Native data handle.</param>
		public unsafe object MarshalNativeToManaged(IntPtr pNativeData)
		{
			if (pNativeData == IntPtr.Zero)
				return null;

			byte* walk = (byte*)pNativeData;

			// find the end of the string
			while (*walk != 0)
				walk++;
			// Byte count up to but not including the zero terminator; the terminator is left out
			// of the copy.
			int length = (int)(walk - (byte*)pNativeData);

			// should not be null terminated
			byte[] bytes = new byte[length];

			// copy the byte array
			Marshal.Copy(pNativeData, bytes, 0, length);

			// everything is converted to UTF-8
			return Encoding.UTF8.GetString(bytes);
		}

		public void CleanUpNativeData(IntPtr pNativeData)
		{
			Marshal.FreeHGlobal(pNativeData);
		}
		public void CleanUpManagedData(object managedObj)
		{ }
		/// <summary>
		/// -1 tells the runtime the native size is not fixed.
		/// </summary>
		public int GetNativeDataSize() { return -1; }


		/// <summary>
		/// Returns an instance of the marshaler
		/// </summary>
		/// <returns>The shared marshaler instance.</returns>
		/// <param name="cookie">Optional cookie to pass to the marshaler (unused)</param>
		public static ICustomMarshaler GetInstance(string cookie)
		{
			if (_instance == null)
				_instance = new UTF8Marshaler();
			
			
			
			return _instance;
		}


	}
}
