/*
 * Hosts an automation tab in a form that hides rather than closes when the user closes it.
 */
using System.Windows.Forms;

namespace LORBELIX
{
    public partial class AutomationForm : CommonUI.IconnedForm
    {
        public AutomationForm()
        {
            InitializeComponent();
        }

        private void AutomationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as application exit, let the form close normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
