using System;
using System.Collections.Generic;
using System.Configuration;

namespace PluginRotaryInterface
{
    /// <summary>
    /// Base of the rotary-table plug-ins that Common.PluginManagerRotary finds in the sub-folders of
    /// Paths.RotaryPluginPath. Device IDs are "pluginID::device".
    /// </summary>
    public abstract class PluginRotary
    {
        // The type name, as Common.PluginUtils.pluginID(Type) keys the plug-in
        public string pluginID { get { return GetType().Name; } }

        public virtual ApplicationSettingsBase settings { get { return null; } }

        public abstract List<string> rotaryIDs { get; }
        public abstract bool IsConnected(string ID);
        public abstract bool GetNumMotors(string ID, out int motors);
        public abstract bool GetCurrStep(string ID, int motor, out int step);
        public abstract bool GetStepsPerTurn(string ID, int motor, out int steps);
        public abstract bool SetStepsPerTurn(string ID, int motor, int steps);
        public abstract bool GetMaxSpeed(string ID, int motor, out double speed);
        public abstract bool SetMaxSpeed(string ID, int motor, double speed);
        public abstract bool Move(string ID, int motor, int steps);
        public abstract void Stop();

        // Rotate the motor by the given angle, as the nearest number of steps
        public virtual bool Rotate(string ID, int motor, double degrees)
        {
            int steps;
            if (!GetStepsPerTurn(ID, motor, out steps))
                return false;
            return Move(ID, motor, (int)Math.Round(degrees * steps / 360.0));
        }

        // Current angle of the motor in degrees
        public virtual bool GetCurrAngle(string ID, int motor, out double angle)
        {
            angle = 0;
            int step, steps;
            if (!GetCurrStep(ID, motor, out step) || !GetStepsPerTurn(ID, motor, out steps) || steps == 0)
                return false;
            angle = 360.0 * step / steps;
            return true;
        }

        // Move every motor of the rotary back to step 0; IDs of other plug-ins are ignored
        public virtual bool Reset(string ID)
        {
            int motors, step;
            if (ID == null || ID.Split(new[] { "::" }, StringSplitOptions.None)[0] != pluginID || !GetNumMotors(ID, out motors))
                return false;
            bool ok = true;
            for (int m = 1; m <= motors; m++)
                ok &= GetCurrStep(ID, m, out step) && (step == 0 || Move(ID, m, -step));
            return ok;
        }
    }
}
