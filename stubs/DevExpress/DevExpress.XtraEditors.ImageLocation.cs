// Stand-in for the image placement of the DevExpress.XtraEditors simple button (DevExpress WinForms): the WinForms
// button's ImageAlign, with the image beside the text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public partial class SimpleButton
    {
        ImageLocation imageLocation;
        public ImageLocation ImageLocation
        {
            get { return imageLocation; }
            set
            {
                imageLocation = value;
                ImageAlign = value == ImageLocation.Default ? ContentAlignment.MiddleLeft : (ContentAlignment)Enum.Parse(typeof(ContentAlignment), value.ToString());
                TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }
    }
}
