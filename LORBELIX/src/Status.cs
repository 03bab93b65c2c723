/*
 * Keeps a static system status and a list of messages about the scanners. Init subscribes to
 * calibration and connection events, and both events trigger Update. Update rebuilds the messages
 * from each scanner's connection and calibration state, unless checking is disabled in settings.
 * The result sets the status to OK or INVALID.
 */
using System.Collections.Generic;
using Common;

namespace LORBELIX
{
    internal class Status
    {
        internal enum StatusInfo
        {
            OK = 0,
            INVALID = 1,
            UNKNOWN = 2
        }

        static Common.EngineHandler.ScannerEventHandler fd;

        /// <summary>
        /// Starts as UNKNOWN and changes only through Invalidate or Update.
        /// </summary>
        static StatusInfo systemStatus = StatusInfo.UNKNOWN;
        static List<string> messageList = new List<string>();
        static List<string> warningList = new List<string>();

        /// <summary>
        /// These expose the live lists, not copies, so callers see every later Clear and Insert.
        /// </summary>
        internal static List<string> messages { get { return messageList; } }
        internal static List<string> warnings { get { return warningList; } }
        internal static StatusInfo status { get { return systemStatus; } }

        /// <summary>
        /// Should be called once; each call adds the handlers again, and Update then runs once per
        /// subscription.
        /// </summary>
        internal static void Init()
        {
            Common.EngineHandler.CalibrationUpdate += new Common.EngineHandler.CalibrationEventHandler(CalibrationUpdate);
            Common.EngineHandler.ScannerConnectionChanged += new Common.EngineHandler.ScannerEventHandler((string id) => { Update(); });
        }

        internal static void CalibrationUpdate(Common.EngineHandler.CalibrationEventState state, string _scannerID)
        {
            // Only events after the calibration trigger a recheck; BEFORE is ignored.
            if (state == Common.EngineHandler.CalibrationEventState.BEFORE)
            {
                return;
            }
            Update();
        }

        internal static void Invalidate()
        {
            messageList.Clear();
            warningList.Clear();
            systemStatus = StatusInfo.INVALID;
        }

        internal static bool Update()
        {
            messageList.Clear();
            warningList.Clear();

            // The setting forces OK with empty message lists, so no scanner is queried.
            if (Properties.Settings.Default.Calibrating_Status_CheckDisable)
            {
                systemStatus = StatusInfo.OK;
                return true;
            }

            bool ret = UpdateScanners();

            systemStatus = ret ? StatusInfo.OK : StatusInfo.INVALID;

            if (ret)
            {
                // The OK message goes first, ahead of any messages already in the list.
                messageList.Insert(0, Common.Resources.Messages.UI_SystemCheckOK);
            }

            return ret;
        }

        /// <summary>
        /// Disconnected scanners, and enabled but uncalibrated ones, each add a message. The first
        /// scanner that is not normal stops the check with false. Otherwise the result is true only
        /// when no message was added, so with no scanners at all it is true.
        /// </summary>
        static bool UpdateScanners()
        {
            foreach (var scanner in PluggableScannerBase.ScannerManager.scannerList)
            {
                if (!scanner.IsConnected())
                {
                    messageList.Insert(0, string.Format(Common.Resources.Errors.UI_ScannerNotConnected, scanner.ScannerName));
                }
                else if (scanner.enabled && !scanner.IsCalibrated())
                {
                    messageList.Insert(0, string.Format(Common.Resources.Errors.UI_ScannerNotCalibrated, scanner.ScannerName));
                }

                if (!scanner.IsNormal())
                {
                    return false;
                }
            }
            return messageList.Count == 0;
        }
    }
}
