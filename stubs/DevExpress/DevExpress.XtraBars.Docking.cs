// Stand-in for DevExpress.XtraBars.Docking (DevExpress WinForms): the program names the namespace only.
namespace DevExpress.XtraBars.Docking
{
    internal static class NamespaceAnchor { }
}
