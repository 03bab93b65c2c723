using System;
using System.Collections.Generic;
using PluginRotaryInterface;

namespace Common
{
    // Rotary controller management API
    public class PluginManagerRotary : PluginManagerBase<PluginRotary>
    {
        //
        // VARIABLES
        //

        // Selected rotary
        static public string rotaryIDSet = null;
        /// <summary>
        /// First discovered ID, reused while its plugin still reports it connected. rotaryIDSet
        /// always takes precedence over it.
        /// </summary>
        static private string rotaryIDCached = null;

        //
        // METHODS
        //

        // Return IDs of all rotaries
        static public List<string> rotaryIDs
        {
            get
            {
                // Every plugin is queried on each read, in plugin list order. IDs reported by more
                // than one plugin appear more than once.
                List<PluginRotary> rotaries = GetPluginList();
                List<String> ret = new List<String>();
                foreach (PluginRotary r in rotaries)
                {
                    List<String> iDs = r.rotaryIDs;
                    ret.AddRange(iDs);
                }
                return ret;
            }
        }

        // This computed property returns assigned rotary IDs
        // Otherwise it returns first found rotary ID
        static public string rotaryID
        {
            get
            {
                // A non-blank assigned ID is returned even when that rotary is not connected.
                if (!String.IsNullOrWhiteSpace(rotaryIDSet))
                    return rotaryIDSet;
                // Recheck the cached ID so a disconnected rotary is dropped and discovery runs
                // again.
                if (IsConnected(rotaryIDCached))
                    return rotaryIDCached;

                List<string> ids = rotaryIDs;
                // With no rotaries this returns null, and every overload without an ID passes that
                // null on to GetPlugin.
                if (ids.Count == 0)
                    return null;

                // Caches the first ID in plugin order. Later reads reuse it while it stays
                // connected.
                rotaryIDCached = ids[0];
                return rotaryIDCached;
            }
        }

        static public PluginRotary GetRotary() { return GetPlugin(rotaryID); }

        // Rotate motor to the specified angle
        static public bool Rotate(int motor, double degrees)
        {
            // Overloads without an ID read rotaryID on every call, which can query all plugins.
            return Rotate(rotaryID, motor, degrees);
        }
        static public bool Rotate(String ID, int motor, double degrees)
        {
            // Returns false when no plugin is found for the ID. The same applies to the other ID
            // overloads.
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.Rotate(ID, motor, degrees);
        }

        // Move motor on the specified amount of steps
        static public bool Move(int motor, int steps)
        {
            return Move(rotaryID, motor, steps);
        }
        static public bool Move(String ID, int motor, int steps)
        {
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.Move(ID, motor, steps);
        }

        // Stop motors
        static public void Stop()
        {
            List<PluginRotary> rotaries = GetPluginList();
            foreach (PluginRotary r in rotaries)
            {
                // Stops every plugin, not just the one for rotaryID.
                r.Stop();
            }
        }

        // Home (reset) all plugins with the specified rotaty ID
        static public bool Reset()
        {
            return Reset(rotaryID);
        }
        static public bool Reset(String ID)
        {
            List<PluginRotary> rotaries = GetPluginList();
            foreach (PluginRotary r in rotaries)
            {
                // Every plugin gets the ID, and their results are ignored, so this always returns
                // true.
                r.Reset(ID);
            }
            return true;
        }

        // Check if rotary is connected (have corresponding plugin)
        // Return FALSE if the corresponding plugin was not found
        static public bool IsConnected()
        {
            return IsConnected(rotaryID);
        }
        static public bool IsConnected(String ID)
        {
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.IsConnected(ID);
        }

        // Return number of motors for the rotary corresponding to the specified ID
        static public bool GetNumMotors(out int motors)
        {
            return GetNumMotors(rotaryID, out motors);
        }
        static public bool GetNumMotors(string ID, out int motors)
        {
            // Out values are zeroed first, so callers see 0 when false is returned because no
            // plugin was found.
            motors = 0;
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.GetNumMotors(ID, out motors);
        }

        // Return current step value for the specified motor
        static public bool GetCurrStep(int motor, out int step)
        {
            return GetCurrStep(rotaryID, motor, out step);
        }
        static public bool GetCurrStep(string ID, int motor, out int step)
        {
            step = 0;
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.GetCurrStep(ID, motor, out step);
        }

        // Return current angle for the specified motor
        static public bool GetCurrAngle(int motor, out double angle)
        {
            return GetCurrAngle(rotaryID, motor, out angle);
        }
        static public bool GetCurrAngle(string ID, int motor, out double angle)
        {
            angle = 0;
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.GetCurrAngle(ID, motor, out angle);
        }

        // Return number of steps that defines 360 degrees turn for the motor
        static public bool GetStepsPerTurn(int motor, out int steps)
        {
            return GetStepsPerTurn(rotaryID, motor, out steps);
        }
        static public bool GetStepsPerTurn(string ID, int motor, out int steps)
        {
            steps = 0;
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.GetStepsPerTurn(ID, motor, out steps);
        }

        // Set number of steps that defines 360 degrees turn for the motor
        static public bool SetStepsPerTurn(int motor, int steps)
        {
            return SetStepsPerTurn(rotaryID, motor, steps);
        }
        static public bool SetStepsPerTurn(string ID, int motor, int steps)
        {
            PluginRotary rotary = GetPlugin(ID);
            if (rotary == null)
                return false;
            return rotary.SetStepsPerTurn(ID, motor, steps);
        }
    }
}
