// Stand-in for the editing events of DevExpress.XtraEditors (DevExpress WinForms): a combo box's EditValueChanging,
// which can cancel or rewrite a new value before it stands, and Closed, raised when its list closes.
using System;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
    public partial class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }

    public enum PopupCloseMode { Normal, Cancel, Immediate, CloseUpKey, ButtonClick }
    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
    public partial class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode) { CloseMode = closeMode; }
        public PopupCloseMode CloseMode { get; }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class ComboBoxEdit
    {
        ChangingEventHandler changing;
        string lastText;
        bool hooked, reverting;

        public event ChangingEventHandler EditValueChanging { add { Hook(); changing += value; } remove { changing -= value; } }
        public event ClosedEventHandler Closed;

        /// <summary>Each text change is offered to the handlers first; a cancelled one is undone, a rewritten one stands as rewritten.</summary>
        void Hook()
        {
            if (hooked) return;
            hooked = true;
            lastText = Inner.Text;
            Inner.DropDownClosed += (s, e) => Closed?.Invoke(this, new ClosedEventArgs(PopupCloseMode.Normal));
            Inner.TextChanged += (s, e) =>
            {
                if (reverting) return;
                var args = new ChangingEventArgs(lastText, Inner.Text);
                changing?.Invoke(this, args);
                string text = args.Cancel ? lastText : Convert.ToString(args.NewValue);
                if (text != Inner.Text)
                {
                    reverting = true;
                    Inner.Text = text;
                    reverting = false;
                }
                lastText = text;
            };
        }
    }
}
