using System.Collections.Generic;
using System.Windows.Forms;
using Common;

namespace AdvanceEngine {
    /// <summary>
    /// Image Tag to combine with system.
    /// project images enhanced with the tag.
    /// </summary>
    public class PImageTag {
        /// <summary>
        /// TB standard images.
        /// </summary>
        public enum eImage : int {
            T_INVALID = -1,
            T_BLACK   =  0,
            T_WHITE   =  1,

            // structured light 1 == hard binary coded
            T_B0 = 2,
            T_B1 = 3,
            T_B2 = 4,
            T_B3 = 5,
            T_B4 = 6,
            T_B5 = 7,
            T_B6 = 8,

            // structured light 2
            T_P0 = 9,
            T_P1 = 10,
            T_P2 = 11,
            T_P3 = 12,
            T_P4 = 13,
            T_P5 = 14,
            T_P6 = 15,
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PImageTag() {
            mId = eImage.T_INVALID;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aId"></param>
        public PImageTag(eImage aId) {
            mId = aId;
        }

        /// <summary>
        /// Id if it is an standard TB image.
        /// </summary>
        public eImage mId;

        /// <summary>
        /// Arbitrary text if it is no TB image.
        /// </summary>
        public string mString;

        /// <summary>
        /// Convert to sequence string to transfer via usb to projector.
        /// </summary>
        /// <returns>Converted string.</returns>
        public string SequenceString(){
            // Two-digit id for the projector protocol, e.g. T_B3 gives "05"; T_INVALID gives
            // "-01".
            return ((int)mId).ToString("00");
        }

    }

    /// <summary>
    /// Factory to create any type of projector. This is the right place
    /// to extend the system with a projector class representing a
    /// projector connected to a new type of hardware.
    /// </summary>
    static class ProjectorFactory {
        public const string PT_PREFIX = "Trigger_";
        public const string PT2_PREFIX = "TB2::";

        /// <summary>
        /// Cleanup factory.
        /// </summary>
        internal static void Exit() {
            // Disconnects every cached projector before the cache is cleared, so Get creates fresh
            // instances afterwards.
            foreach (Projector i in projectors) {
                i.Disconnect();
            }
            projectors.Clear();
        }

        /// <summary>
        /// List of all projector ids:
        /// - for all screens this is the screen name
        /// - for TB USB this is the Trigger_COM-port
        /// - for TB2 this is the TB2:: device
        /// </summary>
        /// <returns></returns>
        internal static List<string> GetProjectorIDs() {
            List<string> ids = new List<string>();

            // The primary screen is left out so the user desktop is never offered as a projector.
            foreach (Screen s in Screen.AllScreens) {
                if (s.Primary) {
                    continue;
                }
                ids.Add(s.DeviceName);
            }

            List<ProjectorTriggerFinder.ProjectorID> lpti;
            if (ProjectorTriggerFinder.GetProjectorTriggers(out lpti)) {
                foreach (ProjectorTriggerFinder.ProjectorID pti in lpti) {
                    ids.Add(PT_PREFIX + pti.id);
                }
            }

            List<string> ldev = TB2Manager.GetDeviceList();
            foreach (string s in ldev) {
                ids.Add(PT2_PREFIX + s);
            }

            return ids;
        }

        /// <summary>
        /// Create projector.
        /// </summary>
        /// <param name="projectorID">See GetProjectorIDs() for ids.</param>
        /// <returns></returns>
        internal static Projector Get(string projectorID) {
            // avoid errors by empty projectors
            if (projectorID == null) {
                return null;
            }

            // return already created instance, if available
            foreach (Projector p in projectors) {
                // One instance per id; repeated calls share state, forms and connections.
                if (p.projectorID == projectorID) {
                    return p;
                }
            }

            // required to be able to move projector fullscreen form via setID engine command
            // when using trigger based projectors; because they will create a form fullscreen
            // independent of the setID (#projectorID) of the plugin:
            // first will be the creation of the standard projector form
            // then the one in the protected area will be the one showing the connection
            // to the trigger projector
            Projector proj = null;
            // Runs on the engine UI thread because the projector classes create forms there.
            EngineHandler.InvokeIfRequired(() => {
                // create projector if it is based on screen name
                foreach (Screen s in Screen.AllScreens) {
                    if (s.DeviceName == projectorID) {
                        proj = new ProjectorSlimDX(s.DeviceName);
                        projectors.Add(proj);
                    }
                }

                // "Trigger_" ids are split on '_'; an id whose trigger part contains another '_'
                // gives more than two parts and creates nothing.
                if (projectorID.StartsWith(PT_PREFIX)) {
                    string[] spl = projectorID.Split('_');
                    if (spl.Length == 2) {
                        string id = spl[1];
                        // create projector id based on custom usb projector id
                        List<ProjectorTriggerFinder.ProjectorID> lpti;
                        if (ProjectorTriggerFinder.GetProjectorTriggers(out lpti)) {
                            foreach (ProjectorTriggerFinder.ProjectorID pti in lpti) {
                                // The trigger must still be found on USB at creation time;
                                // otherwise proj stays null and nothing is cached.
                                if (pti.id == id) {
                                    proj = new ProjectorTrigger(projectorID, pti.comPort);
                                    projectors.Add(proj);
                                }
                            }
                        }
                    }
                }

                // TB2 device selection
                if (projectorID.StartsWith(PT2_PREFIX)) {
                    // The TB2 id is split on '_' with the prefix kept in the first part; without
                    // exactly one '_' the whole id is passed on.
                    string[] spl = projectorID.Split('_');
                    if (spl.Length == 2) {
                        string manufacturer = spl[0];
                        string comPort = spl[1];
                        proj = new ProjectorTB2(manufacturer, comPort);
                    } else {
                        proj = new ProjectorTB2(projectorID);
                    }
                    // TB2 projectors are always cached, even for ids that name no present device.
                    projectors.Add(proj);

                    // dont need anything from here; this was just to check if this works
                    PluginUtils.tokenizeID(projectorID);
                }
            });

            return proj;
        }

        #region members

        private static List<Projector> projectors = new List<Projector>();

        #endregion
    }
}
