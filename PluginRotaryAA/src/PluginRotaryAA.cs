using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PluginRotaryInterface;

namespace PluginRotaryAA
{
    //Change this class name, but keep the ": PluginRotary" portion to reference the interface
    public class PluginRotaryAA : PluginRotary
    {
        //This exposes the settings class from Properties/Settings.Designer.cs. DO NOT CHANGE
        public override System.Configuration.ApplicationSettingsBase settings
        {
            get { return global::PluginRotaryAA.Properties.Settings.Default; }
        }

        //Dictionary of PluginRotaryTemplate support only one motor, so rotaries only have one motor
        private Dictionary<string, RotaryAA> rotaries = new Dictionary<string, RotaryAA>();

        //Get list of rotaries. Append a COM port behind the pluginID if device is connected, e.g. "AA::COM5"
        public override List<string> rotaryIDs
        {
            get
            {
                List<string> list = new List<string>();

                string[] ports = System.IO.Ports.SerialPort.GetPortNames();

                foreach (var comPort in ports)
                {
                    // Joins plugin ID and port with "::", e.g. "AA" and "COM5" give "AA::COM5",
                    // which GetRotary splits again.
                    string id = pluginID + PluginUtils.tokenizer + comPort;

                    // Listing the IDs tries to connect every port not already cached. Ports that
                    // fail are not cached, so they are probed again on each call.
                    RotaryAA r = GetRotary(id);
                    if (r != null)
                        list.Add(id);
                }

                return list;
            }
        }

        //Create and connect a rotary if it doesn't already exist with the specified ID
        private RotaryAA GetRotary(string ID)
        {
            if (String.IsNullOrWhiteSpace(ID))
                return null;

            // Only connected rotaries are cached. A failed connect returns null without adding an
            // entry.
            if (!rotaries.ContainsKey(ID))
            {
                RotaryAA newRotary = new RotaryAA();

                string comPortName = PluginUtils.parseDeviceID(ID);
                
                if (String.IsNullOrWhiteSpace(comPortName))
                    return null;

                if (!newRotary.ConnectCOM(comPortName))
                    return null;

                // When the reset setting is on, the saved position is cleared each time an
                // uncached ID connects.
                if (Properties.Settings.Default.Rotary_AA_Reset_RotarySteps)
                    Properties.Settings.Default._Rotary_AA_CurrentSteps = null;

                rotaries.Add(ID, newRotary);
            }

            return rotaries[ID];
        }

        //Check whether the device with the specified ID is connected
        public override bool IsConnected(string ID)
        {
            RotaryAA r = GetRotary(ID);
            if (r == null)
                return false;

            return r.IsConnected();
        }

        //Get number of motors available
        public override bool GetNumMotors(string ID, out int motors) { motors = 1; return true; }

        //Get current motor location
        public override bool GetCurrStep(string ID, int motor, out int step)
        {
            step = 0;

            RotaryAA r = GetRotary(ID);
            if (r == null)
                return false;

            if (motor < 1 || motor > RotaryAA.nMotors)
                return false;

            // The motor argument is 1-based here, while the arrays are 0-based.
            step = r.currentSteps[motor - 1];

            return true;
        }

        //Get/Set the amount of steps for one full turn for this motor
        public override bool GetStepsPerTurn(string ID, int motor, out int steps)
        {
            steps = 0;

            RotaryAA r = GetRotary(ID);
            if (r == null)
                return false;

            if (motor < 1 || motor > RotaryAA.nMotors)
                return false;

            steps = r.stepsTurn[motor - 1];

            return true;
        }
        public override bool SetStepsPerTurn(string ID, int motor, int steps)
        {
            RotaryAA r = GetRotary(ID);
            if (r == null)
                return false;

            if (motor < 1 || motor > RotaryAA.nMotors)
                return false;

            // stepsTurn returns a new array each time, so the edited array must be assigned back.
            // The setter only stores the saved setting, which is read only while the profile
            // override is on.
            int[] turns = r.stepsTurn;
            turns[motor - 1] = steps;
            r.stepsTurn = turns;

            return true;
        }

        public override bool GetMaxSpeed(string ID, int motor, out double speed)
        {
            speed = 0;

            RotaryAA r = GetRotary(ID);
            if (r == null)
                return false;

            // The motor argument is ignored, since a single speed applies to the one motor.
            speed = r.maxSpeed;
            return true;
        }
        public override bool SetMaxSpeed(string ID, int motor, double speed)
        {
            RotaryAA r = GetRotary(ID);
            if (r == null)
                return false;

            r.maxSpeed = speed;
            return true;
        }

        //Move motor
        public override bool Move(string ID, int motor, int steps)
        {
            RotaryAA r = GetRotary(ID);
            if (r == null)
                return false;

            return r.Move(motor, steps);
        }

        //Immediately stop motors
        public override void Stop()
        {
            // Only cached, connected rotaries get the stop command.
            foreach (var v in rotaries.Values)
                v.Stop();
        }
    }
}
