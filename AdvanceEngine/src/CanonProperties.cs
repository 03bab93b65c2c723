using System;
using System.Collections.Generic;
using EDSDKLib;

namespace AdvanceEngine
{
	/// <summary>
	/// Shutter speed, aperture, ISO, image quality and white balance of a Canon body. Each lookup
	/// maps the display string of a value the body currently allows to its EDSDK property code.
	/// </summary>
	internal class CanonProperties
	{
		internal string shutterSpeed, aperture, ISO, imageQuality, whiteBalance;
		/// <summary>Exposure time of the current shutter speed in milliseconds.</summary>
		internal float shutterSpeedTime;

		internal Dictionary<string, uint> m_UsableTVLookup = new Dictionary<string, uint>();
		internal Dictionary<string, uint> m_UsableAVLookup = new Dictionary<string, uint>();
		internal Dictionary<string, uint> m_UsableISOLookup = new Dictionary<string, uint>();
		internal Dictionary<string, uint> m_UsableImageQualityLookup = new Dictionary<string, uint>();
		internal Dictionary<string, uint> m_UsableWhiteBalanceLookup = new Dictionary<string, uint>();

		static readonly string[] qualityNames = { "Large Fine JPEG", "Medium Fine JPEG", "Small Fine JPEG" };
		static readonly string[] whiteBalanceNames = { "Auto", "Daylight", "Cloudy", "Tungsten", "Fluorescent", "Flash" };

		// Tv, Av and ISO codes step by 8 per full stop: Tv 0x38 is 1 s, Av 0x08 is f/1, ISO 0x48 is 100.
		static double TvSeconds(uint code) { return Math.Pow(2, (0x38 - (int)code) / 8.0); }
		static string TvName(uint code)
		{
			double t = TvSeconds(code);
			return t >= 1 ? t.ToString("0.#") + "\"" : "1/" + Math.Round(1 / t);
		}
		static string AvName(uint code) { return "f/" + Math.Pow(2, ((int)code - 0x08) / 16.0).ToString("0.#"); }
		static string ISOName(uint code) { return (100 * Math.Pow(2, ((int)code - 0x48) / 8.0)).ToString("0"); }
		static string IndexName(string[] names, uint code) { return code < names.Length ? names[code] : code.ToString(); }

		/// <summary>Reads the current values and the allowed ones of every property.</summary>
		internal void FillCameraProperties(IntPtr camera)
		{
			shutterSpeed = Fill(camera, EDSDK.PropID_Tv, m_UsableTVLookup, TvName);
			aperture = Fill(camera, EDSDK.PropID_Av, m_UsableAVLookup, AvName);
			ISO = Fill(camera, EDSDK.PropID_ISOSpeed, m_UsableISOLookup, ISOName);
			imageQuality = Fill(camera, EDSDK.PropID_ImageQuality, m_UsableImageQualityLookup, c => IndexName(qualityNames, c));
			whiteBalance = Fill(camera, EDSDK.PropID_WhiteBalance, m_UsableWhiteBalanceLookup, c => IndexName(whiteBalanceNames, c));
			uint tv;
			if (EDSDK.EdsGetPropertyData(camera, EDSDK.PropID_Tv, 0, out tv) == EDSDK.EDS_ERR_OK)
				shutterSpeedTime = (float)(TvSeconds(tv) * 1000);
		}

		static string Fill(IntPtr camera, uint propertyID, Dictionary<string, uint> lookup, Func<uint, string> name)
		{
			lookup.Clear();
			EDSDK.EdsPropertyDesc desc;
			if (EDSDK.EdsGetPropertyDesc(camera, propertyID, out desc) == EDSDK.EDS_ERR_OK)
				for (int i = 0; i < desc.NumElements; i++)
					lookup[name((uint)desc.PropDesc[i])] = (uint)desc.PropDesc[i];
			uint value;
			return EDSDK.EdsGetPropertyData(camera, propertyID, 0, out value) == EDSDK.EDS_ERR_OK ? name(value) : null;
		}

		/// <summary>Writes the code behind a display string; unknown strings change nothing.</summary>
		bool Set(IntPtr camera, uint propertyID, Dictionary<string, uint> lookup, string value)
		{
			uint code;
			if (value == null || !lookup.TryGetValue(value, out code))
				return false;
			if (EDSDK.EdsSetPropertyData(camera, propertyID, 0, sizeof(uint), code) != EDSDK.EDS_ERR_OK)
				return false;
			FillCameraProperties(camera);
			return true;
		}

		internal bool SetShutterSpeed(IntPtr camera, string value) { return Set(camera, EDSDK.PropID_Tv, m_UsableTVLookup, value); }
		internal bool SetAperture(IntPtr camera, string value) { return Set(camera, EDSDK.PropID_Av, m_UsableAVLookup, value); }
		internal bool SetISO(IntPtr camera, string value) { return Set(camera, EDSDK.PropID_ISOSpeed, m_UsableISOLookup, value); }
		internal bool SetImageQuality(IntPtr camera, string value) { return Set(camera, EDSDK.PropID_ImageQuality, m_UsableImageQualityLookup, value); }
		internal bool SetWhiteBalance(IntPtr camera, string value) { return Set(camera, EDSDK.PropID_WhiteBalance, m_UsableWhiteBalanceLookup, value); }

		/// <summary>Picks the allowed shutter speed nearest to the exposure time in milliseconds.</summary>
		internal bool SetExposureTime(IntPtr camera, float milliseconds)
		{
			string best = null;
			double bestDiff = double.MaxValue;
			foreach (var kv in m_UsableTVLookup)
			{
				double diff = Math.Abs(TvSeconds(kv.Value) * 1000 - milliseconds);
				if (diff < bestDiff) { bestDiff = diff; best = kv.Key; }
			}
			return SetShutterSpeed(camera, best);
		}
	}
}
