/*
 * Shows projector images in a borderless, topmost black form that covers the screen whose
 * DeviceName equals projectorID. Resolution, refresh rate, display name and manufacturer come from
 * that screen through DisplayResolution. A pattern is picked by name from patternTable, and its
 * generator builds an image at the current size and passes it to the subclass's setImage. Unknown
 * names fall back to no pattern. saveState and restoreState nest through a counter, so only the
 * outermost save captures values and only the matching last restore applies them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Common;
using AdvanceEngine.Properties;

namespace AdvanceEngine {
    /// <summary>
    /// Projector state for form type projector forms.
    /// </summary>
    class ProjectorFormState : ProjectorState {
        internal string patternID;
        internal double gamma;

        /// <summary>
        /// When true, restoreState brings back only the pattern and leaves gamma as it is.
        /// </summary>
        internal bool patternOnly;
    }

    /// <summary>
    /// Projector form with screen independent cross-platform capabilities.
    /// </summary>
    abstract class ProjectorForm : Projector {

        #region projector interface non-pure methods

        internal override bool visible {
            get {
                return form.Visible;
            }
            set {
                form.Visible = value;
            }
        }

        /// <summary>
        /// Returns null when no screen's DeviceName equals projectorID; updateForm then leaves the
        /// form where it is.
        /// </summary>
        internal Screen screen() {
            // get all screens and build index list
            Screen[] screens = Screen.AllScreens;
            foreach (Screen s in screens) {
                if (s.DeviceName == projectorID) {
                    return s;
                }
            }
            return null;
        }

        #region resolution

        [LocalizableAttribute(false)]
        internal override List<string> resolutions {
            get {
                // Refreshes size from the current screen bounds first, so the single entry matches
                // the live screen, for example "1920x1080" for a full-HD screen.
                updateForm();
                return new List<string>() {
                    String.Format("{0}x{1}", size.Width, size.Height),
                };
            }
        }

        internal override int frequency {
            get {
                // Returns -1 when the current display settings cannot be read for this device
                // name.
                return DisplayResolution.devFrequency(projectorID);
            }
        }
        #endregion

        internal override string deviceName {
            get {
                return DisplayResolution.GetDisplayName(projectorID);
            }
        }

        internal override string manufacturerID {
            get {
                // Empty when the device cannot be enumerated or its device ID has no segment of at
                // least three characters after the first backslash.
                return DisplayResolution.GetDisplayManufacturerID(projectorID);
            }
        }

        #endregion

        internal Form form;
        protected Image image = null;

        /// <summary>
        /// Nesting depth of saveState calls that have not yet been matched by restoreState.
        /// </summary>
        private int stateCounter = 0;
        private string patternID = String.Empty;
        /// <summary>
        /// A single shared object; every nested saveState returns this same instance.
        /// </summary>
        private ProjectorFormState state = new ProjectorFormState();

        internal ProjectorForm(string dName) : base(dName) {
            form = new Form();
            form.BackColor = System.Drawing.Color.Black;
            form.ControlBox = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Name = Common.Resources.Messages.UI_Projector;
            form.ShowIcon = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.Manual;
            form.Text = Common.Resources.Messages.UI_Projector;
            form.TopMost = true;

            form.Click += Projector_Click;
            form.Paint += Form_Paint;

            // relocate
            updateForm();

            // Keys are localized resource strings, and setPattern matches them case-insensitively.
            patternTable = new Dictionary<string, Func<bool>>() {
                {Common.Resources.Messages.UI_None,  ShowNoPattern},
                {Common.Resources.Messages.UI_Focus, ShowFocusPattern},
                {Common.Resources.Messages.UI_Phase, ShowPhasePattern},
                {Common.Resources.Messages.UI_White, ShowWhitePattern},
                {Common.Resources.Messages.UI_Black, ShowBlackPattern},
            };

            // set empty pattern
            patternID = Common.Resources.Messages.UI_None;
        }

        #region private members

        private readonly Dictionary<string, Func<bool>> patternTable;

        private void updateForm() {
            Screen s = this.screen();
            if (s == null) {
                return;
            }

            // The form is placed and sized to the full bounds to cover the whole screen.
            form.Location = s.Bounds.Location;

            // Goes through the subclass's size setter, which also sets the area the pattern
            // generators draw into.
            size = s.Bounds.Size;
        }

        #endregion
        #region form events

        private void Form_Paint(object sender, PaintEventArgs e) {
            if (image == null) {
                return;
            }
            // Redraws by passing the stored image back to setImage; nothing is drawn while image
            // is null.
            setImage(image);
        }

        private void Projector_Click(object sender, EventArgs e) {
            hide();
            // Listeners are told None, but the patternID field is not changed here.
            CallPatternChanged(Common.Resources.Messages.UI_None);
        }

        #endregion
        #region non-pure methods for projector interface

        internal override void show() {
            if (EngineHandler.InvokeRequired) {
                // Re-runs on the engine thread and returns, so the form is only touched from
                // there.
                EngineHandler.Invoke(show);
                return;
            }

            // screen might have changed
            updateForm();
            form.Show();
        }

        internal override void hide() {
            if (EngineHandler.InvokeRequired) {
                EngineHandler.Invoke(hide);
                return;
            }
            form.Hide();
        }

        internal override ProjectorState saveState(bool patternOnly) {
            ++stateCounter;
            // Example: save, save, restore, restore moves the counter 1, 2, 1, 0. Only the first
            // save captures values, and only the last restore applies them.
            if (stateCounter != 1) {
                return state;
            }

            if (state == null) {
                state = new ProjectorFormState();
            }
            state.patternID = this.patternID;
            state.gamma = this.gamma;
            state.patternOnly = patternOnly;
            return state;
        }

        internal override void restoreState(ProjectorState s) {
            --stateCounter;
            if (stateCounter != 0) {
                return;
            }

            ProjectorFormState st = s as ProjectorFormState;
            // A null state, or one of another type, blanks the image and hides the form instead of
            // restoring it.
            if (st == null) {
                setImage(null);
                hide();
            } else {
                if (!st.patternOnly) {
                    gamma = st.gamma;
                }

                // Goes through setPattern with its default triggerEvent, so PatternChanged fires
                // with the restored pattern.
                setPattern(st.patternID);
            }
        }

        internal override void restoreState() {
            restoreState(state);
        }

        internal override List<string> getPatternIDs() {
            return new List<string>(patternTable.Keys);
        }

        internal override void setPattern(string _patternID, bool triggerEvent=true) {
            try {
                // The name is stored before the lookup, so the finally block reports either the
                // requested name or UI_None after the fallback. The event fires even if the
                // generator throws.
                this.patternID = _patternID;

                Func<bool> val = null;
                foreach (KeyValuePair<string, Func<bool>> kv in patternTable) {
                    if (kv.Key.Equals(_patternID, StringComparison.OrdinalIgnoreCase)) {
                        val = kv.Value;
                        break;
                    }
                }
                if (val == null) {
                    patternID = Common.Resources.Messages.UI_None;
                    val = ShowNoPattern;
                }

                val();
            } finally {
                if (triggerEvent) {
                    CallPatternChanged(patternID);
                }
            }
        }

        internal override string getPattern() {
            return patternID;
        }
        #endregion
        #region special pattern functions

        private bool ShowNoPattern() {
            this.setImage(null);
            return true;
        }

        private bool ShowFocusPattern() {
            // Generators use the current size, so a screen that was never found leaves whatever
            // size the subclass holds.
            this.setImage(ScanImages.generateFocusPattern(size, AdvanceEngine.Properties.Settings.Default._Scanning_BinaryImagesHigh));
            return true;
        }

        private bool ShowPhasePattern() {
            this.setImage(ScanImages.generatePhasePattern(size, AdvanceEngine.Properties.Settings.Default._Scanning_PhaseImagesHigh));
            return true;
        }

        private bool ShowWhitePattern() {
            this.setImage(ScanImages.generateWhiteImage(size, AdvanceEngine.Properties.Settings.Default._Scanning_BinaryImagesHigh));
            return true;
        }

        private bool ShowBlackPattern() {
            this.setImage(ScanImages.generateBlackImage(size));
            return true;
        }
        #endregion
    }
}
