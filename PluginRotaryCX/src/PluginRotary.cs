/*
 * Exposes CX rotary devices on serial ports through the plugin interface. A device ID is the
 * plugin ID, "::" and a port name, and GetRotary opens and handshakes that port once, then caches
 * the RotaryCX under that ID. Every plugin call resolves its ID through GetRotary, so even a query
 * can open a port, and a port that failed is tried again on the next call because it is not
 * cached. RotaryCX sends text commands at 115200 baud and blocks in Move until the device signals
 * the end. It keeps position and steps per turn in the shared user settings, for its single motor,
 * numbered 1.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO.Ports;
using Common;
using System.Linq;
using System.Threading;
using System.Text;

namespace PluginRotaryCX
{
    public class PluginRotaryCX : PluginRotaryInterface.PluginRotary
    {
        #region Public Methods

        public override ApplicationSettingsBase settings
        {
            get { return Properties.Settings.Default; }
        }

        /// <summary>
        /// Probes every serial port name the system reports, and GetRotary opens each port not yet
        /// cached, so reading this list can connect devices and takes time for each port that does
        /// not answer.
        /// </summary>
        public override List<string> rotaryIDs
        {
            get
            {
                List<string> rotaries = new List<string>();
                string[] ids = SerialPort.GetPortNames();

                foreach (var id in ids)
                {
                    string deviceID = pluginID + PluginUtils.tokenizer + id;
                    RotaryCX v = GetRotary(deviceID);
                    if (v != null)
                        rotaries.Add(deviceID);
                }

                return rotaries;
            }
        }

        #endregion


        #region Accessors

        /// <summary>
        /// Returns the cached RotaryCX for an ID or connects a new one; the port is the part after
        /// "::", e.g. "&lt;plugin&gt;::COM3" gives COM3, and a failed parse or handshake returns
        /// null.
        /// </summary>
        RotaryCX GetRotary(string ID)
        {
            if (String.IsNullOrWhiteSpace(ID))
                return null;

            if (!rotaries.ContainsKey(ID))
            {
                RotaryCX r = new RotaryCX();

                string portString = PluginUtils.parseDeviceID(ID);
                if (String.IsNullOrWhiteSpace(portString))
                    return null;

                if (!r.ConnectCOM(portString))
                    return null;

                // With the reset setting on, the stored position is cleared on each new
                // connection. The next read of currentSteps then rebuilds it as zeros.
                if(Properties.Settings.Default.Rotary_CX_Reset_RotarySteps)
                    Properties.Settings.Default._Rotary_CX_CurrentSteps = null;
                
                // Only a port that passed the handshake is cached, and later calls reuse it
                // without reconnecting, even if the port has since closed.
                rotaries.Add(ID, r);
            }

            return rotaries[ID];
        }

        public override bool IsConnected(string ID)
        {
            RotaryCX r = GetRotary(ID);
            if (r == null)
                return false;

            return r.IsConnected();
        }

        /// <summary>
        /// Always reports one motor, without looking up or connecting the ID.
        /// </summary>
        public override bool GetNumMotors(string ID, out int motors)
        {
            motors = RotaryCX.nMotors;
            return true;
        }

        /// <summary>
        /// Motors are numbered from 1, so motor 1 reads element 0 and any other number fails.
        /// </summary>
        public override bool GetCurrStep(string ID, int motor, out int step)
        {
            step = 0;
            RotaryCX r = GetRotary(ID);
            if (r == null)
                return false;

            if (motor < 1 || motor > RotaryCX.nMotors)
                return false;

            step = r.currentSteps[motor - 1];
            return true;
        }

        /// <summary>
        /// The value comes from the settings, not the device; stepsTurn decides which setting
        /// applies.
        /// </summary>
        public override bool GetStepsPerTurn(string ID, int motor, out int steps)
        {
            steps = 0;
            RotaryCX r = GetRotary(ID);
            if (r == null)
                return false;

            if (motor < 1 || motor > RotaryCX.nMotors)
                return false;

            steps = r.stepsTurn[motor - 1];
            return true;

        }

        /// <summary>
        /// Only element 0 is stored, into Rotary_CX_StepsTurn; it is read back at once only with
        /// the override setting on, otherwise after a connection runs GetCXDefaultSetting again.
        /// </summary>
        public override bool SetStepsPerTurn(string ID, int motor, int steps)
        {
            RotaryCX r = GetRotary(ID);
            if (r == null)
                return false;

            if (motor < 1 || motor > RotaryCX.nMotors)
                return false;

            int[] turn = r.stepsTurn;
            turn[motor - 1] = steps;
            r.stepsTurn = turn;
            return true;
        }

        public override bool GetMaxSpeed(string ID, int motor, out double speed)
        {
            speed = 0;

            RotaryCX r = GetRotary(ID);
            if (r == null)
                return false;

            speed = r.maxSpeed;
            return true;
        }

        public override bool SetMaxSpeed(string ID, int motor, double speed)
        {
            RotaryCX r = GetRotary(ID);
            if (r == null)
                return false;

            r.maxSpeed = speed;
            return true;
        }

        #endregion

        /// <summary>
        /// Blocks until RotaryCX.Move finishes waiting for the device's end signal.
        /// </summary>
        public override bool Move(string ID, int motor, int steps)
        {
            RotaryCX r = GetRotary(ID);
            if (r == null)
                return false;

            return r.Move(motor, steps);
        }

        /// <summary>
        /// Sends the stop sequence to every cached rotary; closed ones return without writing.
        /// </summary>
        public override void Stop()
        {
            foreach (KeyValuePair<string, RotaryCX> v in rotaries)
                v.Value.Stop();
        }

        #region Properties
        /// <summary>
        /// Holds only rotaries that connected successfully, keyed by full device ID.
        /// </summary>
        Dictionary<string, RotaryCX> rotaries = new Dictionary<string, RotaryCX>();
        #endregion
    }

    class PluginUtils
    {
        public const string tokenizer = "::";

        /// <summary>
        /// String.Split always returns at least the whole string, so an ID without "::" gives a
        /// single token.
        /// </summary>
        public static string[] tokenizeID(string ID)
        {
            return ID.Split(new string[] { tokenizer }, StringSplitOptions.None);
        }

        // e.g. portName::deviceID, portName::deviceID::portNumber
        public static string parsePluginID(string ID)
        {
            string[] token = tokenizeID(ID);
            if (token.Length < 1)
                return null;

            return token[0];
        }

        // e.g. portName::deviceID, portName::deviceID::portNumber
        public static string parseDeviceID(string ID)
        {
            string[] token = tokenizeID(ID);
            // An ID such as "COM3", with no "::", has no device part and yields null.
            if (token.Length < 2)
                return null;

            return token[1];
        }
    }


    class RotaryCX
    {
        #region Public Functions 

        /// <summary>
        /// Every per-motor array in this class has this length.
        /// </summary>
        public static int nMotors
        {
            get { return 1; }
        }

        /// <summary>
        /// Replaces a missing or wrongly sized array with a new one filled with val, e.g. null
        /// becomes {0} for one motor; a fitting array is returned as it is.
        /// </summary>
        int[] checkArray(int[] arr, int val)
        {
            if (arr == null || arr.Length != RotaryCX.nMotors)
            {
                arr = new int[RotaryCX.nMotors];
                for (int i = 0; i < RotaryCX.nMotors; i++)
                    arr[i] = val;
            }
            return arr;
        }

        // in ASCOM angle (0 ~ <360)
        public int[] currentSteps
        {
            // The getter stores the checked array back into the setting before returning it, so a
            // null left by the reset on connect becomes {0} and is saved as such.
            get { return Properties.Settings.Default._Rotary_CX_CurrentSteps = checkArray(Properties.Settings.Default._Rotary_CX_CurrentSteps, 0); }
            set { Properties.Settings.Default._Rotary_CX_CurrentSteps = value; }
        }

        public int[] maxSteps
        {
            get { return new int[RotaryCX.nMotors]; }
        }

        public int[] minSteps
        {
            get { return new int[RotaryCX.nMotors]; }
        }

        public double maxSpeed
        {
            get { return 1; }
            set { }
        }

        public double baseSpeed
        {
            get { return 0; }
            set { }
        }

        public double acceleration
        {
            get { return 1; }
            set { }
        }

        /// <summary>
        /// With the override setting on, steps per turn come straight from Rotary_CX_StepsTurn;
        /// otherwise from the copy taken at connection, so later setting changes show only after
        /// reconnecting.
        /// </summary>
        public int[] stepsTurn
        {
            get
            {
                int[] steps = new int[RotaryCX.nMotors];
                if (Properties.Settings.Default.Rotary_CX_OverrideMotorProfile)
                {
                    if (RotaryCX.nMotors > 0)
                        steps[0] = Properties.Settings.Default.Rotary_CX_StepsTurn;
                }
                else
                {
                    steps[0] = defaultSetting.stepsturn;
                }
                return steps;
            }

            set
            {
                int[] steps = value;
                // Only the first element is kept, matching the single motor; an empty array
                // changes nothing.
                if (steps.Length > 0)
                {
                    Properties.Settings.Default.Rotary_CX_StepsTurn = steps[0];
                }
            }
        }

        public int timeout
        {
            get { return Properties.Settings.Default.Rotary_CX_Timeout; }
            set { Properties.Settings.Default.Rotary_CX_Timeout = value; }
        }

        /// <summary>
        /// Wraps each position into one turn with C#'s remainder, which keeps the sign: with 360
        /// steps per turn, 370 becomes 10 and -30 stays -30. A zero steps-per-turn entry is skipped
        /// to avoid division by zero.
        /// </summary>
        public void checkCurrentSteps()
        {
            int[] steps = currentSteps;
            int[] stepsPerTurn = stepsTurn;

            for (int i = 0; i < steps.Length; i++)
            {
                if (stepsPerTurn[i] != 0)
                    steps[i] %= stepsPerTurn[i];
            }

        }

        #endregion

        #region Private Functions (Serial Port)

        /// <summary>
        /// Sends the low 24 bits of i as three big-endian bytes: 70000 (0x011170) goes out as 0x01,
        /// 0x11, 0x70, and higher bits are dropped.
        /// </summary>
        bool write3bytes(int i)
        {
            if (!IsConnected())
                return false;

            byte[] bytes = new byte[3];
            bytes[0] = (byte)((i & 0xff0000) >> 16);
            bytes[1] = (byte)((i & 0xff00) >> 8);
            bytes[2] = (byte)(i & 0xff);

            if (port == null)
                return false;

            port.Write(bytes, 0, 3); // nbytes
            return true;
        }

        /// <summary>
        /// Returns false without writing when the port is closed.
        /// </summary>
        bool write(string str)
        {
            if (!IsConnected())
                return false;
            port.Write(str);
            return true;
        }

        int parseBusy() //assume that Busy xx` is at the end of buffer
        {
            int crPos = buffer.LastIndexOf("B" + currMotor); //"Busy", start from end
            if (crPos == -1)
                return -1;
            if (crPos + 4 >= buffer.Length) // + 1 char "\n"
                return -1;

            // The three characters after "B" and the motor digit form a big-endian 24-bit count:
            // characters 0x00, 0x01, 0x2C give 300.
            int[] bytes = new int[3] { buffer[crPos + 2], buffer[crPos + 3], buffer[crPos + 4] }; //skip Busy and motor#
            int steps = bytes[0] << 16;
            steps += bytes[1] << 8;
            steps += bytes[2];

            // Drops everything through the terminator after the count, so the same report is not
            // parsed twice.
            buffer = buffer.Substring(crPos + 4 + 1); //skip end
            return steps;
        }



        #endregion

        #region Public Functions (Port)
        /// <summary>
        /// Does nothing if the port is already closed.
        /// </summary>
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

        /// <summary>
        /// Reuses the name already set on the port; the other overload returns early for an open
        /// port of that name, so this only reopens a closed one.
        /// </summary>
        public bool ConnectCOM()
        {
            return ConnectCOM(port.PortName);
        }

        /// <summary>
        /// Succeeds only when the device answers the CT(); handshake after its speaker is muted; a
        /// wrong reply or any exception returns false.
        /// </summary>
        public bool ConnectCOM(string portName)
        {
            if (String.IsNullOrWhiteSpace(portName))
                return false;

            if (port.IsOpen && port.PortName == portName) //do not reconnect
                return true;

            // ensure old name is removed
            DisconnectCOM();

            // Commands carry an explicit endLine ("\n"); the NewLine set here affects only the
            // port's line-based methods.
            port.ReadTimeout = 1000;
            port.WriteTimeout = 300;
            port.NewLine = endChar;
            port.PortName = portName;
            port.BaudRate = 115200;
		    port.Parity = Parity.None;
			port.DataBits = 8;
			port.StopBits = StopBits.One;


            try
            {
                port.Open();

                DisableCXSpeaker();

                if (!ConnectCXTest())
                {
                    DisconnectCOM();
                    return false;
                }

                GetCXDefaultSetting();

                return true;
            }
            catch { }
            return false;
        }
        #endregion

        #region Private Functions (CX Communication)

        /// <summary>
        /// Returns true when the input read now contains the end-of-travel event or a FWV= reply,
        /// which Stop's CT+GETFWV(); requests, and then clears the remaining input.
        /// </summary>
        bool CheckCXEnd()
        {
            try
            {
                // Mono's ReadExisting waits for the read timeout and throws when nothing is waiting; Windows reads nothing
                string Line = Type.GetType("Mono.Runtime") != null && port.BytesToRead == 0 ? "" : port.ReadExisting();
                if (Line.Contains(@"CR+EVENT=TB_END;") || Line.Contains(@"FWV="))
                {
                    port.DiscardInBuffer();
                    return true;
                }
                else
                    return false;
            }
            catch { }
            // A read error counts as an end, so Move's polling loop ends on a failed port.
            return true;  //something wrong. Return TB End
        }


        /// <summary>
        /// Move calls this before every move; each command is followed by a commandTimeout pause.
        /// </summary>
        void SetDefaultSettings()
        {
            // setting3 PWM Duty = 20%; PWM Periodic = 40; Inertia = 0; Speaker Off; Display On
            var command = "CT+START(1,1,0,0,1,1);";
            write(command + endLine);
            System.Threading.Thread.Sleep(commandTimeout);
            command = "CT+SAVECONF();";
            write(command + endLine);
            System.Threading.Thread.Sleep(commandTimeout);
        }

        void DisableCXSpeaker()
        {
            var command = "CT+SPKMUTE(1);";
            write(command + endLine);
            System.Threading.Thread.Sleep(commandTimeout);
        }

        /// <summary>
        /// Accepts the device only if the first bytes read, up to 16, begin with CR+OK;; any
        /// exception, including a read timeout, counts as no device.
        /// </summary>
        bool ConnectCXTest()
        {
            try
            {
                write("CT();" + endLine);
                System.Threading.Thread.Sleep(commandTimeout);
                byte[] buffer = new byte[16];
                int nbytes = port.WaitForInput().Read(buffer, 0, buffer.Length);
                string resp = Encoding.ASCII.GetString(buffer, 0, nbytes);
                if (resp.StartsWith(@"CR+OK;"))
                    return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Copies Rotary_CX_StepsTurn into defaultSetting, which stepsTurn uses while the override
        /// setting is off.
        /// </summary>
        bool GetCXDefaultSetting()
        {
            try
            {
                defaultSetting.stepsturn = Properties.Settings.Default.Rotary_CX_StepsTurn;
                return true;
            }
            catch { }
            return false;
        }



        #endregion

        #region Public Functions (CX)

        /// <summary>
        /// Pauses commandTimeout before and between the stop and the firmware query; the FWV= text
        /// in that query's reply is one of the markers CheckCXEnd accepts.
        /// </summary>
        public void Stop()
        {
            if (!IsConnected())
                return;

            Thread.Sleep(commandTimeout);
            write("CT+SETSTOP();" + endLine);
            Thread.Sleep(commandTimeout);
            write("CT+GETFWV();" + endLine);
        }

        /// <summary>
        /// Direction is the first CT+START argument (1 for negative steps) and the count is its
        /// absolute value, so -90 sends CT+START(1,1,0,90,1,1); plus endLine.
        /// </summary>
        public bool Move(int motor, int steps)
        {
            if (!IsConnected())
                return false;

            comEventHandle.Reset();

            // A zero move sends nothing and leaves the position as it is.
            if (steps == 0)
                return true;

            currMotor = motor;

            DisableCXSpeaker();
            SetDefaultSettings();

            int d = steps < 0 ? 1 : 0;
            int pwm_m = 1;
            int inertia_d = 0;
            int value_d = Math.Abs(steps);
            int enpwm_m = 1;
            int enspeaker_m = 1;
            string command = @"CT+START(";
            command += d + ",";
            command += pwm_m + ",";
            command += inertia_d + ",";
            command += value_d + ",";
            command += enpwm_m + ",";
            command += enspeaker_m + ");";
            write(command + endLine);

            // Input left over from the setup commands is dropped, so only replies after the start
            // command are checked.
            port.DiscardInBuffer();
            // Blocks the caller, polling every 500 ms, until CheckCXEnd sees the end event, a FWV=
            // reply or a read error.
            while (!CheckCXEnd())
            {
                Thread.Sleep(500);
            }

            // The position changes by the requested count, then checkCurrentSteps wraps it within
            // one turn.
            if (steps < 0)
                currentSteps[motor - 1] -= value_d;
            else
                currentSteps[motor - 1] += value_d;
            checkCurrentSteps();

            return true;
        }
        #endregion

        #region Properties
        EventWaitHandle comEventHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

        SerialPort port = new SerialPort();
        /// <summary>
        /// Text that parseBusy searches and trims.
        /// </summary>
        string buffer = "";
        string endChar = "\r";
        /// <summary>
        /// Appended to every command sent.
        /// </summary>
        string endLine = "\n";
        int currMotor = 1;

        /// <summary>
        /// Pause in milliseconds after commands.
        /// </summary>
        int commandTimeout = 100;

        class MotorSetting
        {
            public int stepsturn;
        }

        /// <summary>
        /// Filled by GetCXDefaultSetting on each successful connection.
        /// </summary>
        MotorSetting defaultSetting = new MotorSetting();

        #endregion
    }

}
