// Stand-in for the range of the DevExpress.XtraEditors progress bar (DevExpress WinForms): the repository item's
// Minimum and Maximum are those of the WinForms ProgressBar inside the editor.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemProgressBar
    {
        ProgressBar Bar { get { return OwnerEdit?.Controls.Count > 0 ? OwnerEdit.Controls[0] as ProgressBar : null; } }
        public int Minimum { get { return Bar?.Minimum ?? 0; } set { if (Bar != null) Bar.Minimum = value; } }
        public int Maximum { get { return Bar?.Maximum ?? 100; } set { if (Bar != null) Bar.Maximum = value; } }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class ProgressBarControl
    {
        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }
    }
}
