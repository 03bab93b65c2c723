/*
 * Drives an external trigger box over a serial line, using newline-terminated text commands at
 * 38400 baud. ProjectorTriggerFinder probes each COM port with a connect command and keeps the
 * ports whose reply starts with "RBS_". ProjectorTrigger then opens its own port, sends connect
 * and prep-capture, and turns pattern, image, gamma and resolution requests into command strings.
 * Named patterns are looked up in patternTable, and an image is sent as the sequence string of its
 * PImageTag. saveState and restoreState nest through a counter, so only the outermost pair takes a
 * snapshot and applies it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using Common;
using Common.Resources;

namespace AdvanceEngine {
	#region class Projector_State
	/// <summary>
	/// When patternOnly is set, restoring skips gamma and reapplies only the pattern.
	/// </summary>
	class ProjectorTriggerState : ProjectorState {
		internal String patternID;
		internal bool patternOnly;
		internal double gamma = 1;
	}
	#endregion

	static class ProjectorTriggerFinder {
		public struct ProjectorID {
			public string id;
			public string comPort;
		}
		/// <summary>
		/// Caches a successful scan for all later calls; it stays null when nothing is found, so
		/// the next call scans again.
		/// </summary>
		static List<ProjectorID> mIds = null;
		public static bool GetProjectorTriggers(out List<ProjectorID> aIds) {

			if (mIds != null) {
				aIds = mIds;
				return true;
			}

			string[] ports = SerialPort.GetPortNames();
			if (ports.Length == 0) {
				// No COM ports
				mIds = null;
				aIds = null;
				return false;
			}

			mIds = new List<ProjectorID>();
			foreach (string portName in ports) {
				// Uses the same 8-N-1, 38400-baud settings that ProjectorTrigger uses for its own
				// port.
				SerialPort sPort = new SerialPort(portName, 38400, Parity.None, 8, StopBits.One);
				sPort.NewLine = "\n";
				sPort.ReadTimeout = ProjectorTrigger.COM_TIMEOUT;
				sPort.WriteTimeout = ProjectorTrigger.COM_TIMEOUT;
				ProjectorID projectorID;
				
				try {
					sPort.Open();
					sPort.Write("RBconnect" + "\n");
					// A port that does not answer within COM_TIMEOUT milliseconds throws here and
					// is skipped.
					String aResponse = sPort.WaitForInput().ReadLine();
					if (aResponse.StartsWith("RBS_")) {
						// Example: a reply of "RBS_7" stores the id "7".
						projectorID.id = aResponse.Substring("RBS_".Length); // Look for a prefix, and remove
						projectorID.comPort = portName;
						mIds.Add(projectorID);
					}
					sPort.Write("RBdisconnect" + "\n");
					sPort.Close();
				} catch (Exception) {
					// The finally block still runs after continue, so a port left open by a failed
					// probe is closed.
					continue; // Either it timed out, or isn't present
				} finally {
					if (sPort != null && sPort.IsOpen) {
						sPort.Close();
					}
				}
			}

			if (mIds.Count == 0) {
				// No COM ports
				mIds = null;
				aIds = null;
				return false;
			}
			aIds = mIds;
			return true;

		}
	}
	class ProjectorTrigger : Projector {

		// this requires a specific com port number to connect to. the current implmentation of the trigger box is using the Arudino Uno which
		// supports 38400 which is significantly faster than the Arduino Mega 255. 
		public static int COM_TIMEOUT = 100;

		private System.Drawing.Size mSize = new System.Drawing.Size(1024, 768);
		private bool mVisible = true;
		private SerialPort mSPort;
		private bool mConnected;
		private string mCOMPort;
		private string mLastResponse = "";
		private string patternID = string.Empty;
		private System.Threading.EventWaitHandle mComEventHandle;
		private ProjectorTriggerState state = new ProjectorTriggerState();
		private ProjectorTriggerState savedState;
		/// <summary>
		/// Time of the last gamma command sent, used to throttle gamma updates.
		/// </summary>
		private DateTime mLastGamma;

		internal ProjectorTrigger(string dName, string aCOMPort)
			: base(dName) {
			mCOMPort = aCOMPort;
			mSPort = new SerialPort(mCOMPort, 38400, Parity.None, 8, StopBits.One);
			mSPort.NewLine = "\n";
			mSPort.ReadTimeout = COM_TIMEOUT;

			// Keys are localized UI strings; getPatternIDs exposes them and setPattern matches
			// them case-insensitively.
			patternTable = new Dictionary<string, Func<bool>>() {
				{ Common.Resources.Messages.UI_None, ShowNoPattern },
				{ Common.Resources.Messages.UI_Focus, ShowFocusPattern },
				{ Common.Resources.Messages.UI_Phase, ShowPhasePattern },
				{ Common.Resources.Messages.UI_White, ShowWhitePattern },
				{ Common.Resources.Messages.UI_Black, ShowBlackPattern },
			};
			patternID = Common.Resources.Messages.UI_None;
		}

		internal override bool Connect() {
			if (!mConnected) {
				try {
					mSPort.Open();
				} catch {
					return false;
				}

				// after connection is attempted, clear the input buffer
				mSPort.DiscardInBuffer();
				// create an event handler that to mimic the interrupt on receiving a new line
				mComEventHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
				string response;
				// The overload that reads a response does not call Connect, so it works before
				// mConnected is set; the reply itself is ignored.
				SendCommand("RBconnect", out response);

				mConnected = true;
				mLastGamma = DateTime.Now;
				// Waits up to two seconds for the box to acknowledge prep-capture.
				setPrepCature();
			}

			return true;
		}

		internal override bool Disconnect() {
			if (mConnected) {
				SendCommand("RBdisconnect");
				mSPort.Close();
				Thread.Sleep(100);
				mConnected = false;
			}
			return true;
		}

		internal override bool IsConnected() {
			return true;
		}

		internal override bool visible {
			get {
				return mVisible;
			}
			set {
				mVisible = value;
			}
		}

		internal override Size size {
			get {
				return mSize;
			}
			set {
				mSize = value;
			}
		}

		internal override double gamma {
			get {
				return state.gamma;
			}
			set {
				// Any update within 100 ms of the last accepted one is dropped, and state.gamma
				// keeps its old value. Example: 0.5 is sent as "RBsetGamma_0.50", using the
				// invariant culture so the decimal point does not change with locale.
				DateTime limit = mLastGamma.AddMilliseconds(100);
				if (limit < DateTime.Now) {
					mLastGamma = DateTime.Now;
					state.gamma = value;
					string command = "RBsetGamma_" + String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N2}", value);
					SendCommand(command);
				}
			}
		}

		/// <summary>
		/// Sets the trigger box projector resolution.
		/// </summary>
		/// <param name="res">The parameter is a String variable that contans the selected resolition option.</param>
		internal override void setResolution(string res) {
			// An unrecognised resolution sends no resolution command, but save and prep-capture
			// are still sent.
			string sString = null;
			switch (res) {
				case "1024x768":
					sString = "RBsetScreenRes_1024_768";
					break;
				case "1280x800":
					sString = "RBsetScreenRes_1280_800";
					break;
				case "1920x1080":
					sString = "RBsetScreenRes_1920_1080";
					break;
			}

			if (sString != null) {
				SendCommand(sString);
			}
			SendCommand("RBsaveResolution");
			setPrepCature();
		}

		/// <summary>
		/// Returns a list of available screen resolutions.
		/// </summary>
		/// <returns>A list of strings that contain the available resolution options.</returns>
		[Localizable(false)]
		internal override List<string> resolutions {
			get {
				return new List<string> {
					string.Format("{0}x{1}", 1024, 768),
					string.Format("{0}x{1}", 1280, 800),
					string.Format("{0}x{1}", 1920, 1080)
				};
			}
		}

		internal override int frequency {
			get {
				return 60;
			}
		}

		internal override String deviceName {
			get {
				return "Projector Trigger";
			}
		}

		internal override String manufacturerID {
			get {
				return "Melraria";
			}
		}

		/// <summary>
		/// Reads every pending byte as a char into mLastResponse, then signals mComEventHandle.
		/// </summary>
		private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e) {
			SerialPort p = (SerialPort)sender;

			if (mSPort.IsOpen == false) {
				return;	// net to read the incoming stream if the port is closed
			}

			if (mSPort.BytesToRead <= 0) {
				return;	// no data to begin with
			}

			int count = mSPort.BytesToRead;
			char[] temp = new char[count];
			for (int i = 0; i < count; i++) {
				temp[i] = (char)(mSPort.ReadByte());
			}

			this.mLastResponse = new string(temp);
			mComEventHandle.Set();

		}

		#region Serial Command Methods
		/// <summary>
		/// Sends an UI to Trigger box via serial port. This method is used when one-way communication is intended.
		/// </summary>
		/// <param name="commandString">A String variable that contains the UI</param>
		/// <returns>true or false</returns>
		public bool SendCommand(string commandString) {
			// Tries to connect on demand. It returns false only when the port is still closed, and
			// it does not wait for a reply.
			if (!mConnected) Connect();

			if (mSPort.IsOpen == false) {
				return false;
			}

			mSPort.DiscardInBuffer();
			string serialCommand = commandString + "\n";
			mSPort.Write(serialCommand);

			return true;

		}

		/// <summary>
		/// Sends an UI command to Trigger box via serial port and acts on a returned value.
		/// </summary>
		/// <param name="commandString">A String variable that contains an UI</param>
		/// <param name="aResponse">A String variable that contains Trigger box respone for input UI</param>
		/// <returns></returns>
		public bool SendCommand(string commandString, out string aResponse) {
			return SendCommand(commandString, out aResponse, 100);
		}

		
		/// <summary>
		/// Returns false when the port is closed or no line arrives within aTimeOut milliseconds.
		/// The read timeout stays at aTimeOut for later reads.
		/// </summary>
		public bool SendCommand(string commandString, out string aResponse, int aTimeOut) {
			aResponse = "";
			if (mSPort.IsOpen == false) {
				return false;
			}

			mSPort.ReadTimeout = aTimeOut;
			mSPort.DiscardInBuffer();
			string serialCommand = commandString + "\n";

			mSPort.Write(serialCommand);
			try {
				aResponse = mSPort.WaitForInput().ReadLine();
			} catch {
				return false;
			}

			return true;
		}

		#endregion

		internal override void show() {
			if (EngineHandler.InvokeRequired) {
				EngineHandler.Invoke(new Action(() => {
					show();
				}));
				return;
			}
			ShowFocusPattern();
		}
		internal override void hide() {
			if (EngineHandler.InvokeRequired) {
				EngineHandler.Invoke(new Action(() => {
					hide();
				}));
				return;
			}
			ShowNoPattern();
		}

		int stateCounter = 0;
		/// <summary>
		/// Nests by call count: only the first call takes a snapshot, and later calls return it.
		/// Example: save, save, restore, restore moves the counter 1, 2, 1, 0, and only the last
		/// restore applies the state.
		/// </summary>
		internal override ProjectorState saveState(bool patternOnly) {
			stateCounter++;
			if (stateCounter != 1) return savedState ?? state;
			if (state == null) state = new ProjectorTriggerState();
			savedState = new ProjectorTriggerState();
			savedState.patternID = this.patternID;
			savedState.gamma = this.gamma;
			savedState.patternOnly = patternOnly;
			return savedState;
		}

		internal override void restoreState(ProjectorState s) {
			stateCounter--;
			if (stateCounter != 0) return;
			ProjectorTriggerState tstate = s as ProjectorTriggerState;
			// A state of another projector type clears the image and hides the pattern.
			if (tstate == null) {
				setImage(null);
				hide();
				return;
			}
			if (!tstate.patternOnly) this.gamma = tstate.gamma;
			setPattern(tstate.patternID, triggerEvent: true);
		}

		internal override void restoreState() {
			restoreState(savedState ?? this.state);
		}

		internal override void setImage(Image a_Image) {
			if (EngineHandler.InvokeRequired) {
				EngineHandler.Invoke(() => { setImage(a_Image); });
				return;
			}
			// Only images whose Tag is a PImageTag can be shown; any other tag raises a warning
			// dialog.
			if (a_Image == null) return;

			PImageTag p;

			if (a_Image.Tag != null && a_Image.Tag.GetType() == typeof(PImageTag)) {
				p = (PImageTag)a_Image.Tag;
				setSequencePattern(p.SequenceString());
			} else {
				System.Windows.Forms.MessageBox.Show("WARNING:: NO IMAGE TAG FOR TRIGGER BOX");
			}

		}

		internal void setPrepCature() {
			string response;
			SendCommand("RBprepCapture", out response, 2000);
		}

		internal void setSequencePattern(string aPattern) {
			SendCommand("RBshowCaptureImage_seq00_" + aPattern);
		}

		readonly Dictionary<string, Func<bool>> patternTable;

		internal override List<String> getPatternIDs() {
			return new List<String>(patternTable.Keys);
		}

		/// <summary>
		/// An unknown id falls back to the None pattern, and patternID records that. The change
		/// event is raised in finally, so it fires even if sending the command throws.
		/// </summary>
		internal override void setPattern(string _patternID, bool triggerEvent = true) {
			try {
				patternID = _patternID;
				Func<bool> aProcedure = null;
				foreach (KeyValuePair<string, Func<bool>> kvp in patternTable) {
					if (kvp.Key.Equals(_patternID, StringComparison.OrdinalIgnoreCase)) {
						aProcedure = kvp.Value;
						break;
					}
				}
				if (aProcedure == null) {
					patternID = Common.Resources.Messages.UI_None;
					aProcedure = ShowNoPattern;
				}
				aProcedure.Invoke();
			}finally {
				if (triggerEvent) CallPatternChanged(patternID);
			}
		}

		internal override string getPattern() {
			return patternID;
		}

		/// <summary>
		/// Each pattern is a single command to the box; the image indices are defined by the box
		/// firmware.
		/// </summary>
		public bool ShowNoPattern() { return SendCommand("RBhideImage"); }

		public bool ShowFocusPattern() { return SendCommand("RBshowImage_4"); }

		public bool ShowPhasePattern() { return SendCommand("RBshowImage_3"); }

		public bool ShowWhitePattern() { return SendCommand("RBshowImage_0"); }

		public bool ShowBlackPattern() { return SendCommand("RBshowImage_1"); }



	}
}
