using Common;
using Resources = Common.Resources;

namespace GocatorEngine
{
	/// <summary>
	/// Script-facing entry points for a single scanner looked up by name. Each method opens a
	/// Tracker over its arguments, sets its out values to defaults before any early return, and
	/// reports failures through Report.Error, whose result becomes the method's return value.
	/// </summary>
	public static class Engine
	{
		#region Scanner Status

		/// <summary>
		/// Codes returned by CheckScanner. Scripts compare against these numbers, so the values
		/// must stay the same as those listed in its Returns text.
		/// </summary>
		private const int SCANNER_STATUS_OK = 0;
		private const int SCANNER_STATUS_NOT_FOUND = -1;
		private const int SCANNER_STATUS_NOT_DISCOVERED = -2;
		private const int SCANNER_STATUS_NETWORK_ERROR = -3;
		private const int SCANNER_STATUS_UPDATE_REQUIRED = -4;
		private const int SCANNER_STATUS_UNSUPPORTED_MODEL = -5;

		#endregion

		#region Methods - Configuration
		
		/// <summary>
		/// Updates the scanner using the firmware file at the specified path.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <param name="firmwarePath">
		///		The path to the firmware file. For example, "C:\\firmware\\upgrade.dat".
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful.
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Parameter("firmwarePath", "The path to the firmware file.", @"C:\firmware\upgrade.dat")]
		[Returns("true if successful, false if unsuccessful.")]
		[Description("Updates the scanner using the firmware file at the specified path.")]
		static public bool UpdateScanner(string scannerName, string firmwarePath)
		{
			// The path arrives from the script in UTF-8 form and is converted before it is logged
			// or opened. AutoUpdateScanner sends its built path through here as well.
			firmwarePath = firmwarePath.FromUtf8();

			using (new Tracker(scannerName, firmwarePath))
			{
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);
				// Firmware is only pushed to a scanner that reports itself maintainable.
				// IsUpdateRequired and CheckScanner use the same test to detect a scanner that
				// still needs an update.
				if (!scanner.IsMaintainable())
					return Report.Error(Resources.Errors.UI_ScannerNotConnected, scanner.ScannerName);

				UpgradeJob job = new UpgradeJob(scanner, firmwarePath);
				// Runs the upgrade under the progress UI. Success is judged only from job.result
				// after the job returns.
				Utility.ProcessingProgress.perform(job);
				if (!job.result)
					return Report.Error(Resources.Errors.UpgradeFailed);
				return Report.Success(Resources.Messages.UpdateSuccessful);
			}
		}

		/// <summary>
		/// Changes the network address of the scanner.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <param name="ipAddress">
		///		A network IP address. For example, "192.168.61.51".
		/// </param>
		/// <param name="subnetMask">
		///		A network subnet mask. For example, "255.0.0.0".
		/// </param>
		/// <param name="gateway">
		///		A network gateway IP address. For example, "192.168.61.1".
		/// </param>
		/// <param name="useDHCP">
		///		Set to true to enable DHCP on the scanner (useful when the scanner is connected to a router, for example), or false to use a static IP.
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful.
		/// </returns>
		[Category("Networking")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Parameter("ipAddress", "A network IP address.", @"192.168.61.51")]
		[Parameter("subnetMask", "A network subnet mask.", @"255.0.0.0")]
		[Parameter("gateway", "A network gateway IP address.", @"192.168.61.1")]
		[Parameter("useDHCP", "Set to true to enable DHCP on the scanner (useful when the scanner is connected to a router, for example), or false to use a static IP.", @"false")]
		[Returns("true if successful, false if unsuccessful.")]
		[Description("Changes the network address of the scanner.")]
		static public bool SetScannerAddress(string scannerName, string ipAddress, string subnetMask, string gateway, bool useDHCP)
		{
			using (new Tracker(scannerName, ipAddress, subnetMask, gateway, useDHCP))
			{
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				// DHCP and the static address fields are all sent together in one NetworkInfo. The
				// job decides how useDHCP is applied.
				GocatorScanner.NetworkInfo networkInfo = new GocatorScanner.NetworkInfo();
				networkInfo.IPAddress = ipAddress;
				networkInfo.SubnetMask = subnetMask;
				networkInfo.Gateway = gateway;
				networkInfo.UseDHCP = useDHCP;

				NetworkJob job = new NetworkJob(scanner, networkInfo);
				Utility.ProcessingProgress.perform(job);
				if (!job.result)
					return Report.Error(Resources.Errors.NetworkApplyFailed);
				return Report.Success(Resources.Messages.NetworkApplySuccessful);
			}
		}

		/// <summary>
		/// Gets the network address of the scanner.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful, as well as the IP address, subnet mask, gateway, and DHCP state (true/false).
		/// </returns>
		[Category("Networking")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if successful, false if unsuccessful, as well as the IP address, subnet mask, gateway, and DHCP state (true/false).")]
		[Description("Changes the network address of the scanner.")]
		static public bool GetScannerAddress(string scannerName, out string ipAddress, out string subnetMask, out string gateway, out bool useDHCP)
		{
			using (new Tracker(scannerName))
			{
				// The outs are given empty values first so the not-found return leaves them
				// assigned.
				ipAddress = string.Empty;
				subnetMask = string.Empty;
				gateway = string.Empty;
				useDHCP = false;

				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				GocatorScanner.NetworkInfo networkInfo = new GocatorScanner.NetworkInfo();
				// The Boolean result of GetNetworkInfo is ignored here, so success is reported
				// even when it returns false, and the outs then hold whatever networkInfo
				// contains.
				scanner.GetNetworkInfo(out networkInfo);

				ipAddress = networkInfo.IPAddress;
				subnetMask = networkInfo.SubnetMask;
				gateway = networkInfo.Gateway;
				useDHCP = networkInfo.UseDHCP;
				return Report.Success();
			}
		}

		/// <summary>
		/// Automatically configures the network address of the scanner (and network adapter, if necessary).
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful.
		/// </returns>
		[Category("Networking")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if successful, false if unsuccessful.")]
		[Description("Automatically configures the network address of the scanner (and network adapter, if necessary).")]
		static public bool AutoConfigureNetwork(string scannerName)
		{
			using (new Tracker(scannerName))
			{
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				AutoConfigureJob job = new AutoConfigureJob(scanner);
				Utility.ProcessingProgress.perform(job);
				if (!job.result)
					return Report.Error(Resources.Errors.NetworkApplyFailed);
				return Report.Success(Resources.Messages.NetworkApplySuccessful);
			}
		}

		#endregion
		
		#region Methods - Calibration

		/// <summary>
		/// Captures a calibration image.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful.
		/// </returns>
		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if successful, false if unsuccessful.")]
		[Description("Captures a calibration image.")]
		static public bool CaptureCalibrationImage(string scannerName, out int imageID)
		{
			using (new Tracker(scannerName))
			using (new Report.Quiet())
			{
				// -1 is the image ID when no scanner is found.
				imageID = -1;
				PluggableScannerBase.Scanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);
				// Existing calibration is deleted before a new image is captured, so the scanner
				// stays uncalibrated until Calibrate runs again, whether or not this capture
				// succeeds.
				scanner.DeleteCalibration();

				PluggableScannerBase.LensScanJob job = new PluggableScannerBase.LensScanJob(scanner);
				Utility.ProcessingProgress.perform(job, Resources.Messages.UI_Calibration, string.Format(Resources.Messages.UI_CapturingCalibrationImage, scanner.ScannerName));
				// The image ID is copied before result is checked, so a failed capture can still
				// hand back the ID the job set.
				imageID = job.imageID;
				if (!job.result)
				{
					Report.Warning(Resources.Warnings.CornerFail);
				}
				// The scanner is saved on both outcomes, which keeps the deleted calibration and
				// any captured image on disk.
				scanner.Save();

				return job.result;
			}
		}

		/// <summary>
		/// Deletes a calibration image.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful.
		/// </returns>
		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if successful, false if unsuccessful.")]
		[Description("Captures a calibration image.")]
		static public bool DeleteCalibrationImage(string scannerName, int imageID)
		{
			using (new Tracker(scannerName, imageID))
			using (new Report.Quiet())
			{
				PluggableScannerBase.Scanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);
				scanner.DeleteLensImage(imageID);
				// Listeners are told a calibration image was removed before the scanner state is
				// saved. The method returns true without checking whether the ID existed.
				EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Delete, scanner.scannerID);
				scanner.Save();

				return true;
			}
		}

		/// <summary>
		/// Calibrates a scanner based on its calibration images.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful.
		/// </returns>
		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if successful, false if unsuccessful.")]
		[Description("Calibrates a scanner based on its calibration images.")]
		static public bool Calibrate(string scannerName)
		{
			using (new Tracker(scannerName))
			{
				// A missing scanner fails here with no error report, unlike the configuration
				// methods.
				PluggableScannerBase.Scanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return false;

				// Quiet mode wraps the overload so its progress job runs without report messages.
				// The calibrator it produces is thrown away.
				using (new Report.Quiet())
				{
					PluggableScannerBase.Calibrator calibrator = null;
					if (!Calibrate(scannerName, out calibrator))
						return false;
					return true;
				}
			}
		}
		/// <summary>
		/// Overload for callers that need the calibrator. calibrator stays null when the scanner is
		/// missing, and keeps whatever scanner.Calibrate set even if the job reports failure.
		/// </summary>
		static public bool Calibrate(string scannerName, out PluggableScannerBase.Calibrator calibrator)
		{
			using (new Tracker(scannerName))
			{
				calibrator = null;
				var scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return false;

				// A lambda cannot assign an out parameter, so a local captures the calibrator and
				// is copied out after the job finishes.
				PluggableScannerBase.Calibrator calibratorTmp = null;
				var job = new GenericJob<bool>(() =>
				{
					return scanner.Calibrate(out calibratorTmp);
				});
				Utility.ProcessingProgress.perform(job, Resources.Messages.UI_Calibration, Resources.Messages.CalibratingGeometry);
				calibrator = calibratorTmp;
				return job.result;
			}
		}

		#endregion
		
		#region Methods - Maintenance
		
		/// <summary>
		/// Gets the firmware version of the scanner.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful, as well as the firmware version of the scanner.
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if successful, false if unsuccessful, as well as the firmware version of the scanner.")]
		[Description("Gets the firmware version of the scanner.")]
		static public bool GetFirmwareVersion(string scannerName, out string firmwareVersion)
		{
			using (new Tracker(scannerName))
			{
				firmwareVersion = "0.0.0.0";
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				var health = scanner.Health;
				// A null Health is treated as a failed connection, not a missing scanner.
				if (health == null)
				{
					return Report.Error(Resources.Errors.ScannerConnectFailed, scannerName);
				}
				firmwareVersion = health.FirmwareVersion;

				return Report.Success();
			}
		}

		/// <summary>
		/// Determines whether or not the scanner firmware needs to be updated.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if the scanner is connected and needs a firmware update. false in all other cases.
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if the scanner is connected and needs a firmware update. false in all other cases.")]
		[Description("Determines whether or not the scanner firmware needs to be updated.")]
		static public bool IsUpdateRequired(string scannerName)
		{
			using (new Tracker(scannerName))
			{
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				// True only for a scanner that is maintainable but cannot connect normally. A
				// connected scanner always gives false.
				return (scanner.IsMaintainable() && !scanner.IsConnected());
			}
		}

		/// <summary>
		/// Updates to the latest scanner firmware included with this software distribution.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if successful, false if unsuccessful.
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if successful, false if unsuccessful.")]
		[Description("Updates to the latest scanner firmware included with this software distribution.")]
		static public bool AutoUpdateScanner(string scannerName)
		{
			using (new Tracker(scannerName))
			{
				// The firmware file is looked for next to the calling assembly, under the name in
				// the settings.
				string path = System.IO.Path.Combine(Paths.CallingAssemblyPath(), GocatorEngine.Properties.Settings.Default._UpgradeFileName);
				return UpdateScanner(scannerName, path);
			}
		}

		/// <summary>
		/// Gets the internal model name of a scanner.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if the scanner exists, false if the scanner does not exist, as well as the model name of the scanner.
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if the scanner exists, false if the scanner does not exist, as well as the model name of the scanner.")]
		[Description("Gets the internal model name of a scanner.")]
		static public bool GetScannerModel(string scannerName, out string scannerModel)
		{
			using (new Tracker(scannerName))
			{
				scannerModel = string.Empty;
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				scannerModel = scanner.Model;

				return Report.Success();
			}
		}

		/// <summary>
		/// Gets comprehensive details regarding the current state of the scanner.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if the scanner exists, false if the scanner does not exist, as well as the following details: temperature (degrees C), memory used (bytes), memory capacity (bytes), storage used (bytes), storage capacity  (bytes), CPU used (%), netOutUsed, netOutCapacity, uptime (seconds), current state (1: Conflict, 2: Ready, 3: Running), camera frame error count, camera frame drop count, messageInDrops, and messageOutDrops.
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if the scanner exists, false if the scanner does not exist, as well as the following details: temperature (degrees C), memory used (bytes), memory capacity (bytes), storage used (bytes), storage capacity  (bytes), CPU used (%), netOutUsed, netOutCapacity, uptime (seconds), current state (1: Conflict, 2: Ready, 3: Running), camera frame error count, camera frame drop count, messageInDrops, and messageOutDrops.")]
		[Description("Gets comprehensive details regarding the current state of the scanner.")]
		static public bool GetScannerHealth(string scannerName, out double temperature, out double memoryUsed, out double memoryCapacity, out double storageUsed, out double storageCapacity, out double cpuUsed, out double netOutUsed, out double netOutCapacity, out double uptime, out string currentState, out uint[] cameraErrorCount, out uint[] cameraDropCount, out uint messageInDrops, out uint messageOutDrops)
		{
			using (new Tracker(scannerName))
			{
				// Every out is given a neutral value so each early return leaves all fourteen
				// assigned. The state string and count arrays stay null on failure.
				temperature = 0.0;
				memoryUsed = 0.0;
				memoryCapacity = 0.0;
				storageUsed = 0.0;
				storageCapacity = 0.0;
				cpuUsed = 0.0;
				netOutUsed = 0.0;
				netOutCapacity = 0.0;
				uptime = 0.0;
				currentState = null;
				cameraErrorCount = null;
				cameraDropCount = null;
				messageInDrops = 0;
				messageOutDrops = 0;

				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				GocatorScanner.SensorHealth status = scanner.Health;
				if (status == null)
					return Report.Error(Resources.Errors.ScannerConnectFailed, scannerName);
				temperature = status.Temperature;
				memoryUsed = status.MemoryUsed;
				memoryCapacity = status.MemoryCapacity;
				storageUsed = status.StorageUsed;
				storageCapacity = status.StorageCapacity;
				cpuUsed = status.CpuUsed;
				netOutUsed = status.NetOutUsed;
				netOutCapacity = status.NetOutCapacity;
				uptime = status.Uptime;
				currentState = status.CurrentState;
				cameraErrorCount = status.CameraErrorCount;
				cameraDropCount = status.CameraDropCount;
				messageInDrops = status.MessageInDrops;
				messageOutDrops = status.MessageOutDrops;
				return Report.Success();
			}
		}

		/// <summary>
		/// Checks the connection state of the scanner.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		0 = OK, -1 = Scanner Not Found, -2 = Scanner Not Discovered, -3 = Network Configuration Required, -4 = Firmware Update Required, -5 = Model Unsupported
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("0 = OK, -1 = Scanner Not Found, -2 = Scanner Not Discovered, -3 = Network Configuration Required, -4 = Firmware Update Required, -5 = Model Unsupported")]
		[Description("Determines whether or not the scanner firmware needs to be updated.")]
		static public int CheckScanner(string scannerName)
		{
			using (new Tracker(scannerName))
			{
				// Checks run in order of priority. Only the not-found case reports an error; the
				// others below report warnings, apart from the unsupported model, which reports
				// nothing.
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
				{
					Report.Error(Resources.Errors.ScannerNotFound, scannerName);
					return SCANNER_STATUS_NOT_FOUND;
				}

				if (scanner.IsConnected())
					return SCANNER_STATUS_OK;

				// A scanner that is not connected is tried once more before any failure is
				// diagnosed. A successful reconnect counts as OK.
				if (scanner.Connect())
					return SCANNER_STATUS_OK;

				// A blank model means the model is unknown, so the support check runs only when a
				// model name has been read.
				if (!string.IsNullOrWhiteSpace(scanner.Model) && !scanner.IsModelSupported())
					return SCANNER_STATUS_UNSUPPORTED_MODEL;

				if (scanner.IsMaintainable())
				{
					Report.Warning(Resources.Warnings.FirmwareUpdateRequired);
					return SCANNER_STATUS_UPDATE_REQUIRED;
				}

				GocatorScanner.NetworkInfo networkInfo;
				// Network info can be read but there is still no connection, which points to an
				// address mismatch rather than an absent scanner.
				if (scanner.GetNetworkInfo(out networkInfo))
				{
					Report.Warning(Resources.Warnings.NetworkConfigurationRequired);
					return SCANNER_STATUS_NETWORK_ERROR;
				}

				Report.Warning(Resources.Warnings.ScannerNotDiscovered);
				return SCANNER_STATUS_NOT_DISCOVERED;
			}
		}

		/// <summary>
		/// Gets the internal option code of a scanner.
		/// </summary>
		/// <param name="scannerName">
		///		The name of the scanner. For example, GetScannerNameFromIndex(0).
		/// </param>
		/// <returns>
		///		Returns true if the scanner exists, false if the scanner does not exist, as well as the option code of the scanner.
		/// </returns>
		[Category("Configuration")]
		[RegisterScriptMethod]
		[Parameter("scannerName", "The name of the scanner.", "GetScannerNameFromIndex(0)")]
		[Returns("true if the scanner exists, false if the scanner does not exist, as well as the option code of the scanner.")]
		[Description("Gets the internal option code of a scanner.")]
		static public bool GetScannerOptionCode(string scannerName, out int optionCode)
		{
			using (new Tracker(scannerName))
			{
				// -1 is the option code returned when the scanner is not found.
				optionCode = -1;
				GocatorScanner scanner = PluggableScannerBase.ScannerManager.GetScannerByName(scannerName) as GocatorScanner;
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				optionCode = scanner.OptionCode;
				return Report.Success();
			}
		}

		#endregion
	}
}
