// Stand-in for DevExpress.XtraBars.Alerter (DevExpress WinForms): the program names the namespace only; an alert shows
// its caption and text in a message box.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    public partial class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }
        public void Show(Form owner, string caption, string text) { MessageBox.Show(owner, text, caption); }
    }
}
