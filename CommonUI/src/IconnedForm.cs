/*
 * Base form whose constructor takes its icon from FS3DSkin.AppIcon, so ApplySkin must run first.
 */
using System.Drawing;

namespace CommonUI
{
    public partial class IconnedForm : DevExpress.XtraEditors.XtraForm
    {
        public IconnedForm()
        {
            InitializeComponent();
    
            // Set custom icons
            Icon = FS3DSkin.AppIcon;
        }
    }
}
