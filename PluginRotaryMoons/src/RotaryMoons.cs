/*
 * Drives a serial-port stepper stage with four motor slots by sending text commands ending in a
 * carriage return, and keeps its configuration and step positions in the application settings.
 * ConnectCOM opens the port, sends setup commands and treats the stage as present only if the
 * receive handler signals a reply within 500 ms. Move sends motion parameters and a relative move,
 * polls status until the handler reports completion, reads back the step count and stores the new
 * position. The handler and the waiting code share the buffer, the done and stepsDone fields and
 * one auto-reset event, so each command is written before its reply is awaited.
 */
namespace PluginRotaryMoons
{
    class RotaryMoons
    {
        /// <summary>
        /// Step count parsed from the last ID= reply; Move clears it to 0 first, so an unparsable
        /// reply leaves it at 0.
        /// </summary>
        private int stepsDone;
        /// <summary>
        /// Set only by the receive handler when the whole buffered reply is exactly RS=R plus a
        /// carriage return; Move clears it and polls until it is true.
        /// </summary>
        private bool done;

        /// <summary>
        /// Fixed at 4, this sizes every per-motor array, and callers accept motor indexes 1 to 4.
        /// </summary>
        static public int nMotors
        {
            get { return 4; }
        }
        /// <summary>
        /// Returns arr unchanged when it already has nMotors entries; otherwise, e.g. for null or a
        /// 2-element array, it returns a new array filled with val, such as {0,0,0,0}.
        /// </summary>
        private int[] checkArray(int[] arr, int val)
        {
            if (arr != null && arr.Length == nMotors) return arr;
            arr = new int[nMotors];
            for (int i = 0; i < nMotors; ++i)
            {
                arr[i] = val;
            }
            return arr;
        }
        public int[] currentSteps
        {
            get
            {   // construct array if not already done
                // Writing the checked array back means a missing or wrongly sized stored value is
                // replaced before it is indexed.
                Properties.Settings.Default._Rotary_Moons_CurrentSteps = checkArray(Properties.Settings.Default._Rotary_Moons_CurrentSteps, 0);
                return Properties.Settings.Default._Rotary_Moons_CurrentSteps;
            }
            set
            {
                Properties.Settings.Default._Rotary_Moons_CurrentSteps = value;
            }
        }
        /// <summary>
        /// Builds a new zero-filled array on each call without reading any setting.
        /// </summary>
        public int[] maxSteps
        {
            get
            {
                return new int[nMotors];
            }
        }
        /// <summary>
        /// Like maxSteps, a new zero-filled array on each call.
        /// </summary>
        public int[] minSteps
        {
            get
            {
                return new int[nMotors];
            }
        }

        /// <summary>
        /// Stored in settings (default 7) and sent as the VE value before every move.
        /// </summary>
        public double maxSpeed
        {
            get { return Properties.Settings.Default.Rotary_Moons_Speed; }
            set { Properties.Settings.Default.Rotary_Moons_Speed = value; }
        }
        /// <summary>
        /// One value is sent both as AC and as DE before every move.
        /// </summary>
        public double acceleration
        {
            get { return Properties.Settings.Default.Rotary_Moons_Acceleration; }
            set { Properties.Settings.Default.Rotary_Moons_Acceleration = value; }
        }

        /// <summary>
        /// The getter copies the four separate settings into a new array, so changing an element of
        /// the result changes nothing until the array is assigned back through the setter.
        /// </summary>
        public int[] stepsTurn
        {
            get
            {
                int[] steps = new int[nMotors];
                if (nMotors > 0) steps[0] = Properties.Settings.Default.Rotary_Moons_StepsTurn1;
                if (nMotors > 1) steps[1] = Properties.Settings.Default.Rotary_Moons_StepsTurn2;
                if (nMotors > 2) steps[2] = Properties.Settings.Default.Rotary_Moons_StepsTurn3;
                if (nMotors > 3) steps[3] = Properties.Settings.Default.Rotary_Moons_StepsTurn4;
                return steps;
            }
            set
            {
                int[] steps = value;
                // A shorter array updates only the leading motors, e.g. a 2-element array leaves
                // motors 3 and 4 as stored.
                if (steps.Length > 0) Properties.Settings.Default.Rotary_Moons_StepsTurn1 = steps[0];
                if (steps.Length > 1) Properties.Settings.Default.Rotary_Moons_StepsTurn2 = steps[1];
                if (steps.Length > 2) Properties.Settings.Default.Rotary_Moons_StepsTurn3 = steps[2];
                if (steps.Length > 3) Properties.Settings.Default.Rotary_Moons_StepsTurn4 = steps[3];
            }
        }

        /// <summary>
        /// In seconds: Move's polling deadline uses it directly and waitDone/waitOK multiply it by
        /// 1000, e.g. 20 gives 20000 ms.
        /// </summary>
        public int timeout
        {
            get { return Properties.Settings.Default.Rotary_Moons_Timeout; }
            set { Properties.Settings.Default.Rotary_Moons_Timeout = value; }
        }

        /// <summary>
        /// Keep the current steps within one turn
        /// </summary>
        public void checkCurrentSteps()
        {
            int[] steps = currentSteps;
            int[] turn = stepsTurn;
            for (int i = 0; i < steps.Length; ++i)
            {
                // Reduces each position into one turn; C# remainder keeps the sign, so with
                // 1800000 steps per turn 1900000 becomes 100000 and -1900000 becomes -100000. A
                // turn of 0 leaves the entry as is.
                if (turn[i] != 0) steps[i] %= turn[i];
            }
        }

        private bool write(string str)
        {
            // Reconnects first if the port has closed; when it is already open on the same name
            // this returns at once.
            if (!ConnectCOM()) return false;
            if (port == null) return false;
            port.Write(str);
            return true;
        }

        /// <summary>
        /// Move stage by the specified amount of steps. Function waits until the move is done.
        /// </summary>
        /// <param name="motor">motor index</param>
        /// <param name="steps">Steps to move (+ or -). Directionality is rotary model specific.</param>
        /// <returns>true if success</returns>
        public bool Move(int motor, int steps)
        {
            // motor must be 1 to nMotors, since it indexes currentSteps after the move.
            if (!IsConnected()) return false;
            // Clears any leftover signal so a stale reply cannot satisfy the first wait.
            comEventHandle.Reset();
            // A zero move succeeds without sending anything or touching the stored position.
            if (steps == 0) return true;
            done = false;
            currMotor = motor;
            stepsDone = 0;
            if (!write("AC" + acceleration.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\r")) return false;
            if (!write("DE" + acceleration.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\r")) return false;
            if (!write("VE" + maxSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\r")) return false;
            if (!write("CC" + Properties.Settings.Default.Rotary_Moons_Current.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\r")) return false;
            if (!write("CI" + Properties.Settings.Default.Rotary_Moons_Idle_Current.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\r")) return false;
            if (!write("CA" + Properties.Settings.Default.Rotary_Moons_Acceleration_Current.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\r")) return false;
            // The step sign is inverted before sending, so the stage reports the opposite sign in
            // its ID reply.
            if (!write("FL" + (-steps) + "\r")) return false;
            // Gives the stage time to start before the first status query.
            System.Threading.Thread.Sleep(100);
            // poll until the move is done
            System.DateTime deadline = System.DateTime.Now.AddSeconds(timeout);
            // Each RS query must get some reply within 1 s; a status other than RS=R still signals
            // the event but leaves done false, so polling continues until the timeout deadline
            // passes.
            while (!done)
            {
                if (System.DateTime.Now > deadline) return false;
                if (!write("RS\r")) return false;
                if (!waitResponds()) return false;
                System.Threading.Thread.Sleep(100);
            }
            // query the steps done
            if (!write("ID\r")) return false;
            // A missing ID reply fails the move before the stored position is changed.
            if (!waitResponds()) return false;
            // Both branches amount to subtracting stepsDone: for steps 500 the stage moves -500
            // and reports -500, 500 + -500 = 0, so 500 is added; a report of -300 gives 0 - -300 =
            // +300. If no count was parsed, stepsDone is 0 and nothing changes.
            if (steps + stepsDone == 0)
            {
                currentSteps[motor - 1] += steps;
            }
            else
            {
                currentSteps[motor - 1] -= stepsDone;
            }
            checkCurrentSteps();
            // Persists positions and settings after each completed move.
            Properties.Settings.Default.Save();
            return done;
        }
        /// <summary>
        /// Stop the rotary stage motor movement
        /// </summary>
        public void Stop()
        {
            // IsConnected may reopen the port before the stop command is sent.
            if (!IsConnected()) return;
            write("STD\r");
        }
        /// <summary>
        /// Disconnect from rotary stage
        /// </summary>
        public void DisconnectCOM()
        {
            if (port.IsOpen)
            {
                port.Close();
            }
        }
        /// <summary>
        /// Check if rotary stage is connected
        /// </summary>
        /// <returns>true if connect</returns>
        public bool IsConnected()
        {
            // A closed port triggers a reconnect attempt on the last used port name.
            if (port.IsOpen) return true;
            return ConnectCOM();
        }
        /// <summary>
        /// Connect to rotary stage
        /// </summary>
        /// <returns>true if success</returns>
        public bool ConnectCOM()
        {
            return ConnectCOM(port.PortName);
        }
        /// <summary>
        /// Connect to rotary stage
        /// </summary>
        /// <param name="portName">name of the port to use</param>
        /// <returns>true if success</returns>
        public bool ConnectCOM(string portName)
        {
            // An empty name fails without touching the current port.
            if (string.IsNullOrWhiteSpace(portName)) return false;
            // don't connect again
            if (port.IsOpen && port.PortName == portName) return true;
            // close COM port if needed
            DisconnectCOM();
            // open COM port
            port.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(Port_DataReceived);
            // SerialPort rejects a PortName change while open, which is why the port is closed
            // just above.
            port.PortName = portName;
            // A write blocked longer than 250 ms throws, which the catch below turns into false.
            port.WriteTimeout = 250;
            try
            {
                port.Open();
                // Mono never raises DataReceived: there a thread polls the open port for the same handler
                if (System.Type.GetType("Mono.Runtime") != null)
                    new System.Threading.Thread(() => { try { while (port.IsOpen) { if (port.BytesToRead > 0) Port_DataReceived(port, null); System.Threading.Thread.Sleep(10); } } catch { } }) { IsBackground = true }.Start();
                // try to communicate with the stage
                port.Write("MV\r");
                port.Write("MR" + Properties.Settings.Default.Rotary_Moons_Microstep_Resolution.ToString() + "\r");
                port.Write("CM" + Properties.Settings.Default.Rotary_Moons_Command_Mode.ToString() + "\r");
                port.Write("IFD\r");
                port.Write("SA\r");
            }
            catch
            {
                // Any failure to open the port or send the setup commands reports no connection.
                return false;
            }
            // The handler must recognise some reply to the setup commands within 500 ms, otherwise
            // the port is closed again.
            if (!comEventHandle.WaitOne(500))
            {   // no response => give up
                DisconnectCOM();
                return false;
            }
            // only return true if connected successfully
            return true;
        }
        /// <summary>
        /// Appends incoming bytes to buffer and acts only once a carriage return has arrived, so a
        /// partial line waits for the next call. A line with none of the recognised markers is
        /// dropped, keeping only text after its last carriage return; recognised replies clear the
        /// buffer and signal the event.
        /// </summary>
        private void Port_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            System.IO.Ports.SerialPort spL = (System.IO.Ports.SerialPort)sender;

            if (!port.IsOpen) return;
            bool haveLine = false;
            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
            // read all the bytes from the port
            while (port.BytesToRead > 0)
            {
                bytes.Add((byte)port.ReadByte());
            }
            // construct response string
            for (int i = 0; i < bytes.Count; ++i)
            {
                buffer += (char)bytes[i];
                if (bytes[i] == 13) haveLine = true;
            }
            if (!haveLine) return;
            // interpret response string
            if (buffer.IndexOf("049A") == -1 && buffer.IndexOf("050A") == -1 && buffer.IndexOf("055A") == -1 && buffer.IndexOf("RS=") == -1 && buffer.IndexOf("ID=") == -1) { buffer = buffer.Substring(buffer.LastIndexOf('\r') + 1); return; }
            if (buffer.IndexOf("049A") != -1)
            {
                buffer = "";
                comEventHandle.Set();
                return;
            }
            if (buffer.IndexOf("050A") != -1)
            {
                buffer = "";
                comEventHandle.Set();
                return;
            }
            if (buffer.IndexOf("055A") != -1)
            {
                buffer = "";
                comEventHandle.Set();
                return;
            }
            // get state
            if (buffer == "RS=R\r")
            {
                // Only this exact status marks completion for Move's polling loop.
                buffer = "";
                done = true;
                comEventHandle.Set();
                return;
            }
            // get steps done
            if (buffer.IndexOf("ID=") != -1)
            {
                // Parses the text between "ID=" and the following carriage return.
                int idStart = buffer.IndexOf("ID=") + 3;
                // Without a closing carriage return the buffer is kept so the rest of the number
                // can arrive later.
                int idEnd = buffer.IndexOf('\r', idStart);
                if (idEnd == -1) return;
                int idValue;
                // For ID=-500 followed by a carriage return, idStart is 3, idEnd is 7 and
                // stepsDone becomes -500; text that fails to parse leaves stepsDone unchanged but
                // still signals.
                if (int.TryParse(buffer.Substring(idStart, idEnd - idStart).Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out idValue)) stepsDone = idValue;
                buffer = "";
                comEventHandle.Set();
                return;
            }
            // Reached for RS= replies other than the completion status, so the waiting poll still
            // counts as answered.
            if (haveLine)
            {   // trigger command response done
                buffer = "";
                comEventHandle.Set();
            }
        }

        // Wait for event completion with timeout
        private bool waitDone()
        {
            // Waits up to timeout seconds for the receive handler to signal.
            return comEventHandle.WaitOne((int)(timeout * 1000));
        }
        private bool waitOK()
        {
            return comEventHandle.WaitOne((int)(timeout * 1000));
        }
        /// <summary>
        /// Fixed 1 s wait, independent of the timeout setting.
        /// </summary>
        private bool waitResponds()
        {   // wait a short time for a stage response event
            return comEventHandle.WaitOne((int)1000);
        }

        /// <summary>
        /// Auto-reset: each Set releases one waiting call and clears itself, so every reply
        /// satisfies exactly one wait.
        /// </summary>
        private System.Threading.EventWaitHandle comEventHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);
        private System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort();
        /// <summary>
        /// Holds received text between DataReceived calls until a full line can be interpreted.
        /// </summary>
        private string buffer = "";
        private int currMotor = 1;
    }
}
