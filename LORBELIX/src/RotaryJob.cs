#region

using System.Collections.Generic;
using System.Threading;
using PluggableScannerBase;
using Common;

#endregion

namespace LORBELIX
{
    /// <summary>
    ///     Class for rotary job operations
    /// </summary>
    internal class RotaryJob : JobBase
    {
        /// <summary>
        ///     Type of certain configuration to perform
        /// </summary>
        internal enum CONFIG
        {
            ROTATE,
            MOVE,
            RESET360,
            CALIB,
            CAPTURE,
            CALIBAXIS,
            CALIB_WITH_SCANS,
            // The names Engine.RotaryAlignScanner uses: with the calibration board, or by the geometry of scans.
            ALIGNWITHTARGET = CALIB,
            ALIGNWITHTAPE = CALIB_WITH_SCANS
        }

        #region Fields

        internal CONFIG config;

        // rotary params:
        internal float degrees;
        /// <summary>
        /// Only values 1 and 2 are described; the value is handed to the rotary plugin as given.
        /// </summary>
        internal int motor = 1; //Determines which rotary motor to use. =1 for rotation motor =2 for lab rotation
        internal int steps;

        // capture params:
        internal Scanner scanner;

        #endregion

        #region Constructors

        /// <summary>
        ///     Rotary ctor for rotating
        /// </summary>
        internal RotaryJob(float d, int m)
        {
            degrees = d;
            motor = m;
            config = CONFIG.ROTATE;
        }

        /// <summary>
        ///     Rotary ctor for moving (traveling by steps instead of degrees)
        /// </summary>
        /// <param name="s">steps</param>
        internal RotaryJob(int s, int m)
        {
            steps = s;
            motor = m;
            config = CONFIG.MOVE;
        }

        internal RotaryJob()
        {
            config = CONFIG.RESET360;
        }

        /// <summary>
        ///     Ctor to take image
        /// </summary>
        internal RotaryJob(Scanner sc)
        {
            scanner = sc;
            config = CONFIG.CAPTURE;
        }

        /// <summary>
        ///     General constructor to take image or calibrate
        /// </summary>
        internal RotaryJob(Scanner sc, CONFIG conf, int m)
        {
            scanner = sc;
            config = conf;
            motor = m;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Handler actual function for this class
        /// </summary>
        public override bool process()
        {
            // Every rotary operation is blocked by this license check before any setting is read.
            if (!Licensing.AllowRotary)
            {
                return Report.Error(Common.Resources.Errors.LicenseRestrictionMessage);
            }

            ui.setCaption(Common.Resources.Messages.UI_Rotary);

            switch (config)
            {
                case CONFIG.ROTATE:
                    return rotate();
                case CONFIG.MOVE:
                    return move();
                case CONFIG.RESET360:
                    return reset();
                case CONFIG.CALIB:
                    return calibrate();
                case CONFIG.CAPTURE:
                    return captureImage();
                case CONFIG.CALIBAXIS:
                    return calibAxis();
                case CONFIG.CALIB_WITH_SCANS:
                    return calibrateWithGeometry();
                default:
                    return Report.Error(Common.Resources.Errors.Unknown);
            }
        }

        /// <summary>
        ///     Rotation: Rotate rotary platform with angle degrees
        /// </summary>
        /// <returns></returns>
        internal bool rotate()
        {
            ui.setText(Common.Resources.Messages.UI_RotaryInMotion);
            if (PluginManagerRotary.Rotate(motor, degrees))
            {
                // Waits the configured delay after a successful rotation before reporting success.
                Thread.Sleep(LORBELIX.Properties.Settings.Default.Rotary_Delay);

                return Report.Success();
            }
            return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
        }

        /// <summary>
        ///     Rotation: Move motor by steps.
        /// </summary>
        /// <returns></returns>
        internal bool move()
        {
            ui.setText(Common.Resources.Messages.UI_RotaryInMotion);

            // Move failures are reported quietly, unlike rotate and reset.
            using (Report.Quiet q = new Report.Quiet())
            {
                if (PluginManagerRotary.Move(motor, steps))
                {
                    Thread.Sleep(LORBELIX.Properties.Settings.Default.Rotary_Delay);

                    return Report.Success();
                }
                return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
            }
        }

        /// <summary>
        ///     Rotation: Move to maximum CCW position
        /// </summary>
        /// <returns></returns>
        internal bool reset()
        {
            ui.setText(Common.Resources.Messages.UI_RotaryInMotion);
            if (PluginManagerRotary.Reset())
            {
                return Report.Success();
            }
            return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
        }

        /// <summary>
        ///     Rotation: Calibrate rotation Axis of the scanner.
        /// </summary>
        /// <returns></returns>
        internal bool calibrate()
        {
            ui.setText(Common.Resources.Messages.UI_CapturingImages);
            if (scanner == null)
            {
                return Report.Error(Common.Resources.Errors.ScannerInvalid);
            }

            if (!scanner.IsCalibrated())
            {
                return Report.Error(string.Format(Common.Resources.Errors.UI_ScannerMustBeCalibrated, scanner.ScannerName));
            }

            // delete first rotary calib files
            FileCollection.Delete(scanner.rotaryImagesNamesFullPath);
            FileCollection.Delete(scanner.rotaryPointsNamesFullPath);

            // find the axis:
            int nImages = LORBELIX.Properties.Settings.Default.Rotary_NumCalibrationImages;
            int alpha = LORBELIX.Properties.Settings.Default.Rotary_CalibrationDegrees;

            if (!rotTableTakeImages(nImages, motor, alpha))
                return false;

            // axis calibration in 2d points
            return calibAxis();
        }

        /// <summary>
        ///     Rotation: Calibrate rotation Axis of the scanner using Geometric alignment
        /// </summary>
        /// <returns></returns>
        internal bool calibrateWithGeometry()
        {
            ui.setText(Common.Resources.Messages.UI_CapturingImages);
            if (scanner == null)
            {
                return Report.Error(Common.Resources.Errors.ScannerInvalid);
            }

            if (!scanner.IsCalibrated())
            {
                return Report.Error(string.Format(Common.Resources.Errors.UI_ScannerMustBeCalibrated, scanner.ScannerName));
            }

            // Unload any scans loaded in project to avoid confusion
            List<string> loadedGroupIDs = Project.getLoadedGroups();
            UI.CheckGroupsModified(loadedGroupIDs);
            Project.unloadGroups(loadedGroupIDs);
            Project.deselectAll();

            // delete first rotary calib files
            scanner.DeleteRotaryCalibration();
            FileCollection.Delete(scanner.rotaryImagesNamesFullPath);
            FileCollection.Delete(scanner.rotaryPointsNamesFullPath);

            // find the axis:
            int nImages = LORBELIX.Properties.Settings.Default.Rotary_NumCalibrationImages_Geometry;
            int alpha = LORBELIX.Properties.Settings.Default.Rotary_CalibrationDegrees_Geometry;
            List<string> newGroups = null;

            if (!rotTableTakeScans(nImages, motor, alpha, out newGroups))
                return false;

            // load groups so that it can be accessed via project functions
            foreach (string group in newGroups)
            {
                Project.loadGroup(group);
            }

            // ALIGN POINTS via ICP
            Engine.processingProgress.setText("Aligning Scans for Rotary Calibration");

			// Get the first scan
			var combinedGroup = new List<string>();
			// The first scan is the fixed reference; each later scan is aligned against all scans
			// accepted so far.
			combinedGroup.Add(newGroups[0]);
			Project.Lock (newGroups [0]);
            for (int i = 1; i < newGroups.Count; ++i)
            {
                var sourceID = combinedGroup[combinedGroup.Count - 1];
                var targetID = newGroups[i];
                Project.select(newGroups[i]);

                // Each new scan starts from the last accepted scan's transform, giving ICP a
                // starting pose close to the answer.
                Project.copyGroupTransform(sourceID, targetID);

                // do alignment ICP
                var tempGroup = new List<string>();
                tempGroup.AddRange(combinedGroup);
                tempGroup.Add(targetID);

				var icpJob = new AlignJob (AlignType.ICP, tempGroup);

				if (icpJob.process ())
                {
                    // A scan is accepted only if both coarse ICP and fine ICP pass; otherwise it
                    // is unloaded and left out of the calibration.
                    var icpFineJob = new AlignJob(AlignType.FINE_ICP, tempGroup);
                    if (icpFineJob.process())
                    {
						// Only add to the group if ICP and fine ICP has passed for this group.
						combinedGroup.Add (targetID);
						Project.Lock (targetID);
                    }
                    else
                    {
                        // cleanup
                        Project.unloadGroup(targetID);
                    }
                }
                else
                {
					// just unload the scan for now
					Project.unloadGroup(targetID);
                }
            }

            // Make sure there are the required angles
            bool bSetSuccess = false;
            // At least three aligned angles are needed; with fewer the calibration is skipped and
            // the method returns false.
            if (combinedGroup.Count >= 3) // There have to be at least three calibration angles/file to align correctly.
            {
                Project.saveGroups(newGroups);
                var transformFiles = new List<string>();
                foreach (var id in combinedGroup)
                {
					// Get the transform path so it can be saved correctly.
					var g = Project.getGroup (id);
					transformFiles.Add (g.TransformFileFullName);
                }


                // CALIBRATE with the previously generated transform files + ICP
                bSetSuccess = scanner.RotaryAxisCalibrate(motor, transformFiles);
            }
            else
            {

                // Return false if the calibration has not been done properly due to errors
                bSetSuccess = false;
            }

            // delete temporary scans
            Project.deleteGroups(newGroups);
            // Lowers the group counter by the number of scans requested, to undo the counter
            // increases from the deleted temporary groups.
            Project.groupCounter -= (uint)nImages;
            Project.Save(false);
            foreach (string id in loadedGroupIDs)
            {
                Project.loadGroup(id);
            }
            // refresh project tree
            EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.UI_UPDATE);

            return bSetSuccess;
        }

        /// <summary>
        ///     Rotation: Calibrate axis using current information in calibration folder
        /// </summary>
        /// <returns></returns>
        internal bool calibAxis()
        {
            // Calibrates from the rotary files already in the calibration folder, with no new
            // capture.
            return scanner.RotaryAxisCalibrate(motor);
        }

        /// <summary>
        ///     Scan: Only capture RGB picture, using parameters
        /// </summary>
        /// <returns></returns>
        internal bool captureImage()
        {
            try
            {
                // PostScan in the finally block runs even when PreScan fails or capture throws.
                if (!ScannerManager.PreScan())
                {
                    return Report.Error(Common.Resources.Errors.PreScanFail);
                }

                return takePosPicture();
            }
            finally
            {
                ScannerManager.PostScan();
            }
        }
        #endregion

        /// <summary>
        ///     takePosPicture
        /// </summary>
        internal bool takePosPicture()
        {
            try
            {
                // Image names and point file names are generated as matching pairs, so index i in
                // each list refers to the same capture.
                List<string> roFiles, roPointsFiles;
                scanner.GenerateNewRotaryNames(out roFiles, out roPointsFiles);

                // clear previous rotary images for old run and delete _chessimg
                // try to delete. If for whatever reason cannot delete, don't worry
                Files.DeleteFiles(roFiles);
                Files.DeleteFiles(roPointsFiles);

                ui.setText(Common.Resources.Messages.UI_Scanning);

                if (!scanner.LensCapture(roFiles))
                {
                    return Report.Error(Common.Resources.Errors.ImageCaptureFail);
                }

                ui.setText(Common.Resources.Messages.UI_FindingCorners);

                for (int i = 0; i < roFiles.Count; i++)
                {
                    // load all but cropped image (faster load)
                    Calibration.FindPoints(scanner, roFiles[i], roPointsFiles[i], true);
                }

                return true;
            }
            catch
            {
                // Any exception counts as a failed capture; the caller decides whether to go on.
                return false;
            }
        }

        /// <summary>
        ///     Static rotate and take images and store in Calibration dir
        /// </summary>
        internal bool rotTableTakeImages(int nImages, int _motor, float alpha)
        {
            // determine stepsize
            float alphastep = alpha / (nImages - 1);
            bool allFound = true;

            try
            {
                if (!ScannerManager.PreScan())
                {
                    return Report.Error(Common.Resources.Errors.PreScanFail);
                }

                // first go to starting pos: -alpha/2
                if (!PluginManagerRotary.Rotate(_motor, -alpha / 2))
                {
                    return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
                }

                for (int step = 0; step < nImages; step++)
                {
                    // grab a picture

                    bool success = takePosPicture();

                    if (!success)
                    {
                        // A failed capture is recorded but the sweep continues, so the table still
                        // follows the full path.
                        allFound = success;
                    }

                    // make a step after image
                    if (step < nImages - 1 && !PluginManagerRotary.Rotate(_motor, alphastep))
                    {
                        return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
                    }
                }

                // go back to start
                if (!PluginManagerRotary.Rotate(_motor, -alpha / 2))
                {
                    return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
                }
            }
            finally
            {
                ScannerManager.PostScan();
            }

            return allFound;
        }

        internal bool rotTableTakeScans(int nScans, int _motor, float alpha, out List<string> _newGroups)
        {
            _newGroups = null;
            // Same angle spacing as rotTableTakeImages; nScans of 1 divides by zero.
            float alphastep = alpha / (nScans - 1);
            bool allFound = true;

            try
            {
                // The PreScan result is not checked here, unlike rotTableTakeImages.
                scanner.PreScan();

                // first go to starting pos: -alpha/2
                if (!PluginManagerRotary.Rotate(_motor, -alpha / 2))
                {
                    return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
                }

                // create temp group
                Project.clearTempGroup();

                for (int step = 0; step < nScans; step++)
                {
                    // get dir to save scanfiles to (a new temp scangroup)
                    ScanGroup g = Project.tempGroup();

                    scanner.Scan(g.Add(scanner.scannerID));

                    // make a step after image
                    if (step < nScans - 1 && !PluginManagerRotary.Rotate(_motor, alphastep))
                    {
                        return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
                    }
                }

                // go back to start
                if (!PluginManagerRotary.Rotate(_motor, -alpha / 2))
                {
                    return Report.Error(Common.Resources.Errors.RotaryCouldNotRotate);
                }

                // move to project, separate each scan in temgroup
                List<string> newGroups = Project.moveInSplitTempGroup(null);

                // convert IFS
                for (int i = 0; i < newGroups.Count; i++)
                {
                    ScanGroup sg = Project.getGroup(newGroups[i]);

                    foreach (Scan newScan in sg.listScans)
                    {
                        // Each scan is exported and given its 3D file type so ICP alignment can
                        // use the mesh.
                        newScan.Process(Scan.GenerateType.Export, true);
                        newScan.type3D3File = Common.Utility.Type3D3(newScan.MeshFileFullName);
                        newScan.Save();
                    }
                }

                // Build group object
                _newGroups = newGroups;
            }
            finally
            {
                scanner.PostScan();
            }

            // _newGroups stays null on an early error return; the caller only reads it after a
            // true result.
            return allFound;
        }
    }
}
