/*
 * Drives a single stepper motor over a serial port with CR-terminated text commands. Connecting
 * opens the port at 38400 8N1, checks the header and license replies, then reads the device's own
 * motion profile. Move sends profile, step count, mode and direction as separate commands with a
 * commandTimeout pause after each, starts the motion, polls until the device answers again and
 * then updates the stored position. Position, steps per turn, speeds and timeout are kept in the
 * application settings, and the override setting picks between the stored speeds, acceleration and
 * steps per turn and the device profile.
 */
using System;
using System.Linq;
using System.IO.Ports;
using Common;
using System.Windows.Forms;

using System.Threading;

namespace PluginRotaryAA
{
    class RotaryAA
    {
        /// <summary>
        /// Fixed at one motor; every per-motor array here has this length.
        /// </summary>
        public static int nMotors { get { return 1; } }

        private EventWaitHandle comEventHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

        private SerialPort port = new SerialPort();
        private string buffer = "";
        private string endChar = '\r'.ToString();
        private int currMotor = 1;
        /// <summary>
        /// Pause in milliseconds after each command before the next read or write.
        /// </summary>
        private int commandTimeout = 100;

        private class MotorSetting
        {
            public double accel;
            public double baseSpeed;
            public double maxSpeed;
            public int stepsturn;
        }
        /// <summary>
        /// Profile read from the device at connect; the speed, acceleration and steps-per-turn
        /// getters use it while the override setting is off.
        /// </summary>
        private MotorSetting defaultSetting = new MotorSetting();

        //Unnecesary array setter/resetter
        private int[] checkArray(int[] arr, int val)
        {
            // A right-length array is returned as is; anything else, e.g. null after a reset,
            // becomes a new array filled with val, so val 0 gives {0}.
            if (arr != null && arr.Length == nMotors)
                return arr;

            arr = new int[nMotors];
            for (int i = 0; i < nMotors; ++i)
                arr[i] = val;

            return arr;
        }

        //Current position that the motors have moved to
        public int[] currentSteps
        {
            get
            {
                // Writes the normalized array back, so a position cleared to null reads as 0 from
                // here on.
                Properties.Settings.Default._Rotary_AA_CurrentSteps = checkArray(Properties.Settings.Default._Rotary_AA_CurrentSteps, 0);
                return Properties.Settings.Default._Rotary_AA_CurrentSteps;
            }
            set { Properties.Settings.Default._Rotary_AA_CurrentSteps = value; }
        }

        //Range of possible steps that these motors can move to. This is for display purposes and does not prevent the motors from moving
        public int[] maxSteps { get { return new int[nMotors]; } }
        public int[] minSteps { get { return new int[nMotors]; } }

        //Motor settings, read from the device unless overridden in the settings
        public double maxSpeed
        {
            get
            {
                // With override off the device value wins; the setter always writes the setting,
                // so a set value only matters once override is on.
                if (!Properties.Settings.Default.Rotary_AA_OverrideMotorProfile)
                    return defaultSetting.maxSpeed;
                return Properties.Settings.Default.Rotary_AA_MaxSpeed;
            }
            set { Properties.Settings.Default.Rotary_AA_MaxSpeed = value; }
        }
        public double baseSpeed
        {
            get
            {
                if (!Properties.Settings.Default.Rotary_AA_OverrideMotorProfile)
                    return defaultSetting.baseSpeed;
                return Properties.Settings.Default.Rotary_AA_BaseSpeed;
            }
            set { Properties.Settings.Default.Rotary_AA_BaseSpeed = value; }
        }
        public double acceleration
        {
            get
            {
                if (!Properties.Settings.Default.Rotary_AA_OverrideMotorProfile)
                    return defaultSetting.accel;
                return Properties.Settings.Default.Rotary_AA_Acceleration;
            }
            set { Properties.Settings.Default.Rotary_AA_Acceleration = value; }
        }
        public int[] stepsTurn
        {
            get
            {
                // Built fresh on each read, so editing an element of the result stores nothing;
                // assign the array back through the setter.
                int[] stepsturn = new int[nMotors];
                if (Properties.Settings.Default.Rotary_AA_OverrideMotorProfile)
                {
                    if (nMotors > 0)
                        stepsturn[0] = Properties.Settings.Default.Rotary_AA_StepsTurn;
                }
                else
                {
                    stepsturn[0] = defaultSetting.stepsturn;
                }
                
                return stepsturn;
            }
            set
            {
                // Only the first element is stored; an empty array leaves the setting unchanged.
                int[] newS = value;
                if (newS.Length > 0)
                {
                    Properties.Settings.Default.Rotary_AA_StepsTurn = newS[0];
                }
            }
        }

        //Timeout setting
        public int timeout
        {
            get { return Properties.Settings.Default.Rotary_AA_Timeout; }
            set { Properties.Settings.Default.Rotary_AA_Timeout = value; }
        }

        //The motor resets back to 0 whenever it completes a full turn
        public void checkCurrentSteps()
        {
            var steps = currentSteps;
            var turns = stepsTurn;

            // Folds each position into one turn, e.g. 1700 with 1600 per turn becomes 100; the C#
            // remainder keeps the sign, so -1700 becomes -100, and 0 steps per turn is skipped.
            for (int i = 0; i < steps.Length; ++i)
                if (turns[i] != 0)
                    steps[i] %= turns[i];
        }

        //Write 3 bytes
        private bool write3bytes(int i)
        {
            if (!IsConnected())
                return false;

            // Big-endian low 24 bits, e.g. 0x012345 is sent as 0x01, 0x23, 0x45; higher bits are
            // dropped.
            byte[] bytes = new byte[3];
            bytes[0] = (byte)((i >> 16) & 0xFF);
            bytes[1] = (byte)((i >> 8) & 0xFF);
            bytes[2] = (byte)(i & 0xFF);

            if (port == null)
                return false;

            port.Write(bytes, 0, 3);
            return true;
        }

        //Write a string
        private bool write(string str)
        {
            if (!IsConnected())
                return false;

            port.Write(str);
            return true;
        }

        //Parse the busy variable from the returned string
        private int parseBusy()
        {
            // The last "B<motor>" tag holds the newest report; -1 means the tag is missing or its
            // three value characters have not all arrived.
            int index = buffer.LastIndexOf("B" + currMotor);
            if (index == -1)
                return -1;

            //See if we have enough bytes to read
            if (index + 4 >= buffer.Length)
                return -1;

            // Character codes 0, 1, 2 after the tag give 0*65536 + 1*256 + 2 = 258.
            int[] seperatedBytes = { buffer[index + 2], buffer[index + 3], buffer[index + 4] };
            int value = seperatedBytes[0] << 16;
            value += seperatedBytes[1] << 8;
            value += seperatedBytes[2];

            // Consumes through the value so the same report is not parsed twice.
            buffer = buffer.Substring(index + 5);

            return value;
        }

        //Disconnects from the motor
        public void DisconnectCOM()
        {
            if (port.IsOpen)
            {
                port.DiscardInBuffer();
                port.DiscardOutBuffer();
                port.Close();
            }
        }

        public bool IsConnected()
        {
            if (port == null)
                return false;

            return port.IsOpen;
        }

        //Attempt to connect to motor
        public bool ConnectCOM()
        {
            return ConnectCOM(port.PortName);
        }
        public bool ConnectCOM(string portName)
        {
            if (String.IsNullOrWhiteSpace(portName))
                return false;

            // Same port already open counts as connected and skips the handshake.
            if (port.IsOpen && port.PortName == portName)
                return true;

            DisconnectCOM();

            port.ReadTimeout = 200; //Should not need more than this to read response
            port.WriteTimeout = 300;

            port.NewLine = endChar;

            port.PortName = portName;
            port.BaudRate = 38400;
            port.Parity = Parity.None;
            port.DataBits = 8;
            port.StopBits = StopBits.One;

            try
            {
                port.Open();

                // Handshake order is header, license, then profile; failing either of the first
                // two closes the port and returns false.
                if (!GetAAHeader())
                {
                    DisconnectCOM();
                    return false;
                }

                //Check license
                if (!GetAALicense())
                {
                    MessageBox.Show("This motor is not licensed to be used with FlexScan3D");
                    DisconnectCOM();
                    return false;
                }

                // Its result is ignored, so a failed profile read still leaves the port connected.
                GetAADefaultSetting();
                return true;
            }
            catch { }

            // Exceptions such as a busy or missing port in Open end here as false.
            return false;
        }

        private bool GetAAHeader()
        {
            try
            {
                write("@0$" + endChar);
                Thread.Sleep(commandTimeout);
                // Passes on a reply starting with "SMS"; the second ReadLine consumes one more
                // reply line so it is not read as the next command's answer.
                string buf = port.WaitForInput().ReadLine();
                port.WaitForInput().ReadLine();

                if (buf.StartsWith("SMS"))
                    return true;
            }
            catch { }

            return false;
        }

        //Check license
        private bool GetAALicense()
        {
            try
            {
                write("@0VT2" + endChar);
                Thread.Sleep(commandTimeout);
                string buf = port.WaitForInput().ReadLine();

                // Passes on a reply starting with "123"; a timeout or other exception yields
                // false.
                if (buf.StartsWith("123"))
                    return true;
            }
            catch { }

            return false;
        }

        private bool GetAADefaultSetting()
        {
            try
            {
                write("@0VA2" + endChar);
                Thread.Sleep(commandTimeout);
                // Each query reads one numeric line; a timeout or parse failure stops the sequence
                // and later fields keep their old values.
                defaultSetting.accel = Double.Parse(port.WaitForInput().ReadLine());

                write("@0VB2" + endChar);
                Thread.Sleep(commandTimeout);
                defaultSetting.baseSpeed = Double.Parse(port.WaitForInput().ReadLine());

                write("@0VM2" + endChar);
                Thread.Sleep(commandTimeout);
                defaultSetting.maxSpeed = Double.Parse(port.WaitForInput().ReadLine());

                write("@0VN2" + endChar);
                Thread.Sleep(commandTimeout);
                defaultSetting.stepsturn = Int32.Parse(port.WaitForInput().ReadLine());

                return true;
            }
            catch { }

            return false;
        }

        //Immediately sends the stop command
        public void Stop()
        {
            if (!IsConnected())
                return;

            Thread.Sleep(commandTimeout);
            write("@0H" + endChar);
        }

        //Instructs the motor to move by the specified number of steps and waits until the device responds again
        public bool Move(int motor, int steps)
        {
            if (!IsConnected())
                return false;

            comEventHandle.Reset();

            // Zero steps succeeds without sending anything or changing the position.
            if (steps == 0)
                return true;

            // Magnitude is sent as the step count and sign as a separate direction command, e.g.
            // -400 sends N1_400 then "@0-".
            int numSteps = Math.Abs(steps);

            // Profile values follow the override setting at call time; with eight 100 ms pauses,
            // at least 800 ms pass before the wait below.
            write("@0A1_" + acceleration + endChar); //Acceleration
            Thread.Sleep(commandTimeout);

            write("@0B1_" + baseSpeed + endChar); //Base speed
            Thread.Sleep(commandTimeout);
            
            write("@0M1_" + maxSpeed + endChar); //Max speed motor 1
            Thread.Sleep(commandTimeout);

            write("@0N1_" + numSteps + endChar); //Step amount.
            Thread.Sleep(commandTimeout);

            write("@0T1_100" + endChar); //Time delay
            Thread.Sleep(commandTimeout);

            write("@0R8" + endChar); //R mode 8 = profile motion. Motion that automatically moves the motor according to above settings
            Thread.Sleep(commandTimeout);

            if (steps < 0)
                write("@0-" + endChar);
            else
                write("@0+" + endChar);
            Thread.Sleep(commandTimeout);

            write("@0G1" + endChar); //G1 executes motion command. Go!
            Thread.Sleep(commandTimeout);

            // Repeats the license query every 500 ms until a reply starting with "123" comes back,
            // treated as the device answering again after the motion; attempts are not limited.
            while (!GetAALicense())
            {
                Thread.Sleep(500);
            }

            //Update current position
            int moveAmt = numSteps;

            // motor only indexes the stored position, so any value other than 1 is out of range.
            if (steps < 0)
                currentSteps[motor - 1] -= moveAmt;
            else
                currentSteps[motor - 1] += moveAmt;

            checkCurrentSteps();

            // The error code is read but not used; Move returns true once the wait ends.
            int lastError = GetErrorCode();
            return true;
        }

        //Get the last error code
        public int GetErrorCode()
        {
            write("@0!" + endChar);
            Thread.Sleep(commandTimeout);

            // A non-numeric reply makes Int32.Parse throw, and nothing here catches it.
            string buf = port.WaitForInput().ReadLine();
            return Int32.Parse(buf);
        }
    }
}
