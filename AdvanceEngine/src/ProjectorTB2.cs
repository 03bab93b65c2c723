/*
 * Presents the projector of a TB2 scanner to the engine, forwarding connection, resolution,
 * brightness, pattern and delay calls to the static TB2Manager by numeric serial. Width, height,
 * pattern ID and gamma are cached after Connect or a setter, and their getters return the cache
 * rather than querying the device. saveState and restoreState are nested through a counter, so
 * only the outermost pair snapshots and reapplies pattern and gamma. Projection is driven by named
 * patterns; show and hide only marshal onto the engine thread, and setImage only inspects the
 * image's tag.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Common;
using Common.Resources;
using System.ComponentModel;
using SBSDKNet;


namespace AdvanceEngine
{
    internal class ProjectorTB2 : Projector
    {
        /// <summary>
        /// -1 until a name with two tokens is parsed; connecting by IP can replace it with the
        /// device's serial.
        /// </summary>
        private int serial = -1;
        private string ipAddr;
        private bool mVisible = true;
        private int width, height;
        private string patternID = string.Empty;
        /// <summary>
        /// Holds the last gamma the device accepted; savedState is a separate snapshot, so later
        /// changes here do not alter it.
        /// </summary>
        private ProjectorTriggerState state = new ProjectorTriggerState();
        private ProjectorTriggerState savedState;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first gamma change is always accepted.
        /// </summary>
        private DateTime mLastGamma;
        /// <summary>
        /// Nesting depth of saveState calls still waiting for their restoreState.
        /// </summary>
        int stateCounter = 0;

        internal ProjectorTB2(string dName)
            : base(dName)
        {
            // display name contains serialg, set serial
            patternID = Messages.UI_None;
            // For example, a name whose second token is "1234" gives serial 1234; any other token
            // count leaves -1, and a non-numeric token makes int.Parse throw.
            string[] parts = PluginUtils.tokenizeID(dName);
            if (parts.Length != 2) {
                serial = -1;
            }
            else {
                serial = int.Parse(parts[1]);
            }
        }

        internal ProjectorTB2(string dName, string ipAddr)
            : this(dName)
        {
            this.ipAddr = ipAddr;
        }

        #region Interface Methods

        internal override bool Connect()
        {
            // An existing connection is reused; only the pattern, resolution and address are read
            // again.
            var success = IsConnected();
            if (!success) {
                // connect by IP addr if it's provided, else by stored serial
                if (!string.IsNullOrEmpty(ipAddr)) {
                    if (success = TB2Manager.Connect(ipAddr, ref serial)) {
                        projectorID = "TB2::" + serial;
                    }
                }
                else {
                    success = TB2Manager.Connect(serial);
                }
            }
            
            if (success) {
                // The result covers the connection, this first pattern read and the resolution
                // read; the second pattern read and the address read below are not checked.
                success = TB2Manager.GetProjectorPattern(serial, out patternID);
            }
            if (success) {
                Size sz = new Size();
                success = TB2Manager.GetProjectorResolution(serial, out sz);
                if (success) {
                    width = sz.Width;
                }
                if (success) {
                    height = sz.Height;
                }
                TB2Manager.GetProjectorPattern(serial, out patternID);
                TB2Manager.GetIPAddress(serial, out ipAddr);
            }
            return success;
        }

        internal override bool Disconnect()
        {
            patternID = Messages.UI_None;
            return TB2Manager.Disconnect(serial);
        }

        internal override bool IsConnected()
        {
            return TB2Manager.IsConnected(serial);
        }

        #endregion

        // called by calibrationControl to determine show/hide
        internal override bool visible {
            get { return mVisible; }
            set {
                mVisible = value;
            }
        }

        internal override Size size {
            get { return new Size(width, height); }
            set {
                this.width = value.Width;
                this.height = value.Height;
            }
        }

        internal override double gamma {
            get { return state.gamma; }
            set {
                DateTime now = mLastGamma;
                // Changes are throttled: with changes at 0, 50 and 120 ms, only those at 0 and 120
                // ms reach the device. The timestamp moves even when the device rejects the value,
                // but the cached gamma changes only on success.
                if (now.AddMilliseconds(100) < DateTime.Now) {
                    mLastGamma = DateTime.Now;
                    if (!TB2Manager.SetProjectorBrightness(serial, value)) return;
                    state.gamma = value;
                }
            }
        }


        #region Trigger specific properties
        [System.ComponentModel.Localizable(false)]
        internal override List<string> resolutions {
            get {
                List<string> sl = new List<string>();
                TB2Manager.GetProjectorResolutionList(serial, out sl);
                return sl;
            }
        }

        internal override void setResolution(string res)
        {
            // The size is read back from the device rather than taken from res, so width and
            // height reflect what the projector reports.
            TB2Manager.SetProjectorResolution(serial, res);
            Size sz;
            TB2Manager.GetProjectorResolution(serial, out sz);
            width = sz.Width;
            height = sz.Height;
        }

        internal override int frequency {
            get {
                // Models not listed below fall back to 60 Hz.
                int freq = 60;  // Default
                // get specific frequency for TB2_L
                var model = (SBScannerModel)TB2Manager.GetScannerModel(serial);

                switch (model) {
                    case SBScannerModel.SB_SCANNER_TESTBOX_2: freq = 60; break;
                    case SBScannerModel.SB_SCANNER_TESTBOX_2L:
                    case SBScannerModel.SB_SCANNER_TSENSOR_1_3L:
                    case SBScannerModel.SB_SCANNER_TSENSOR_STAR_2: 
                    case SBScannerModel.SB_SCANNER_TSENSOR_MFG_2: freq = 500; break;
                    default:
                        freq = 60;
                        break;
                }
                return freq;
             }
        }

        #endregion

        #region Properties

        internal override string deviceName {
            get { return "Trigger v2"; }
        }

        internal override string manufacturerID {
            get { return "TB2"; }
        }

        #endregion

        internal override void show()
        {
            // Only moves the call onto the engine thread; nothing else is done.
            if (EngineHandler.InvokeRequired) {
                EngineHandler.Invoke(new Action(show));
                return;
            }
        }
        internal override void hide()
        {
            if (EngineHandler.InvokeRequired) {
                EngineHandler.Invoke(new Action(hide));
                return;
            }
        }

        #region State Saving

        internal override ProjectorState saveState(bool patternOnly)
        {
            // For example, save, save, restore, restore takes the snapshot at the first save,
            // returns that same snapshot to the second save, and applies it only at the second
            // restore.
            stateCounter++;
            if (stateCounter != 1) {
                return savedState;
            }

            if (state == null) {
                state = new ProjectorTriggerState();
            }

            state.patternID = patternID;
            state.gamma = gamma;
            state.patternOnly = patternOnly;

            savedState = new ProjectorTriggerState();
            savedState.patternID = state.patternID;
            savedState.gamma = state.gamma;
            savedState.patternOnly = state.patternOnly;
            return savedState;
        }


        internal override void restoreState(ProjectorState s)
        {
            stateCounter--;
            if (stateCounter != 0) {
                return;
            }

            // Anything that is not a ProjectorTriggerState, null included, clears the image and
            // hides the projector instead of restoring.
            ProjectorTriggerState state = s as ProjectorTriggerState;
            if (state == null) {
                setImage(null);
                hide();
                return;
            } 

            if (!state.patternOnly ) {
                // Goes through the throttled gamma setter, so this is skipped if another gamma
                // change was accepted in the last 100 ms.
                gamma = state.gamma;
            } 
            setPattern(state.patternID, true);
        }

        internal override void restoreState()
        {
            // Falls back to the live state when nothing was saved; the call still decrements the
            // nesting counter.
            restoreState(savedState ?? this.state);
        }
         #endregion


        #region Image Control Methods

        // called by calibration controller to set image
        internal override void setImage(Image a_Image)
        {
            if (EngineHandler.InvokeRequired) {
                EngineHandler.Invoke(new Action(() => { setImage(a_Image); }));
                return;
            }
            // Null images are ignored; any other image only has its tag checked, and one without a
            // PImageTag brings up a warning box.
            if (a_Image == null)
                return;

            if (a_Image.Tag != null && a_Image.Tag.GetType() == typeof(PImageTag)) {
                PImageTag imageTag = (PImageTag)a_Image.Tag;
            } else {
                MessageBox.Show("WARNING:: NO IMAGE TAG FOR TRIGGER BOX");
            }
        }
        #endregion

        internal override List<string> getPatternIDs()
        {
            return TB2Manager.GetPatternNames();
        }

        internal override void setPattern(string _patternID, bool triggerEvent = true)
        {
            try {
                // patternID is stored before the device call, so getPattern returns the requested
                // pattern even if the call fails, and the finally block raises the change event
                // even when it throws.
                patternID = _patternID;
                TB2Manager.SetProjectorPattern(serial, patternID);
            } finally {
                if (triggerEvent) {
                    CallPatternChanged(patternID);
                }
            }
        }

        internal override string getPattern()
        {
            return patternID;
        }

        #region Debug/Test/Unsorted
        internal int GetProjectorDelay()
        {
            int delay = 0;
            var success = TB2Manager.GetProjectorDelay(serial, out delay);
            // A failed read returns 0, the same value as a real zero delay.
            if (!success) { return 0; }
            return delay;
        }

        internal bool SetProjectorDelay(int delay)
        {
            var success = TB2Manager.SetProjectorDelay(serial, delay);
            return success;
        }

        public bool GetNumPatterns(out int binary, out int phase)
        {
            binary = 0; phase = 0;
            return TB2Manager.GetNumPatterns(serial, out binary, out phase);
        }
        #endregion 
    }
}
