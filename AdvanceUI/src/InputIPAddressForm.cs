using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using Common.Resources;
using System.Windows.Forms;
using CommonUI;

namespace AdvanceUI
{
    public partial class InputIPAddressForm : IconnedForm
    {
        private bool createClicked = false;
        public string IPAddress;

        public InputIPAddressForm()
        {
            InitializeComponent();
        }

        private void ManualNewScannerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close not started by Create reports Cancel.
            if (createClicked == false)
            {
                DialogResult = DialogResult.Cancel;

                Hide();
            }
        }

        private void simpleButtonCreate_Click(object sender, EventArgs e)
        {
            IPAddress = ipEdit.Text;
            // Set before the result so FormClosing keeps the OK result: Mono raises FormClosing
            // when a modal form's result is set, Windows when it is closed.
            createClicked = true;
            DialogResult = DialogResult.OK;

            Close();
        }

        private void EnterPressed(object sender, KeyPressEventArgs e)
        {
            // Enter in the address box acts as Create.
            if (e.KeyChar == Convert.ToChar(Keys.Return))
            {
                simpleButtonCreate.PerformClick();
            }
        }
    }
}
