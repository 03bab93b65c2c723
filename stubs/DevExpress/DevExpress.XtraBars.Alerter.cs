// Stand-in for DevExpress.XtraBars.Alerter (DevExpress WinForms): the program names the namespace only.
namespace DevExpress.XtraBars.Alerter
{
    internal static class NamespaceAnchor { }
}
