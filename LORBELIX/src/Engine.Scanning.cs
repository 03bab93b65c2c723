/*
 * Exposes script-registered static commands for the engine's scanner set. They list scanner IDs
 * from the loaded plugins; add, remove, rename and enable scanners; import scanners from 7z
 * archives and export them; and run per-scanner pattern, video, exposure and calibration-test
 * commands. Most methods look up a Scanner through ScannerManager by name or ID, act on it,
 * persist with ScannerManager.Save and raise an EngineHandler event so listeners refresh. Long
 * tasks run as jobs through processingProgress.perform, and each job's result is read only after
 * perform returns. An import passes from ImportScannerFromFile to ImportScanner to ExtractScanner,
 * and the scanner is registered only after its archive has been validated and extracted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using SevenZip;

using Common;

using PluggableScannerBase;

using CommonUI;
using Resources = Common.Resources;

namespace LORBELIX
{
	[System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true, StripAfterObfuscation = true)]
	static partial class Engine
	{
		private static Action cb_AcquireImage;
		private static Action cb_hdrCalibration;
		private static Func<int> cb_hdrCalibrationFromIndex;
		private static Action cb_additionalCalibration;
		private static Func<bool> cb_rectifyReinitializationNeeded;

		#region Scanners
		[ReturnsAttribute("A list of scanner IDs.")]
		[Category("Calibrating")]
		[Description("Gets a list of all available scanner IDs.")]
		[RegisterScriptMethod]
		public static List<string> GetScannerIDs()
		{
			// Flattens the scanner IDs of every plugin into one list. Plugins whose scannerIDs is
			// null add nothing, so an empty list means no plugin offers scanners.
			List<string> scannerIDs = new List<string>();

			List<Plugin> pluginList = PluginManagerBase<Plugin>.GetPluginList();

			foreach (var plugin in pluginList)
			{
				if (plugin.scannerIDs != null)
				{
					foreach (var ID in plugin.scannerIDs)
						scannerIDs.Add(ID);
				}
			}
			return scannerIDs;
		}

		[ReturnsAttribute("True if scanner was added successfully, along with the name of the scanner added.")]
		[Description("Adds a scanner by a given type.")]
		[Parameter("scannerType", "The type of the scanner. Current valid values are \"HDI\" or \"HDI Advance\".", "\"HDI\"")]
		[Parameter("serialNumber", "The serial number of the scanner.", "12078")]
		[RegisterScriptMethod]
		[Category("Calibrating")]
		public static bool AddScannerByType(string scannerType, string serialNumber, out string scannerName)
		{
			// The out name starts empty so every early return leaves it defined, including a
			// failed add or a missing scanner afterward.
			scannerName = String.Empty;
			if (String.IsNullOrWhiteSpace(scannerType))
			{
				return false;
			}
			if (String.IsNullOrWhiteSpace(serialNumber))
			{
				return false;
			}
			
			List<Plugin> pluginList = PluginManagerBase<Plugin>.GetPluginList();

			foreach (var plugin in pluginList)
			{
				// The type is matched case-insensitively against each plugin's friendlyID. The
				// first match decides the outcome, and no later plugin is tried even if the add
				// fails.
				if (plugin.friendlyID.Equals(scannerType, StringComparison.OrdinalIgnoreCase))
				{
					// Scanner IDs take the form pluginID, then "::", then the serial number. For
					// example, plugin "P" with serial "12078" gives "P::12078".
					string scannerID = plugin.pluginID + "::" + serialNumber;
					bool success = AddScanner(scannerID);
					if (success)
					{
						Scanner scanner = ScannerManager.GetScannerByID(scannerID);
						if (scanner != null)
						{
							scannerName = scanner.ScannerName;
						}
					}
					// The name is filled only when the add succeeded and the new scanner can be
					// found by its ID.
					return success;
				}
			}
			
			return false;
		}

		[Description("Adds a scanner.")]
		[Category("Calibrating")]
		[ReturnsAttribute("True if scanner was added successfully.")]
		[Parameter("scannerID", "The ID of the scanner.", "GetScannerIDs()[0]")]
		[RegisterScriptMethod]
		public static bool AddScanner(string scannerID)
		{
			// The Tracker is disposed when the block ends, so each early Report.Error return
			// passes through its disposal too.
			using(Tracker T = new Tracker(scannerID))
			{
				var pluginID = PluginUtils.parsePluginID(scannerID);
				
				// check if the scanner is an advance scanner and check if the license supports it
				if (pluginID.Contains("Advance"))
				{
					// The count starts at 1 to include the scanner being added, and only existing
					// scanners with exactly the same plugin ID are counted. With a license for 2,
					// one existing scanner gives 2 and passes, while two existing scanners give 3
					// and fail.
					int numAdvanceScanners = 1;
					foreach (var existingScanner in ScannerManager.scannerList)
					{
						if (pluginID == PluginUtils.parsePluginID(existingScanner.scannerID))
						{
							numAdvanceScanners++;
						}
					}
					if (numAdvanceScanners > Licensing.NumAdvanceScanners)
					{
						return Report.Error(Resources.Errors.LicenseRestrictionMessage);
					}
				}
				
				// The scanner data root is created on demand. The add fails if the folder is
				// missing and cannot be created.
				if (!Directory.Exists(Paths.ScannerDataPath) && !Files.CreateDirectory(Paths.ScannerDataPath))
					return Report.Error(Resources.Errors.FolderCreateFail, Paths.ScannerDataPath);

				// A second add of the same ID is refused before any plugin lookup or directory
				// work happens.
				if (ScannerManager.GetScannerByID(scannerID) != null)
					return Report.Error(Resources.Errors.ScannerAlreadyExists, scannerID);

				Plugin plugin = PluginManagerBase<Plugin>.GetPlugin(scannerID);
				if (plugin == null)
					return Report.Error(Resources.Errors.ScannerFailedAdd, scannerID);

				PluginScannerDisplayInfo pluginScannerInfo = new PluginScannerDisplayInfo(scannerID, null);

				string friendlyID = pluginScannerInfo.FriendlyID;

				// The scanner's data directory under ScannerDataPath is named from the plugin's
				// friendly ID, not from the serial number.
				string dir = Common.Utility.NewItemNameOmitFirst(Paths.ScannerDataPath, friendlyID);
				Scanner scanner = ScannerManager.AddScanner(scannerID, dir);
				
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerFailedAdd, scannerID);

				// The new scanner is saved before the Updated event is raised, so listeners see
				// the persisted state.
				ScannerManager.Save();
				
				EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Updated, scannerID);
				
				return Report.Success();
			}
		}
		
		[RegisterScriptMethod]
		[Description("Removes a scanner from the current calibration and deletes the local scanner data.")]
		[Category("Calibrating")]
		[Parameter("scannerName", "The name of the scanner.", "\"Bottom\"")]
		public static void RemoveScanner(string scannerName)
		{
			// Null, empty or unknown names return silently, with no error report.
			if (string.IsNullOrEmpty(scannerName))
				return;

			Scanner scanner = ScannerManager.GetScannerByName(scannerName);
			if (scanner == null)
				return;
			
			// The scanner is removed from the manager before its directory is deleted. The local
			// reference still supplies Dir and scannerID after the removal.
			ScannerManager.RemoveScanner(scanner.scannerID);
			Files.DeleteDirectory(scanner.Dir);
			ScannerManager.Save();

			EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Removed, scanner.scannerID);
		}

		
		[RegisterScriptMethod]
		[Description("Enable or disable a scanner.")]
		[Category("Calibrating")]
		[Parameter("scannerName", "The existing scanner name.", "\"Scanner1\"")]
		[Parameter("enabled", "true if scanner should be enabled, false for disabled.", "true")]
		[Returns("true if successful, otherwise false.")]
		public static bool SetScannerEnabled(string scannerName, bool enabled)
		{
			using(Tracker T = new Tracker(scannerName))
			{
				Scanner scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
				{
					return false;
				}
				// When the state already matches, the method returns true without raising the
				// connection-changed event. The event fires only on a real change, and the new
				// state is not saved here.
				if (scanner.enabled == enabled)
				{
					return true;
				}
				scanner.enabled = enabled;
				EngineHandler.CallScannerConnectionChanged(scanner.scannerID);
				return true;
			}
		}

		[Description("Get a scanner's enabled state. Note that the scanner must be connected first using ScannerConnnect().")]
		[Returns("true if enabled, otherwise false.")]
		[Category("Calibrating")]
		[Parameter("scannerName", "The existing scanner name.", "\"Scanner1\"")]
		[RegisterScriptMethod]
		public static bool IsScannerEnabled(string scannerName)
		{
			using(Tracker T = new Tracker(scannerName))
			{
				// An unknown name reads as disabled, so this call cannot tell a missing scanner
				// from a disabled one.
				Scanner scanner = ScannerManager.GetScannerByName(scannerName);
				if(scanner == null)
					return false;
				return scanner.enabled;
			}
		}

		[RegisterScriptMethod]
		[Returns("true if successful, false if unsuccessful.")]
		[Category("Calibrating")]
		[Description("Renames a scanner in the current calibration. Note that the calibration must have been created as type \"Multi\".")]
		[Parameter("scannerName", "The existing scanner name.", "\"Scanner1\"")]
		[Parameter("newScannerName", "The new scanner name.", "\"Bottom\"")]
		public static bool RenameScanner(string scannerName, string newScannerName)
		{
			// The new name is sanitized first, and the empty-or-whitespace check runs on the
			// sanitized value.
			newScannerName = Utility.GetValidFileName(newScannerName);
			if (String.IsNullOrWhiteSpace(newScannerName))
			{
				return Report.Error(Resources.Errors.InvalidInput);
			}

			if (String.IsNullOrWhiteSpace(scannerName))
			{
				return Report.Error(Resources.Errors.InvalidInput);
			}

			Scanner scanner = ScannerManager.GetScannerByName(scannerName);
			if (scanner == null)
			{
				return Report.Error(Resources.Errors.ScannerNotFound, scannerName);
			}
			// A false result from Rename is reported as a name clash with an existing scanner.
			if (!scanner.Rename(newScannerName))
			{
				return Report.Error(Resources.Errors.ScannerAlreadyExists, newScannerName);
			}

			ScannerManager.Save();
			
			EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Renamed, scanner.scannerID);

			return Report.Success();
		}

		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Description("Deletes the current scanner configuration, including all associated local files.")]
		public static void RemoveScanners()
		{
			// All scanners are cleared at once. A single ScannersRemoved event is raised, with no
			// per-scanner Removed events.
			ScannerManager.DeleteAll();
			EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.ScannersRemoved);
		}

		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Description("Imports a scanner from a previously exported scanner file.")]
		[Returns("true if successful, otherwise false.")]
		[Parameter("fileName", "Name of file to import scanner from.", "\"C:\\Exports\\Scanner.7z\"")]
		public static bool ImportScanner(Stream ms)
		{
			// These locals are captured by the job lambda and written through the out parameters
			// of ExtractScanner. They are read only after perform has returned.
			string scannerID = string.Empty;
			string scannerDir = string.Empty;

			GenericJob<bool> fileExtractJob = new GenericJob<bool>(() => ExtractScanner(ms, out scannerID, out scannerDir));

			//	Perform import
			processingProgress.perform(fileExtractJob, Resources.Messages.UI_Import, Resources.Messages.ImportingScanner);
			
			// When extraction fails, ExtractScanner has already reported the error, so this method
			// just returns false.
			if (!fileExtractJob.result)
				return false;
				
			// The scanner is registered in the directory the extraction filled, and its data is
			// loaded from there before it is saved.
			var scanner = ScannerManager.AddScanner(scannerID, scannerDir);
			scanner.Load();
			
			ScannerManager.Save();
			
			EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.Updated, scannerID);
			
			// After a successful import, scanners are connected and the new-scanner event is
			// raised.
			ScannerConnect();
			EngineHandler.CallNewScanner();
			
			return Report.Success();
		}

		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Description("Imports a scanner from a previously exported scanner file.")]
		[Returns("true if successful, otherwise false.")]
		[Parameter("fileName", "Name of file to import scanner from.", "\"C:\\Exports\\Scanner.7z\"")]
		public static bool ImportScannerFromFile(string fileName)
		{
			// The path is converted with FromUtf8 before it is checked or opened.
			fileName = fileName.FromUtf8();
			using(Tracker T = new Tracker(fileName))
			{
				if (!File.Exists(fileName))
					return Report.Error(string.Format(Resources.Errors.FileNotFound, fileName));
				
				// Creating the data root here means ExtractScanner can extract into a subfolder of
				// it.
				if (!Directory.Exists(Paths.ScannerDataPath) && !Files.CreateDirectory(Paths.ScannerDataPath))
					return Report.Error(string.Format(Resources.Errors.FolderCreateFail, Paths.ScannerDataPath));

				// The file stream stays open for the whole ImportScanner call, including the
				// extraction job, and is disposed afterward.
				using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
					return ImportScanner(fileStream);
			}
		}

		/// <summary>
		/// Validates an archive and extracts it into a new scanner directory. On success the
		/// scanner ID and target directory come back through the out parameters, and both are empty
		/// strings if validation stops early.
		/// </summary>
		private static bool ExtractScanner(Stream stream, out string scannerID, out string scannerDir)
		{
			scannerID = string.Empty;
			scannerDir = string.Empty;

			try
			{
				// validate input
				var extractor = new SevenZipExtractor(stream);

				// An archive that fails the extractor's check is rejected before any entry is
				// read.
				if (!extractor.Check())
					return Report.Error(string.Format(Resources.Errors.ScannerImportFail));

				using (var ms = new MemoryStream())
				{
					// Only scannerInfo.xml is extracted at first, into memory. The stream is
					// rewound so the XML load reads it from the start.
					extractor.ExtractFile("scannerInfo.xml", ms);
					ms.Position = 0;

					var xml = new Xml();
					xml.XmlResolver = null;
					xml.Load(ms);

					var scannerIDList = xml.GetElementsByTagName("ScannerID");
					if (scannerIDList.Count == 0)
						return Report.Error(string.Format(Resources.Errors.ScannerImportFail));

					// The scanner ID is the inner XML of the first ScannerID element, and any
					// later ScannerID elements are ignored.
					scannerID = scannerIDList[0].InnerXml;

					//	Check if exists
					var scanner = ScannerManager.GetScannerByID(scannerID);
					// Importing a scanner whose ID is already registered is refused, and the error
					// names the existing scanner.
					if (scanner != null)
						return Report.Error(string.Format(Resources.Errors.ImportFailScannerExists, scanner.ScannerName));

					//	Check if we know the plugin before trying to import the scanner
					Plugin plugin = PluginManagerBase<Plugin>.GetPlugin(scannerID);
					// A plugin must be able to resolve the ID, because it both validates the
					// import and supplies the friendly ID for the directory name.
					if (plugin == null)
						return Report.Error(string.Format(Resources.Errors.ScannerTypeUnknown, scannerID));

					//	Check if imported scanner is valid for the plugin
					if (!plugin.CanImportScanner(ms))
						return Report.Error(string.Format(Resources.Errors.ScannerImportFail, scannerID));
				}

				//	Extract files
				string[] fileNames = extractor.ArchiveFileNames.ToArray();

				// The target directory is chosen the same way AddScanner chooses one, from the
				// plugin's friendly ID under ScannerDataPath.
				PluginScannerDisplayInfo pluginScannerInfo = new PluginScannerDisplayInfo(scannerID, null);
				scannerDir = Common.Utility.NewItemNameOmitFirst(Paths.ScannerDataPath, pluginScannerInfo.FriendlyID);

				// Every entry name is checked before anything is written. A single entry resolving
				// outside the target directory rejects the whole archive, so nothing is extracted.
				foreach (var entryName in fileNames)
				{
					if (!IsInsideDirectory(scannerDir, entryName))
						return Report.Error(string.Format(Resources.Errors.ScannerImportFail, scannerID));
				}

				extractor.ExtractFiles(scannerDir, fileNames);
			}
			catch (Exception ex)
			{
				// Any exception from the extractor or the XML load is logged by its message and
				// reported as a generic import failure.
				ApplicationTracker.Log(ex.Message);
				return Report.Error(string.Format(Resources.Errors.ScannerImportFail, "From file"));
			}

			return Report.Success();
		}

		/// <summary>
		/// Resolves an archive entry against the base directory and tests whether the result stays
		/// inside it. The base gets exactly one trailing separator, so "C:\Data\Scan" does not
		/// accept "C:\Data\Scan2\x". An entry such as "..\Other\x" resolves to "C:\Data\Other\x"
		/// and fails the test.
		/// </summary>
		private static bool IsInsideDirectory(string baseDir, string entryName)
		{
			string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(baseDir, entryName));
			// The prefix comparison ignores case.
			return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Description("Exports a scanner by name to a file.")]
		[Returns("true if successful, otherwise false.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		[Parameter("fileName", "Name of file to export scanner to.", "\"C:\\Exports\\Scanner.7z\"")]
		[Parameter("preserveImages", "true if calibration images should be preserved, otherwise false to minimize space.", "\"true\" or \"false\"")]
		public static bool ExportScanner(string scannerName, string fileName, bool preserveImages)
		{
			fileName = fileName.FromUtf8();
			using (Tracker T = new Tracker(scannerName, fileName, preserveImages))
			{
				var scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				// The output file is opened inside the job, with FileMode.Create replacing any
				// existing file, and it is closed as soon as Export returns.
				GenericJob<bool> fileExportJob = new GenericJob<bool>(delegate()
				{
					using (var TS = File.Open(fileName, FileMode.Create, FileAccess.Write))
					{
						return scanner.Export(TS, preserveImages);
					}
				});

				//	Perform export
				string status = string.Format(Resources.Messages.UI_Exporting, scanner.ScannerName);
				
				// The same formatted status text serves as both the caption and the message of the
				// progress display.
				processingProgress.perform(fileExportJob, status, status);

				if (!fileExportJob.result)
					return Report.Error(string.Format(Resources.Errors.Calibrating_ScannerExportFailed, scannerName));
				
				return Report.Success(string.Format(Resources.Messages.Calibrating_ScannerExportSuccess, scannerName));
			}
		}

		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Returns("The index of the scanner in the current calibration, or -1 if it does not exist.")]
		[Description("Gets the internal scanner index based on its name.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		public static int GetScannerIndexFromName(string scannerName)
		{
			using(new Tracker(scannerName))
			{
				Scanner scanner = ScannerManager.GetScannerByName(scannerName);
				
				// The index comes from ScannerManager's own ordering of the scanner.
				if (scanner != null)
					return ScannerManager.GetScannerIndex(scanner);

				// An unknown name reports an error and returns -1 instead of throwing.
				Report.Error(Resources.Errors.ScannerNotFound, scannerName);
				return -1;
			}
		}

		[RegisterScriptMethod]
		[Description("Gets the name of the scanner based on its internal index in the current calibration.")]
		[Returns("The scanner name if successful, nil if unsuccessful.")]
		[Parameter("scannerIndex", "A zero-based index into the list of scanners.", "0")]
		[Category("Calibrating")]
		public static string GetScannerNameFromIndex(int scannerIndex)
		{
			using(new Tracker(scannerIndex))
			{
				// An index outside the list comes back as a null scanner. That case is reported as
				// out of range and returns null.
				Scanner scanner = ScannerManager.GetScannerByIndex(scannerIndex);

				if (scanner == null)
				{
					Report.Error(Resources.Errors.ScannerIndexOutOfRange);
					return null;
				}
				
				return scanner.ScannerName;
			}
		}

		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Returns("true if successful, otherwise false.")]
		[Description("Sets the projector pattern.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		[Parameter("patternName", "The name of the pattern to project.", "\"Focus\"")]
		public static bool ShowPattern(string scannerName, string patternName)
		{
			using(new Tracker(scannerName, patternName))
			{
				var scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				// The pattern name is passed straight to the scanner, and its result becomes the
				// return value.
				return scanner.SetPattern(patternName);
			}
		}

		[Category("Calibrating")]
		[RegisterScriptMethod]
		[Returns("The name of the current projector pattern.")]
		[Description("Gets the projector pattern.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		public static string GetPattern(string scannerName)
		{
			using(new Tracker(scannerName))
			{
				var scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
				{
					// A missing scanner yields null after the error is reported.
					Report.Error(Resources.Errors.ScannerNotFound, scannerName);
					return null;
				}

				return scanner.GetPattern();
			}
		}

		[Category("Calibrating")]
		[Description("Starts live video for a scanner.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		[Returns("true if successful, otherwise false.")]
		[RegisterScriptMethod]
		public static bool StartVideo(string scannerName)
		{
			using(new Tracker(scannerName))
			{
				var scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				// The scanner's own result is returned, so a failed start is not reported again
				// here.
				return scanner.StartVideo();
			}
		}

		[Description("Stops live video for a scanner.")]
		[Returns("true if successful, otherwise false.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		[RegisterScriptMethod]
		[Category("Calibrating")]
		public static bool StopVideo(string scannerName)
		{
			using(new Tracker(scannerName))
			{
				var scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				return scanner.StopVideo();
			}
		}
		#endregion

		[ReturnsAttribute("true if successful, otherwise false, as well as a boolean indicating whether HDR is recommended.")]
		[Description("Automatically selects the exposure for all scanners and enables HDR if necessary.")]
		[RegisterScriptMethod]
		[Category("Calibrating")]
		public static bool AutoSetExposure(out bool hdrRecommended)
		{
			// The script-facing form always saves and restores the scanners' video states around
			// auto exposure.
			using(new Tracker())
			{
				return AutoSetExposure(true, out hdrRecommended);
			}
		}

		/// <summary>
		/// Runs the auto-exposure job. When handleVideoStates is true, the video states are saved
		/// before the job and restored afterward.
		/// </summary>
		public static bool AutoSetExposure(bool handleVideoStates, out bool hdrRecommended)
		{
			AutoExposureJob autoExposureJob = new AutoExposureJob();

			try	
			{
				if (handleVideoStates)
				{
					ScannerManager.SaveVideoState();
				}

				processingProgress.perform(autoExposureJob, Resources.Messages.AutoSetExposureCaption, Resources.Messages.AutoSetExposureText);
			}
			finally
			{
				// The restore sits in finally, so video states come back even if the job or its
				// progress display throws.
				if (handleVideoStates)
				{
					PluggableScannerBase.ScannerManager.RestoreVideoState();
				}
			}

			// The HDR recommendation is copied out before the result check, so callers get it even
			// when auto exposure fails.
			hdrRecommended = autoExposureJob.HDRIsRecommended;

			if (!autoExposureJob.result)
			{
				return Report.Error(Resources.Errors.AutoExposureFailed);
			}

			if (hdrRecommended)
			{
				// A recommended HDR adds a warning but still counts as success.
				Report.Warning(Resources.Warnings.AutoSetExposureRecommendHDR);
			}

			return Report.Success();
		}

		/// <summary>
		/// Convenience form that runs the full test and discards both error values.
		/// </summary>
		public static bool TestCalibration(string scannerName)
		{
			float scannerReprojectionError;
			float boardReprojectionError;

			return TestCalibration(scannerName, out scannerReprojectionError, out boardReprojectionError);
		}

		[ReturnsAttribute("true if successful, false if unsuccessful, followed by the scanner and board reprojection error values respectively (in microns).")]
		[Description("Calculate reprojection error for a specific board.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		[RegisterScriptMethod]
		[Category("Calibrating")]
		public static bool TestCalibration(string scannerName, out float scannerReprojectionError, out float boardReprojectionError)
		{
			// Both errors are zeroed first, so every early failure leaves them at 0.
			scannerReprojectionError = 0;
			boardReprojectionError = 0;

			using(Tracker T = new Tracker(scannerName))
			{
				var scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null) 
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				if (!scanner.IsCalibrated())
					return Report.Error(Resources.Errors.UI_ScannerNotCalibrated, scanner.ScannerName);

				// The stored average is in millimeters and is multiplied by 1000 to give microns.
				// For example, 0.025 mm becomes 25.
				scannerReprojectionError = scanner.averageReprojectionError * 1000.0f; // milimeter -> micrometer

				LensScanJob lensScanJob = new LensScanJob(scanner);
				processingProgress.perform(lensScanJob, Resources.Messages.UI_Calibration, string.Format(Resources.Messages.UI_CapturingCalibrationImage, scanner.ScannerName));
				// A negative imageID means no image was captured. A failed job deletes any image
				// it did capture before returning false.
				int imageID = lensScanJob.imageID;
				if (!lensScanJob.result)
				{
					if (imageID >= 0)
						scanner.DeleteLensImage(imageID);
					return false;
				}

				if (imageID < 0)
					return Report.Error(Resources.Errors.ImageCaptureFail);

				// The files for the captured image are selected by imageID. The first two are
				// passed as the single a and b point sets of a stereo trace.
				List<string> acquiredCalibrationImageNames = FileCollection.sliceByIndex(scanner.lensPointsNamesFullPath, imageID);

				string testBoardDirectory = Path.Combine(Common.Paths.TempPath(), "Boards");

				// The temporary Boards folder must be emptied first so the generated board file
				// starts from a clean directory.
				if (!Files.EmptyDirectory(testBoardDirectory))
					return Report.Error(Resources.Errors.DirectoryCreateFailed, testBoardDirectory);

				// One output file name is generated for the one traced board.
				var testBoardFileNames = FileCollection.GenerateNamesList(testBoardDirectory, "board", ".asc", 1).ToArray();

				var aPoints = new string[] { acquiredCalibrationImageNames[0] };
				var bPoints = new string[] { acquiredCalibrationImageNames[1] };
				var icPoints = new string[]	 { testBoardFileNames[0] };

				// The trace uses the scanner's calibration and board geometry, and a nonzero
				// result means failure.
				int traceBoardResult = Calibration.CC_StereoTraceBoards(scanner.calibrationFullName, aPoints, bPoints, 1, scanner.boardHeight, scanner.boardWidth, scanner.boardPointDistance, icPoints);

				// The lens image is deleted right after tracing, before the result check, so it is
				// removed whether or not the trace succeeded.
				scanner.DeleteLensImage(imageID);

				if (traceBoardResult != 0) 
					return Report.Error(Resources.Errors.TraceBoardFail);

				var boardError = new float[1];

				float globalError = Calibration.CC_EvalBoards(icPoints, 1, scanner.boardHeight, scanner.boardWidth, scanner.boardPointDistance, boardError);

				// A negative global error means the evaluation failed.
				if (globalError < 0) 
					return Report.Error(Resources.Errors.BoardEvaluationFail);

				boardReprojectionError = globalError * 1000.0f; // milimeter -> micrometer

				//	Cleanup
				Files.EmptyDirectory(testBoardDirectory);
				scanner.DeleteLensImage(imageID);

				// The ".000" format prints three decimals with no leading zero below 1. For
				// example, 25 gives "25.000" and 0.5 gives ".500".
				string message = string.Format(Resources.Messages.ScannerReprojectionError, scannerReprojectionError.ToString(".000"), Resources.Messages.Unit_Micrometer);
				message += Environment.NewLine;
				message += string.Format(Resources.Messages.NewReprojectionError, boardReprojectionError.ToString(".000"), Resources.Messages.Unit_Micrometer);
				message += Environment.NewLine + Environment.NewLine;

				// The test passes when the board error is at most twice the calibration's stored
				// average. With an average of 0.02 mm, a board error of 0.05 fails because it
				// exceeds 0.04.
				if (globalError > 2 * scanner.averageReprojectionError)
				{
					message += Resources.Messages.CalibrationToleranceFailed;
					Report.Error(message);
				}
				else
				{
					message += Resources.Messages.CalibrationTolerancePassed;
					Report.Success(message);
				}

				// Once the evaluation succeeds the method returns true. The tolerance outcome
				// appears only in the reported message.
				return true;
			}
		}

		[Description("Gets the marker exposure value. If no marker exposure is set, the exposure value returned will be 0.")]
		[Parameter("scannerName", "The name of a scanner.", "\"Scanner-001\"")]
		[Returns("true if successful, false if unsuccessful, as well as the exposure value.")]
		[RegisterScriptMethod]
		[Category("Scanning")]
		public static bool GetMarkerExposure(string scannerName, out double exposure)
		{
			using(new Tracker(scannerName))
			{
				// The exposure is zeroed before the lookup, so an unknown scanner also yields 0
				// along with the error.
				exposure = 0;
				Scanner scanner = ScannerManager.GetScannerByName(scannerName);
				if (scanner == null)
					return Report.Error(Resources.Errors.ScannerNotFound, scannerName);

				exposure = scanner.GetMarkerExposure();
				return Report.Success();
			}
		}
	}
}
