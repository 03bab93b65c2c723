// Stand-in for IPAddressControlLib (a WinForms IPv4 address box): four number fields separated by dots, with only
// the members that NetworkUtility uses. A field takes digits up to 255; '.' or a third digit moves to the next one.
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    public class IPAddressControl : UserControl
    {
        private readonly TextBox[] fields = new TextBox[4];
        private bool allowInternalTab, autoHeight, readOnly;

        public IPAddressControl()
        {
            for (int i = 3; i >= 0; i--)
            {
                var box = new TextBox { BorderStyle = BorderStyle.None, MaxLength = 3, TextAlign = HorizontalAlignment.Center, Dock = DockStyle.Left, Width = 24, TabIndex = i };
                box.KeyPress += Field_KeyPress;
                box.TextChanged += Field_TextChanged;
                fields[i] = box;
                Controls.Add(box);
                if (i > 0) Controls.Add(new Label { Text = ".", Dock = DockStyle.Left, Width = 6, TextAlign = ContentAlignment.BottomCenter });
            }
            AllowInternalTab = false;
        }

        /// <summary>Whether Tab moves between the four fields (true) or on to the next control (false).</summary>
        public bool AllowInternalTab
        {
            get { return allowInternalTab; }
            set { allowInternalTab = value; for (int i = 1; i < 4; i++) fields[i].TabStop = value; }
        }

        /// <summary>Keeps the height fitted to the font.</summary>
        public bool AutoHeight
        {
            get { return autoHeight; }
            set { autoHeight = value; if (value) Height = 0; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; foreach (var f in fields) f.ReadOnly = value; }
        }

        /// <summary>True while all four fields are empty.</summary>
        public bool Blank => fields.All(f => f.TextLength == 0);

        /// <summary>The address shown; an empty field counts as 0.</summary>
        public IPAddress IPAddress => new IPAddress(fields.Select(f => f.TextLength == 0 ? (byte)0 : byte.Parse(f.Text)).ToArray());

        public override string Text
        {
            get { return string.Join(".", fields.Select(f => f.Text)); }
            set
            {
                var parts = (value ?? "").Split('.');
                for (int i = 0; i < 4; i++) fields[i].Text = i < parts.Length ? parts[i].Trim() : "";
            }
        }

        public void SetAddressBytes(byte[] bytes)
        {
            for (int i = 0; i < 4; i++) fields[i].Text = bytes[i].ToString();
        }

        public void Clear()
        {
            foreach (var f in fields) f.Text = "";
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (autoHeight) height = Math.Max(MinimumSize.Height, fields[0].PreferredHeight + Height - ClientSize.Height + 2);
            base.SetBoundsCore(x, y, width, height, specified);
        }

        private void Field_KeyPress(object sender, KeyPressEventArgs e)
        {
            var box = (TextBox)sender;
            int index = Array.IndexOf(fields, box);
            if (e.KeyChar == '.' || e.KeyChar == ' ')
            {
                if (index < 3 && box.TextLength > 0) fields[index + 1].Focus();
                e.Handled = true;
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void Field_TextChanged(object sender, EventArgs e)
        {
            var box = (TextBox)sender;
            if (box.TextLength > 0 && int.TryParse(box.Text, out int value) && value > 255) box.Text = "255";
            int index = Array.IndexOf(fields, box);
            if (box.Focused && box.TextLength == 3 && index < 3) fields[index + 1].Focus();
            OnTextChanged(EventArgs.Empty);
        }
    }
}
