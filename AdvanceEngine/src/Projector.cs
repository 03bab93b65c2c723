using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using Common;
using AdvanceEngine.Properties;

namespace AdvanceEngine {
    /// <summary>
    /// Class to change projector specific properties and states.
    /// </summary>
    abstract class ProjectorState {
        #region constructor

        /// <summary>
        /// Contructor.
        /// </summary>
        protected ProjectorState() {
        }

        #endregion
    }

    abstract class Projector {
        #region Projector Interface

        internal delegate void PatternChangedEventHandler(string patternID);
        internal event PatternChangedEventHandler PatternChanged;
        /// <summary>
        /// Copying is not done, so a handler removed on another thread between the check and the
        /// call can race; handlers run on the caller's thread.
        /// </summary>
        internal void CallPatternChanged(string patternID) {
            if (PatternChanged != null) {
                PatternChanged(patternID);
            }
        }

        /// <summary>
        /// Size of projection area.
        /// </summary>
        internal abstract Size size { get; set; }

        /// <summary>
        /// Visibility.
        /// </summary>
        internal abstract bool visible { get; set; }


        /// <summary>
        /// Name of projector devive.
        /// - display name for normal projectors
        /// - url for tb2 devices
        /// </summary>
        internal abstract string deviceName { get; }

        /// <summary>
        /// Manufacturer name; may be empty.
        /// </summary>
        internal abstract string manufacturerID { get; }

        /// <summary>
        /// List of supported resolutions.
        /// </summary>
        internal abstract List<string> resolutions { get; }

        /// <summary>
        /// Refresh rate;
        /// </summary>
        internal abstract int frequency { get; }

        /// <summary>
        /// Gamma value to be applied.
        /// </summary>
        internal abstract double gamma { get; set; }

        /// <summary>
        /// Show projection area.
        /// </summary>
        internal abstract void show();

        /// <summary>
        /// Hide projection area.
        /// </summary>
        internal abstract void hide();

        /// <summary>
        /// Set projection image.
        /// </summary>
        /// <param name="img">image.</param>
        internal abstract void setImage(Image img);

        /// <summary>
        /// Set project pattern:
        /// - displays built-in pattern
        /// - custom pattern via custom image
        /// </summary>
        /// <param name="patternID">Pattern to set. Also see getPatternIDs().</param>
        /// <param name="triggerEvent">Allow triggering of PatternChanged event.</param>
        internal abstract void setPattern(string patternID, bool triggerEvent=true);

        /// <summary>
        /// Returns the current pattern set.
        /// </summary>
        /// <returns></returns>
        internal abstract string getPattern();

        /// <summary>
        /// Save the projector state.
        /// </summary>
        /// <param name="patternOnly">Only save pattern.</param>
        /// <returns>The saved state.</returns>
        internal abstract ProjectorState saveState(bool patternOnly);

        /// <summary>
        /// Restore the saved state without giveing back the state.
        /// </summary>
        internal abstract void restoreState();

        /// <summary>
        /// Restore the saved state.
        /// </summary>
        /// <param name="state">State to restore</param>
        internal abstract void restoreState(ProjectorState state);

        /// <summary>
        ///  List of all supported patterns.
        /// </summary>
        /// <returns>List of ids.</returns>
        internal abstract List<string> getPatternIDs();

        #endregion
        #region Projector Base Class

        /// <summary>
        /// ID of the projector.
        /// </summary>
        internal string projectorID { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal Projector(string projID) {
            projectorID = projID;
        }

        /// <summary>
        /// Connect to the device.
        /// </summary>
        internal virtual bool Connect() {
            return true;
        }

        /// <summary>
        /// Disconnect from the device.
        /// </summary>
        internal virtual bool Disconnect() {
            return true;
        }

        /// <summary>
        /// Is the object connected to the device?
        /// </summary>
        /// <returns>True if this object is connected to the device.</returns>
        internal virtual bool IsConnected() {
            // Returns false by default; only device-backed subclasses report a connection.
            return false;
        }

        /// <summary>
        /// Set projection resolution.
        /// </summary>
        /// <param name="res">Resolution to set.</param>
        internal virtual void setResolution(string res) {
            // by default the size may be changed directly
        }
        internal virtual void preCache(Image[] imgList) {
            // by default no caching is used
        }

        /// <summary>
        /// Save properties.
        /// </summary>
        /// param name="xmlParent">The xml document.</param>
        /// param name="node">The xml node to add to.</param>
        /// <returns>True if no problems.</returns>
        [LocalizableAttribute(false)]
        internal virtual bool Save(Common.Xml xmlFactory, XmlNode parent) {
            // Gamma is written with the invariant culture so Load parses it back on any locale.
            try {
                xmlFactory.AddElement(parent,
                    "gamma",
                    gamma.ToString(CultureInfo.InvariantCulture.NumberFormat));
            } catch (Exception e) {
                // Errors are logged without a dialog; the return value of Report.Error is the
                // result.
                using (new Report.Quiet()) {
                    return Report.Error(e.Message);
                }
            }
            return true;
        }

        /// <summary>
        /// Load properties.
        /// </summary>
        /// param name="node">The xml node to load parameters from.</param>
        /// <returns>True if no problems.</returns>
        internal virtual bool Load(XmlNode parent) {
            try {
                foreach (XmlNode child in parent.ChildNodes) {
                    switch (child.Name) {
                        case "gamma": {
                                double value = 1.0;
                                // An unparsable gamma is ignored and the current value is kept;
                                // unknown child elements are skipped.
                                if (Double.TryParse(child.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
                                    gamma = value;
                                }
                            }
                            break;
                    }
                }
            } catch (Exception e) {
                using (new Report.Quiet()) {
                    return Report.Error(e.Message);
                }
            }
            return true;
        }

        #endregion
    }
}
