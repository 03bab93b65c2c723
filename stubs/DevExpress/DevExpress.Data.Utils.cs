// Stand-in for DevExpress.Data.Utils (DevExpress): the program imports the namespace and uses none of its types.
namespace DevExpress.Data.Utils
{
    internal static class NamespaceAnchor { }
}
