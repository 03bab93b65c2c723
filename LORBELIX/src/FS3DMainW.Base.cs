namespace LORBELIX {
    using System.Windows.Forms;
    using DevExpress.XtraBars.Ribbon;

    public partial class FS3DMainW : RibbonForm {}
}
