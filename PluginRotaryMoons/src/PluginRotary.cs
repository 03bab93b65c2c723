using System;
using System.Configuration;
using System.Collections.Generic;

namespace PluginRotaryMoons
{
    /// <summary>
    /// Host-facing plugin. Device IDs have the form pluginID + "::" + port name, and each ID maps
    /// to one cached RotaryMoons bound to that serial port.
    /// </summary>
    public class PluginRotaryMoons : PluginRotaryInterface.PluginRotary
    {
        /// <summary>
        /// Get plugin settings object
        /// </summary>
        public override ApplicationSettingsBase settings
        {
            // Returns the shared synchronized settings instance, so every stage object reads and
            // writes the same stored values.
            get { return Properties.Settings.Default; }
        }

        /// <summary>
        /// Get a list of device IDs
        /// </summary>
        public override List<string> rotaryIDs
        {
            get
            {
                List<string> IDs = new List<string>();
                // Probes every serial port on the machine. A port is listed only if a stage
                // answers the connect handshake within the ConnectCOM wait.
                foreach (string portName in System.IO.Ports.SerialPort.GetPortNames())
                {
                    // For example, "plugin::COM3" when pluginID is "plugin".
                    string ID = pluginID + PluginUtils.tokenizer + portName;
                    RotaryMoons rotary = GetRotary(ID);
                    if (rotary != null) // only continue if port can connect
                    {   // add ID to the list
                        IDs.Add(ID);
                        // The port is closed after probing, but the object stays in the cache.
                        // Later calls reopen it through IsConnected or write.
                        rotary.DisconnectCOM();
                    }
                }
                return IDs;
            }
        }

        // the easy way is to just control one rotary stage, more complex implementations can handle multiple different stages in this class
        private Dictionary<string, RotaryMoons> rotaries = new Dictionary<string, RotaryMoons>();
        /// <summary>
        /// Returns the cached stage for an ID, or creates and connects one. It returns null for a
        /// blank ID, an ID without "::", or a port that gives no answer. Failed attempts are not
        /// cached, so the next call tries again.
        /// </summary>
        private RotaryMoons GetRotary(string ID)
        {
            if (string.IsNullOrWhiteSpace(ID)) return null;
            // connect to a rotary stage if needed
            if (!rotaries.ContainsKey(ID))
            {
                // construct a new object that holds information about a rotary stage
                RotaryMoons rotary = new RotaryMoons();
                // parse out the COM port from the rotary ID
                string deviceID = PluginUtils.parseDeviceID(ID);
                if (string.IsNullOrWhiteSpace(deviceID)) return null;
                // connect to COM port
                if (!rotary.ConnectCOM(deviceID)) return null;
                // add rotary to the list
                rotaries.Add(ID, rotary);
            }
            return rotaries[ID];
        }

        /// <summary>
        /// Check if device is connected
        /// </summary>
        /// <param name="ID">device ID</param>
        /// <returns>true if device is connected</returns>
        public override bool IsConnected(string ID)
        {
            RotaryMoons rotary = GetRotary(ID);
            if (rotary == null) return false;
            return rotary.IsConnected();
        }

        /// <summary>
        /// Returns the number of rotary stage motors that are supported
        /// </summary>
        /// <param name="motors">(output) the rotary stage motor count</param>
        /// <returns>true if success</returns>
        public override bool GetNumMotors(string ID, out int motors)
        {
            // This succeeds for any ID, connected or not.
            motors = RotaryMoons.nMotors;
            return true;
        }
        /// <summary>
        /// Returns the (signed) current stage position in steps
        /// </summary>
        /// <param name="motor">motor index</param>
        /// <param name="step">(output) the current rotation step</param>
        /// <returns>true if success</returns>
        public override bool GetCurrStep(string ID, int motor, out int step)
        {
            // variable
            step = 0;
            // get rotary stage
            RotaryMoons rotary = GetRotary(ID);
            // Motor indexes are 1-based (1..nMotors). The stored arrays are 0-based.
            if (rotary == null) return false;
            // check rotary motor
            if (motor < 1 || motor > RotaryMoons.nMotors) return false;
            // return rotation step
            step = rotary.currentSteps[motor - 1];
            return true;
        }
        /// <summary>
        /// Returns the number of steps taken to do a full (360°) turn
        /// </summary>
        /// <param name="motor">motor index</param>
        /// <param name="steps">(output) the step count</param>
        /// <returns>true if success</returns>
        public override bool GetStepsPerTurn(string ID, int motor, out int steps)
        {
            steps = 0;
            RotaryMoons rotary = GetRotary(ID);
            if (rotary == null) return false;
            if (motor < 1 || motor > RotaryMoons.nMotors) return false;
            steps = rotary.stepsTurn[motor - 1];
            return true;
        }
        /// <summary>
        /// Sets the number of steps taken to do a full (360°) turn
        /// </summary>
        /// <param name="motor">motor index</param>
        /// <param name="steps">the step count</param>
        /// <returns>true if success</returns>
        public override bool SetStepsPerTurn(string ID, int motor, int steps)
        {
            RotaryMoons rotary = GetRotary(ID);
            if (rotary == null) return false;
            if (motor < 1 || motor > RotaryMoons.nMotors) return false;
            // The getter builds a fresh array from the four settings. The setter must be called so
            // the edited value is stored.
            int[] stepsTurn = rotary.stepsTurn;
            stepsTurn[motor - 1] = steps;
            rotary.stepsTurn = stepsTurn;
            return true;
        }
        /// <summary>
        /// Queries the motor maximum speed
        /// </summary>
        /// <param name="motor">motor index</param>
        /// <param name="speed">(output) the maximum speed</param>
        /// <returns>true if success</returns>
        public override bool GetMaxSpeed(string ID, int motor, out double speed)
        {
            speed = 0;
            RotaryMoons rotary = GetRotary(ID);
            if (rotary == null) return false;
            // One speed value is shared by all motors, so the motor argument is ignored here and
            // in SetMaxSpeed.
            speed = rotary.maxSpeed;
            return true;
        }
        /// <summary>
        /// Sets the motor maximum speed
        /// </summary>
        /// <param name="motor">motor index</param>
        /// <param name="speed">the maximum speed</param>
        /// <returns>true if success</returns>
        public override bool SetMaxSpeed(string ID, int motor, double speed)
        {
            RotaryMoons rotary = GetRotary(ID);
            if (rotary == null) return false;
            rotary.maxSpeed = speed;
            return true;
        }
        /// <summary>
        /// Move stage by the specified amount of steps. Function waits until the move is done.
        /// </summary>
        /// <param name="motor">motor index</param>
        /// <param name="steps">Steps to move (+ or -). Directionality is rotary model specific.</param>
        /// <returns>true if success</returns>
        public override bool Move(string ID, int motor, int steps)
        {
            RotaryMoons rotary = GetRotary(ID);
            if (rotary == null) return false;
            // The motor index is passed through without a range check.
            return rotary.Move(motor, steps);
        }
        /// <summary>
        /// Stop the unit
        /// </summary>
        public override void Stop()
        {
            // Only stages created by earlier lookups in this instance are stopped.
            foreach (RotaryMoons rotary in rotaries.Values)
            {
                rotary.Stop();
            }
        }
    }

    /// <summary>
    /// Utility functions
    /// </summary>
    class PluginUtils
    {
        public const string tokenizer = "::";
        /// <summary>
        /// Split keeps empty tokens. For example, "a::COM3" gives ["a","COM3"], and "COM3" alone
        /// gives one token, so parseDeviceID returns null.
        /// </summary>
        public static string[] tokenizeID(string ID)
        {
            return ID.Split(new string[] { tokenizer }, StringSplitOptions.None);
        }
        public static string parsePluginID(string ID)
        {
            string[] tokens = tokenizeID(ID);
            if (tokens.Length < 1) return null;
            return tokens[0];
        }
        public static string parseDeviceID(string ID)
        {
            string[] tokens = tokenizeID(ID);
            if (tokens.Length < 2) return null;
            return tokens[1];
        }
    }
}
