/*
 * Watches the application's keyboard messages for one key combination and raises Pressed when it
 * is typed. Register adds the object as a message filter on Application, so PreFilterMessage sees
 * each key-down before it reaches a control. A matching press runs the handlers and the message is
 * swallowed. Combinations come from a Keys value or from text such as Ctrl+Shift+F5 parsed by
 * StringToKeys, and ToString writes them back in a form StringToKeys accepts. Presses are ignored
 * while JobBase has a job in its shared slot, and combinations that IsValidHotKey rejects are not
 * registered.
 */
using System;
using System.Windows.Forms;
using Common.Resources;



namespace Common
{
    public class HotKey : IMessageFilter
    {
        private const uint WM_KEYDOWN = 0x0100;
        private const uint WM_KEYUP = 0x0101;
        private const uint WM_SYSKEYDOWN = 0x0104;
        private const uint WM_SYSKEYUP = 0x0105;
        private const uint BIT_AUTOREPEAT = 0x40000000;


        public delegate void PressedEventHandler();
        public event PressedEventHandler Pressed;

        /// <summary>
        /// Modifier bits combined with one key code, compared exactly against each key-down.
        /// </summary>
        public readonly Keys keyData;

        public HotKey(Keys _keyData)
        {
            keyData = _keyData;
        }
        public HotKey(Keys _keyData, PressedEventHandler pressedEvent)
            : this(_keyData)
        {
            if (pressedEvent != null)
            {
                Pressed += pressedEvent;
            }
        }
        public HotKey(string strKey)
            : this(StringToKeys(strKey))
        {
            
        }
        public HotKey(string strKey, PressedEventHandler pressedEvent)
            : this(StringToKeys(strKey), pressedEvent)
        {

        }

        ~HotKey()
        {
            Unregister();
        }

        /// <summary>
        /// Returns true after adding the filter. Otherwise it builds an error from ToString and,
        /// when a key code is set, appends the note that Ctrl or Alt is needed, then returns
        /// Report.Error's result inside a Report.Quiet scope.
        /// </summary>
        public bool Register()
        {
            if (IsValidHotKey(keyData))
            {
                
                Application.AddMessageFilter(this);
                return true;
            }


            using (new Report.Quiet())
            {
                string error = string.Format(Common.Resources.Errors.RegisterInvalidHotkey, this);
                if ((keyData & Keys.KeyCode) != 0)
                {
                    error += Common.Resources.Errors.HotkeysRequireCtrlAlt;
                }
                return Report.Error(error);
            }
        }

        public void Unregister()
        {
            Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// A job queued through JobBase.asynchronousRun suppresses the hotkey until it ends;
        /// synchronousRun never sets this slot.
        /// </summary>
        private bool IsBusy()
        {
            return JobBase.currentRunningJob != null;
        }


        /// <summary>
        /// Splits on |, +, - and space, combines recognised modifiers and parses the remaining
        /// token as a key. Example: Ctrl+Shift+F5 gives Control | Shift | F5, and ctrl-7 gives
        /// Control | D7. Because - is a separator the minus key cannot be written, and when two key
        /// tokens appear the last one wins. An unknown token is reported and the whole result
        /// becomes Keys.None; blank input gives Keys.None without a report.
        /// </summary>
        public static Keys StringToKeys(string strKey)
        {
            if (string.IsNullOrWhiteSpace(strKey))
            {
                return Keys.None;
            }
            string[] modifiers = strKey.Split("|+- ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            Keys modifierKeys = Keys.None;
            Keys keyVal = Keys.None;

            foreach(string mod in modifiers)
            {
                switch(mod.ToUpper())
                {
                    case "CTRL":
                    case "CONTROL":
                    case "CONTROLKEY":
                        modifierKeys |= Keys.Control;
                        break;
                    case "ALT": 
                        modifierKeys |= Keys.Alt;
                        break;
                    case "SHIFT":
                    case "SHFT":
                    case "SHIFTKEY":
                        modifierKeys |= Keys.Shift;
                        break;
                    default:
                        keyVal = StringToKey(mod);
                        if (keyVal == Keys.None)
                        {
                            using (new Report.Quiet())
                            {
                                Report.Error("Bad hotkey format: " + strKey);
                                return Keys.None;
                            }
                            
                        }
                        break;
                }
            }

            return modifierKeys | keyVal;
        }

        private static Keys StringToKey(string strKey)
        {
            // convert numerical to prefixed
            switch (strKey)
            {
                // Single digits become D0 to D9, so they name the top-row digit keys instead of
                // being parsed as numeric enum values.
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                    strKey = "D" + strKey;
                    break;
            }
            Keys k;
            // Case-insensitive, so f5 and F5 both give Keys.F5.
            if (Enum.TryParse(strKey, /*ignoreCase */ true, out k))
            {
                return k;
            }
            return Keys.None;
        }

        public bool IsValid()
        {
            return IsValidHotKey(keyData);
        }
        /// <summary>
        /// If modifiers are buggy, e.g. shift, alt or ctrl alone, hotkey may be down, but keyData will not.
        /// If keycodes are buggy, e.g. letter or num and shift alone, hotkey may be down, but keyData will not.
        /// If a modifier is used with a numeric or alpha key, it will never register
        /// </summary>
        /// <param name="_keyData"></param>
        /// <returns></returns>
        public static bool IsValidHotKey(Keys _keyData)
        {
            //UNSET Neither a modifer or a keycode is set
            //If modifiers are buggy, e.g. shift, alt or ctrl alone, hotkey may be down, but keyData will not.
            if ((_keyData & Keys.KeyCode) == 0)
            {
                return false;
            }
            //Control or Alt combinations are always valid
            if ((_keyData & (Keys.Control | Keys.Alt)) != 0)
            {
                return true;
            }
            //Without Control or Alt, digit and letter keys are not valid
            Keys keyCode = (_keyData & Keys.KeyCode);
            // Examples: F5 alone or Shift+F5 pass, A alone or Shift+A fail, and Ctrl+A passes.
            if (keyCode >= Keys.D0 && keyCode <= Keys.Z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returning true consumes the message; false lets it go on to its control.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // we only want keydown events that aren't autorepeats
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
            {
                return false;
            }
            if(IsBusy())
            {
                return false;
            }
            // Bit 30 of lParam is set when the key was already down, meaning an auto-repeat. Mono
            // sets it on every key-down, so there it tells nothing.
            int bits = m.LParam.ToInt32();
            if ((bits & BIT_AUTOREPEAT) != 0 && Type.GetType("Mono.Runtime") == null)
            {
                return false;
            }
            // The match is exact, so extra modifiers fail: with keyData Control | F5, pressing
            // Ctrl+Shift+F5 gives Control | Shift | F5 and is passed on. WM_SYSKEYDOWN is included
            // because combinations with Alt arrive as system key messages.
            Keys modifierKeys = Control.ModifierKeys;
            Keys key = (Keys)m.WParam.ToInt32();

            if ((modifierKeys | key) != keyData)
            {
                return false;
            }

            return PerformPressed();
        }

        public bool PerformPressed()
        {
            // Copying the event to a local keeps an unsubscribe between the null check and the
            // call from nulling it out.
            PressedEventHandler pressed = Pressed;
            if (pressed == null)
            {
                // With no handler the key is not consumed.
                return false;
            }

            pressed();

            return true;
        }
        /// <summary>
        /// Writes modifiers in the fixed order Control, Alt, Shift, then the key name with the D
        /// prefix removed from digits, e.g. Control | Shift | D3 gives Control+Shift+3. Returns an
        /// empty string when the key code has no Keys name.
        /// </summary>
        public override string ToString()
        {
            String k = Enum.GetName(typeof(Keys), keyData & Keys.KeyCode);
            if (string.IsNullOrWhiteSpace(k))
            {
                return string.Empty;
            }
            switch (keyData & Keys.KeyCode)
            {
                case Keys.D0:
                case Keys.D1:
                case Keys.D2:
                case Keys.D3:
                case Keys.D4:
                case Keys.D5:
                case Keys.D6:
                case Keys.D7:
                case Keys.D8:
                case Keys.D9:
                   k = k.Substring(1);
                    break;
            }

            string text = "";
            if ((keyData & Keys.Control) != 0)
            {
                text += "Control" + "+";
            }
            if ((keyData & Keys.Alt) != 0)
            {
                text += "Alt" + "+";
            }
            if ((keyData & Keys.Shift) != 0)
            {
                text += "Shift" + "+";
            }
            text += k;

            return text;
        }
    }
}
