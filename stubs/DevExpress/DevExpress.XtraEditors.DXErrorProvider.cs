// Stand-in for DevExpress.XtraEditors.DXErrorProvider (DevExpress WinForms): the program names the namespace only.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    internal static class NamespaceAnchor { }
}
