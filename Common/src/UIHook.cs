/*
 * Binds exports of a native library with the cdecl convention: progress counters, a progress
 * message, an abort flag and a message callback. The abort property reads and writes the flag
 * through the pointer that the native export returns on each access, so managed and native code
 * share one byte. The callback registration stores the delegate in a static field before handing
 * it to native code.
 */
using System.Runtime.InteropServices;

namespace Common
{
	// C# interface to the Win32 UIHook DLL

	public class UIHook
	{
		///////////////////////////////////////////////////////////////////////////
		// enums/define (message type)

		public const int HOOK_MESSAGE_LOG	   = 0;
		public const int HOOK_MESSAGE_INFO	   = 1;
		public const int HOOK_MESSAGE_ERROR		= 2;
		public const int HOOK_MESSAGE_WARNING		= 3;

		///////////////////////////////////////////////////////////////////////////
		// declare the Win32 unmanaged DLL exports

		[DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
		unsafe internal static extern bool *HOOK_Abort();
		[DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
		public  static extern int HOOK_GetProgressCurrent();
		[DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
		public  static extern void HOOK_SetProgressCurrent(int i);
		[DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
		public  static extern int HOOK_GetProgressMax();
		[DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
		public  static extern void HOOK_SetProgressMax(int i);
		[DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
		public  static extern void HOOK_ResetProgress();
		[DllImport("LORBELIX3DViewer.dll", CallingConvention=CallingConvention.Cdecl)]
		public  static extern string HOOK_GetProgressMessage();
		/// <summary>
		/// EntryPoint maps this private method to the native export, leaving the plain name free
		/// for the public wrapper below.
		/// </summary>
		[DllImport("LORBELIX3DViewer.dll", EntryPoint="HOOK_SetMessageHandler", CallingConvention=CallingConvention.Cdecl)]
		private unsafe static extern void _HOOK_SetMessageHandler(
			HOOK_MessageHandler	messageHandler
		);

		///////////////////////////////////////////////////////////////////////////

		public static unsafe bool abort
		{
			get
			{
				// Reads the one byte at the returned address; any nonzero value counts as true,
				// not only 1.
				return ((*(byte*)HOOK_Abort())==0 ? false : true);
			}
			// Writes straight into the native flag, so native code sees the change with no further
			// call.
			set
			{
				*HOOK_Abort() = value;
			}
		}

		///////////////////////////////////////////////////////////////////////////

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]

		public delegate void HOOK_MessageHandler(
			int		type,	// message box type
			string	message	// message string
		);

		// API interface

		public static void HOOK_SetMessageHandler(
			HOOK_MessageHandler	messageHandler
		)
		{
			// Must keep a static reference to the messageHandler otherwise it gets removed
			MessageHandler = messageHandler;
			// Each call overwrites the field, so only the latest handler stays referenced from
			// managed code.
			_HOOK_SetMessageHandler(MessageHandler);
		}

		///////////////////////////////////////////////////////////////////////////

		// reference to message handler
		static HOOK_MessageHandler MessageHandler;
	}
}
