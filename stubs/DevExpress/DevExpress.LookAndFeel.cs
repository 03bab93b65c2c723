// Stand-in for DevExpress.LookAndFeel (DevExpress WinForms): the skin name a control asks for and the
// painters it draws with.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    public partial class BaseLookAndFeelPainters
    {
        public ObjectPainter Button { get; } = new EditorButtonPainter(null);
        public ObjectPainter Border { get; } = new BorderPainter();
    }

    public partial class UserLookAndFeel : ISkinProvider
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel { UseDefaultLookAndFeel = false };
        public string SkinName { get; set; } = "Plain";
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public UserLookAndFeel ActiveLookAndFeel { get { return UseDefaultLookAndFeel && this != Default ? Default : this; } }
        /// <summary>
        /// Fixed painters serve every Style and SkinName here; DevExpress picks painters by the
        /// active style, so skins change nothing in this stub.
        /// </summary>
        public BaseLookAndFeelPainters Painter { get; } = new BaseLookAndFeelPainters();
        public void SetDefaultStyle() { UseDefaultLookAndFeel = true; }
        public void SetFlatStyle() { Style = LookAndFeelStyle.Flat; UseDefaultLookAndFeel = false; }
    }

    public partial class DefaultLookAndFeel : System.ComponentModel.Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(System.ComponentModel.IContainer container) { container?.Add(this); }
        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }
}
