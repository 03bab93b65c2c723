using System;

namespace FrameEditingTool
{
	/// <summary>
	/// String extensions that allow us to convert text with Utf-8 to a proper encoded text and vice-a-versa
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>
		/// Converts from Utf-8 (as read by streams) to plain string
		/// </summary>
		public static string FromUtf8(this string str)
		{
			// Null passes through unchanged, as in Utf8.DecodeIfNeeded.
			return Utf8.DecodeIfNeeded(str);
		}

		/// <summary>
		/// Converts to Utf-8 if it contains extended Utf-8 characters
		/// </summary>
		public static string ToUtf8(this string str)
		{
			return Utf8.EncodeIfNeeded(str);
		}
	}
}
