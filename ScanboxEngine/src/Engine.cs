/*
 * Exposes scanner control to scripts as static methods marked RegisterScriptMethod, plus an
 * internal helper that lists device serials. Each script method opens a Tracker over its arguments
 * and resolves an SBScanner through ScannerManager, by name or by serial. When the lookup fails,
 * it returns whatever Report.Error gives for ScannerNotFound. Otherwise it acts on the scanner and
 * returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Resources = Common.Resources;
using System.Xml.XPath;
using PluggableScannerBase;
using SBSDKNet;

namespace ScanboxEngine
{
	public static class Engine
	{

		/// <summary>
		/// Builds the list from the serial of each SBDeviceInfo that SB.getDeviceList reports for
		/// the given type, in list order; an empty device list yields an empty result.
		/// </summary>
		internal static List<UInt32> GetDeviceIds(SBScannerType type)
		{
			List<UInt32> deviceIds = new List<uint>();
			List<SBDeviceInfo> deviceList = SB.getDeviceList(type);
			for (int i = 0; i < deviceList.Count; i++)
			{
				int serial = deviceList[i].serial;
				// The int serial is reinterpreted as UInt32; in the default unchecked context a
				// serial of -1 would become 4294967295.
				deviceIds.Add((UInt32)serial);
			}

			return deviceIds;
		}

        [Category("Projector")]
        [Description("Sets the brightness of the projector for a specific scanner.")]
        [Parameter("scannerName", "The name of a scanner in the current calibration.", "\"AdvancePlugin::1\"")]
        [Parameter("brightness", "A brightness level from full black (0.0) to full white (1.0).", "0.85")]
        [RegisterScriptMethod]
        public static bool SetProjectorBrightness(string scannerName, float brightness)
        {
            // The using block disposes the Tracker on every exit path, including the early error
            // return.
            using (new Tracker(scannerName, brightness))
            {
                // The as cast yields null both when no scanner has that name and when the found
                // scanner is not an SBScanner, so both cases end in the same error.
                SBScanner scanner = ScannerManager.GetScannerByName(scannerName) as SBScanner;
                if (scanner == null)
                {
                    return Report.Error(Resources.Errors.ScannerNotFound, scannerName);
                }

                // Brightness is passed by ref between the bounds 0 and 1, so the value written
                // next is the adjusted one, not the raw script argument.
                Utility.Clamp(0f, ref brightness, 1f);
                // The brightness level is applied through the scanner's gamma property.
                scanner.gamma = brightness;
                return true;
            }
        }

		[Category("Scanner")]        
		[Description("Enter Trigger receiver mode")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of a scanner in the current calibration.", "44000")]
		public static bool EnterTriggerMode(int scannerSerial)
		{
			using (new Tracker(scannerSerial))
			{
				// Lookup is by serial here, so the int argument has to match a serial the manager
				// knows.
				SBScanner scanner = ScannerManager.GetScannerBySerial(scannerSerial) as SBScanner;

				if (scanner == null)
				{
					return Report.Error(Resources.Errors.ScannerNotFound, scannerSerial);
				}

				scanner.EnterTriggerMode();
				return true;
			}
		}

		[Category("Scanner")]
		[Description("Exit Trigger receiver mode")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of a scanner in the current calibration.", "44000")]
		public static bool ExitTriggerMode(int scannerSerial)
		{
			using (new Tracker(scannerSerial))
			{
				SBScanner scanner = ScannerManager.GetScannerBySerial(scannerSerial) as SBScanner;

				if (scanner == null)
				{
					return Report.Error(Resources.Errors.ScannerNotFound, scannerSerial);
				}

				scanner.ExitTriggerMode();
				return true;
			}
		}
	}
}
