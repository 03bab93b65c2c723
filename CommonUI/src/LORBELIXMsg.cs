/*
 * Wraps MessageBox.Show so every dialog uses the same owner and caption fallbacks, and ties each
 * button set to one icon: Information for OK, Question for OK/Cancel, Yes/No and Yes/No/Cancel,
 * and Warning for Retry/Cancel. Each one-argument overload passes a null owner and no caption, so
 * it gets the main window and the product name.
 */
using System.Windows.Forms;

namespace CommonUI
{
    /// <summary>
    /// The program's message boxes: the text with the program's name as caption (unless one is given), over
    /// the given owner or else the main window.
    /// </summary>
    public static class LORBELIXMsg
    {
        /// <summary>
        /// A null owner falls back to UIUtility.AppForm; if that is also null, the ownerless
        /// MessageBox overload is used. Only a null caption is replaced by the product name.
        /// </summary>
        static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            owner = owner ?? UIUtility.AppForm;
            caption = caption ?? Application.ProductName;
            return owner != null ? MessageBox.Show(owner, text, caption, buttons, icon) : MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult ShowOK(string text) { return ShowOK(null, text); }
        public static DialogResult ShowOK(IWin32Window owner, string text, string caption = null) { return Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information); }

        public static DialogResult ShowOKCancel(string text) { return ShowOKCancel(null, text); }
        public static DialogResult ShowOKCancel(IWin32Window owner, string text, string caption = null) { return Show(owner, text, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question); }

        public static DialogResult ShowYesNo(string text) { return ShowYesNo(null, text); }
        public static DialogResult ShowYesNo(IWin32Window owner, string text, string caption = null) { return Show(owner, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question); }

        public static DialogResult ShowYesNoCancel(string text) { return ShowYesNoCancel(null, text); }
        public static DialogResult ShowYesNoCancel(IWin32Window owner, string text, string caption = null) { return Show(owner, text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question); }

        public static DialogResult ShowRetryCancel(string text) { return ShowRetryCancel(null, text); }
        public static DialogResult ShowRetryCancel(IWin32Window owner, string text, string caption = null) { return Show(owner, text, caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning); }
    }
}
