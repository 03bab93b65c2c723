/*
 * Runs the stereo calibration of two cameras from per-shot point files and records quality
 * figures. Two parallel arrays, indexed by CAM1 and CAM2, hold one path per shot; a null entry
 * marks a shot that is missing or was discarded, and every step filters on those entries.
 * Calibrate drives the work: it calibrates, traces and scores the boards, and drops boards whose
 * error is too high. It repeats this up to three times, until a pass drops nothing, then measures
 * coverage, derives the Z range and runs the final evaluation. The results land in the public
 * fields, and the bool return only signals success.
 */
namespace PluggableScannerBase
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Common;
    using Common.Resources;
    using PluggableScannerBase.Properties;
    using System.IO;
    using System.Drawing.Drawing2D;

    public class Calibrator
    {
        internal const int CAM1 = 0;
        internal const int CAM2 = 1;
        /// <summary>
        /// Position i in both arrays belongs to the same shot, so shot i of camera 1 pairs with
        /// shot i of camera 2.
        /// </summary>
        private String[][] pointsList = new String[2][];
        private Size[] camResolution = new Size[2];
        private Size boardSize = new Size();
        private float boardPointDistance;
        /// <summary>
        /// Filled during Calibrate: averageReprojectionError by each board-evaluation pass; zNear,
        /// zFar, coverage and standardDeviation by calcCoverage; disparityError and ppDistance by
        /// the final native evaluation.
        /// </summary>
        public float averageReprojectionError;
        public float standardDeviation;
        public float ppDistance;
        public float disparityError;
        public float zNear;
        public float zFar;
        public float coverage;

        /// <summary>
        /// The lists are copied into arrays, and any named file that does not exist is set to null
        /// so it counts as missing. A width or height of zero or less for camera 2 makes it reuse
        /// camera 1's resolution.
        /// </summary>
        public Calibrator(List<string> pointsList1, List<string> pointsList2, int boardWidth, int boardHeight, float boardP2PDistance, int cam1Width, int cam1Height, int cam2Width, int cam2Height)
        {
            this.pointsList[CAM1] = pointsList1.ToArray();
            this.pointsList[CAM2] = pointsList2.ToArray();
            this.boardSize = new Size(boardWidth, boardHeight);
            this.boardPointDistance = boardP2PDistance;
            this.camResolution[CAM1] = new Size(cam1Width, cam1Height);

            if ((cam2Width <= 0) || (cam2Height <= 0))
            {
                this.camResolution[CAM2] = new Size(cam1Width, cam1Height);
            }
            else
            {
                this.camResolution[CAM2] = new Size(cam2Width, cam2Height);
            }

            this.ValidatePointFiles(Calibrator.CAM1);
            this.ValidatePointFiles(Calibrator.CAM2);
        }

        private void ValidatePointFiles(int camID)
        {
            // NumShots counts camera 1's entries, so both arrays are walked with that one count.
            // Null or empty paths are left as they are.
            for (int shotID = 0; shotID < this.NumShots; ++shotID)
            {
                if (!string.IsNullOrEmpty(this.pointsList[camID][shotID]) && !File.Exists(this.pointsList[camID][shotID]))
                {
                    this.pointsList[camID][shotID] = null;
                }
            }
        }

        /// <summary>
        /// Returns one camera's non-empty paths in shot order. The result is shorter than NumShots
        /// when shots are missing, so an index into it is not a shot ID.
        /// </summary>
        public String[] validCamShots(int camID)
        {
            List<String> retVal = new List<string>();

            for (int shotID = 0; shotID < this.NumShots; ++shotID)
            {
                if (!string.IsNullOrEmpty(this.pointsList[camID][shotID]))
                {
                    retVal.Add(this.pointsList[camID][shotID]);
                }
            }

            return retVal.ToArray();
        }

        /// <summary>
        /// Keeps a shot only when both cameras have a path, so the two returned arrays stay
        /// index-aligned. For example, camera 1 {a, null, c} and camera 2 {x, y, null} give {a} and
        /// {x}.
        /// </summary>
        public String[][] validPairShots()
        {
            List<String> retVal1 = new List<string>();
            List<String> retVal2 = new List<string>();
            int shotID;

            for (shotID = 0; shotID < this.NumShots; ++shotID)
            {
                if (!string.IsNullOrEmpty(this.pointsList[CAM1][shotID]) && !string.IsNullOrEmpty(this.pointsList[CAM2][shotID]))
                {
                    retVal1.Add(this.pointsList[CAM1][shotID]);
                    retVal2.Add(this.pointsList[CAM2][shotID]);
                }
            }

            String[][] retVal = new String[][] { retVal1.ToArray(), retVal2.ToArray() };
            return retVal;
        }

        /// <summary>
        /// Taken from camera 1 alone; Calibrate and postCalibrate reject lists of unequal length
        /// before they calibrate.
        /// </summary>
        public int NumShots
        {
            get
            {
                return this.pointsList[CAM1].Length;
            }
        }

        public int MinShots
        {
            get
            {
                return Settings.Default.Calibrating_MinCalibrationImages;
            }
        }

        /// <summary>
        /// Factor applied to the average board error in discardBoards: a board whose error reaches
        /// this multiple of the average is discarded.
        /// </summary>
        public float AverageErrorMult
        {
            get
            {
                return Settings.Default.Calibrating_CalibrationBoard_AverageErrorMult;
            }
        }

        /// <summary>
        /// Clears the shot for both cameras, so it drops out of every later list, including the
        /// next pass's pre- and post-calibration.
        /// </summary>
        public void Discard(int imgID)
        {
            this.pointsList[CAM1][imgID] = null;
            this.pointsList[CAM2][imgID] = null;
        }

        /// <summary>
        /// Lists only shots that are missing for both cameras. A shot missing for just one camera
        /// is not counted here, although validPairShots still leaves it out.
        /// </summary>
        public int[] Discarded()
        {
            List<int> retVal = new List<int>();

            for (int shotID = 0; shotID < this.NumShots; ++shotID)
            {
                if (string.IsNullOrEmpty(this.pointsList[CAM1][shotID]) && string.IsNullOrEmpty(this.pointsList[CAM2][shotID]))
                {
                    retVal.Add(shotID);
                }
            }

            return retVal.ToArray();
        }

        public bool Calibrate(string calibFileName, bool fixIntrinsics, string[] coverageFileNames)
        {
            return Calibrate(calibFileName, fixIntrinsics, coverageFileNames, false);
        }

        /// <summary>
        /// A non-null coverageFileNames must have exactly three entries: the camera 1 XY coverage
        /// image, the camera 2 XY coverage image and the Z coverage image.
        /// </summary>
        public bool Calibrate(string calibFileName, bool fixIntrinsics, string[] coverageFileNames, bool postCalibrationOnly)
        {
            if (string.IsNullOrEmpty(calibFileName))
            {
                return false;
            }

            if (this.pointsList[CAM1].Length != this.pointsList[CAM2].Length)
            {
                return Report.Error(Common.Resources.Errors.CalibrationFailedImageCountInconsistency);
            }

            if (coverageFileNames != null)
            {
                if (coverageFileNames.Length != 3)
                {
                    return Report.Error("Internal Error:  Wrong coverage file parameters.");
                }
            }

            String calibrationTempPath = System.IO.Path.Combine(Common.Paths.TempPath(), "Boards");
            // One board file name per shot, so board i matches shot i when the boards are traced
            // and scored.
            String[] boardFiles = FileCollection.GenerateNamesList(calibrationTempPath, "board", ".asc", this.NumShots).ToArray();

            if (coverageFileNames == null)
            {
                coverageFileNames = FileCollection.GenerateNamesList(calibrationTempPath, "coverage", ".jpg", 3).ToArray();
            }

            // At most three passes. Each pass recalibrates from the shots that survived the
            // previous pass and stops early once a pass discards no board. After the third pass
            // the result is kept even if boards were still being discarded.
            for (int ii = 0; ii < 3; ++ii)
            {
                if (!this.calibrateOnce(calibFileName, fixIntrinsics, postCalibrationOnly))
                {
                    return false;
                }

                // The temporary folder is emptied before tracing, so each pass writes fresh board
                // files.
                Files.EmptyDirectory(calibrationTempPath);
                int badBoards;
                if (!this.evalBoards(calibFileName, boardFiles, out badBoards))
                {
                    return Common.Report.Error(Common.Resources.Errors.CalibrationEvaluationFail);
                }

                if (badBoards == 0)
                {
                    break;
                }
            }

            // Must run before CC_EvalCalibration, because it sets the zNear and zFar that the
            // evaluation takes as input.
            if (!this.calcCoverage(calibFileName, boardFiles, coverageFileNames))
            {
                return false;
            }

            Calibration.CC_EvalCalibration(calibFileName, this.zNear, this.zFar, ref this.disparityError, ref this.ppDistance);

            // Reached only on success; the failure returns above leave the temporary folder in
            // place.
            Files.DeleteDirectory(calibrationTempPath);
            return true;
        }

        /// <summary>
        /// With fixIntrinsics, camera 1 is not pre-calibrated but camera 2 still is. Both cameras
        /// are attempted before any error is reported, and a camera 1 failure is reported ahead of
        /// a camera 2 failure. postCalibrationOnly goes straight to the stereo step.
        /// </summary>
        private bool calibrateOnce(string calibFileName, bool fixIntrinsics, bool postCalibrationOnly)
        {
            if (!postCalibrationOnly)
            {
                bool calib0 = true;
                bool calib1 = true;
                if (!fixIntrinsics && !this.preCalibrate(CAM1, calibFileName))
                {
                    calib0 = false;
                }

                if (!this.preCalibrate(CAM2, calibFileName))
                {
                    calib1 = false;
                }

                if (!calib0)
                {
                    return Report.Error(Common.Resources.Errors.CalibrationCamera1Fail);
                }
                else if (!calib1)
                {
                    return Report.Error(Common.Resources.Errors.CalibrationCamera2Fail);
                }
            }

            if (!this.postCalibrate(calibFileName, fixIntrinsics))
            {
                return Report.Error(Common.Resources.Errors.CalibrationFailed);
            }

            return true;
        }

        public bool preCalibrate(int camID, String calibFileFullName)
        {
            String[] imgNames = this.validCamShots(camID);
            String msg = null;

            // The message adds how many shots were discarded for both cameras, which explains how
            // a set that started large enough can fall below the minimum after evaluation passes.
            if (imgNames.Length < MinShots)
            {
                msg = Common.Resources.Errors.CalibrationFailedNotEnoughImages;
                int[] discard = this.Discarded();
                if (discard.Length > 0)
                {
                    msg += Environment.NewLine + String.Format(Warnings.CalibrationInconsistentImagesDiscarded, discard.Length);
                }

                return Report.Error(msg);
            }
            else
            {
                // Image and board dimensions are both passed height first, in the order the native
                // signature expects.
                bool retVal = PluggableScannerBase.Calibration.CC_PreCalibrate(camID, imgNames, imgNames.Length, this.camResolution[camID].Height,
                    this.camResolution[camID].Width, this.boardSize.Height, this.boardSize.Width, this.boardPointDistance, calibFileFullName);
                return retVal;
            }
        }

        public bool postCalibrate(string calibFileName, bool fixIntrinsics)
        {
            if (string.IsNullOrEmpty(calibFileName))
            {
                return false;
            }

            if (this.pointsList[CAM1].Length != this.pointsList[CAM2].Length)
            {
                return Report.Error(Common.Resources.Errors.CalibrationFailedImageCountInconsistency);
            }

            String[][] imgNamesList = this.validPairShots();
            // The minimum counts complete pairs only, so a shot present for just one camera does
            // not count here, even though preCalibrate counted it.
            if (imgNamesList[CAM1].Length < MinShots)
            {
                return Report.Error(Common.Resources.Errors.CalibrationFailedNotEnoughImages);
            }

            bool calib = PluggableScannerBase.Calibration.CC_PostCalibrate(imgNamesList[CAM1], imgNamesList[CAM2], imgNamesList[CAM1].Length,
                this.boardSize.Height, this.boardSize.Width, this.boardPointDistance, fixIntrinsics, calibFileName);
            if (!calib)
            {
                return Report.Error(Common.Resources.Errors.CalibrationFailed);
            }

            return true;
        }

        private bool evalBoards(string calibFileName, String[] boardFiles, out int nDiscarded)
        {
            // Stays -1 when tracing fails, which tells it apart from a pass that discarded
            // nothing.
            nDiscarded = -1;
            // Receives the full arrays with their null entries and NumShots, not the filtered
            // lists, so each board file lines up with its shot index.
            int retVal = Calibration.CC_StereoTraceBoards(calibFileName, this.pointsList[CAM1], this.pointsList[CAM2], this.NumShots, this.boardSize.Height, 
                this.boardSize.Width, this.boardPointDistance, boardFiles);
            if (retVal != 0)
            {
                return Report.Error(Common.Resources.Errors.CalibrationFailed);
            }

            // Writes the pass's average error straight into the public field.
            if (!this.discardBoards(boardFiles, out nDiscarded, out this.averageReprojectionError))
            {
                return Report.Error(Common.Resources.Errors.CalibrationFailed);
            }

            return true;
        }

        private bool discardBoards(String[] boardFiles, out int nDiscarded, out float avBoardError)
        {
            nDiscarded = 0;
            float[] boardEval = new float[this.NumShots];
            // Each boardEval entry is one shot's error, and the returned average is negative on
            // failure.
            avBoardError = PluggableScannerBase.Calibration.CC_EvalBoards(boardFiles, this.NumShots, this.boardSize.Height, this.boardSize.Width, this.boardPointDistance, boardEval);
            if (avBoardError < 0)
            {
                return false;
            }

            for (int ii = 0; ii < this.NumShots; ++ii)
            {
                // Negative per-board entries are skipped rather than discarded. For example, an
                // average of 0.4 with a multiplier of 2.0 gives a threshold of 0.8, so a board
                // scoring 0.8 or more is dropped for both cameras.
                if (boardEval[ii] >= 0)
                {
                    if (boardEval[ii] >= (this.AverageErrorMult * avBoardError))
                    {
                        this.Discard(ii);
                        ++nDiscarded;
                    }
                }
            }

            return true;
        }

        private bool calcCoverage(string calibFileName, String[] boardFiles, String[] coverageFileNames)
        {
            float[] coverageEval = new float[2];
            // XY coverage is scored for each camera at its own resolution and drawn to the first
            // two coverage images. Multiplying by 100 turns each fraction into a percentage.
            coverageEval[CAM1] = PluggableScannerBase.Calibration.CC_EvalXYCalibrationCoverage(this.pointsList[CAM1], this.NumShots, this.boardSize.Height, this.boardSize.Width, this.camResolution[CAM1].Height, this.camResolution[CAM1].Width, coverageFileNames[CAM1]);
            coverageEval[CAM2] = PluggableScannerBase.Calibration.CC_EvalXYCalibrationCoverage(this.pointsList[CAM2], this.NumShots, this.boardSize.Height, this.boardSize.Width, this.camResolution[CAM2].Height, this.camResolution[CAM2].Width, coverageFileNames[CAM2]);
            coverageEval[CAM1] *= 100.0f;
            coverageEval[CAM2] *= 100.0f;

            float[] zFilters = new float[2];
            // Z coverage uses the board files and camera 1's resolution and is drawn to the third
            // image; zFilters comes back holding the near and far Z bounds.
            float coverageEval3 = PluggableScannerBase.Calibration.CC_EvalZCalibrationCoverage(calibFileName, boardFiles, this.NumShots, this.camResolution[CAM1].Height, this.camResolution[CAM1].Width, this.boardSize.Height, this.boardSize.Width, coverageFileNames[2], zFilters);
            coverageEval3 *= 100.0f;
            // Near is rounded down and far is rounded up, so the range only widens: 123.4 and
            // 456.1 become 123 and 457.
            this.zNear = (float)Math.Floor(zFilters[0]);
            this.zFar = (float)Math.Ceiling(zFilters[1]);
            // A plain mean of the three percentages; for example, 80, 90 and 70 give 80.
            this.coverage = (coverageEval[CAM1] + coverageEval[CAM2] + coverageEval3) / 3.0f;

            float boardDist = this.boardPointDistance;
            // Grows as coverage falls. With a point spacing of 10, coverage of 100% gives 10,
            // while 50% gives 10 / 0.5^2.5, about 10 / 0.177 = 56.6.
            standardDeviation = boardDist / (float)Math.Pow((this.coverage / 100.0), 2.5);

            return true;
        }
    }
}
