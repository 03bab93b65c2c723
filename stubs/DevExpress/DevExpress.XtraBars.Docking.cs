// Stand-in for DevExpress.XtraBars.Docking (DevExpress WinForms): the program names the namespace only; a dock manager
// keeps the form it serves.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public partial class DockManager : Component
    {
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public ContainerControl Form { get; set; }
    }
}
