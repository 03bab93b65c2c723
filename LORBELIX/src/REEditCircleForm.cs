/*
 * Keeps a single circle editor window, built once in the static field and reused for every
 * selection. The static Show makes it visible, stores the callback and entity id, then fills the
 * text boxes from the matching circle marshal. The apply button parses all seven boxes and hands
 * centre, normal and radius to the stored callback. Closing only hides the window, after asking
 * the engine for a project update.
 */
using System;
using System.Windows.Forms;
using CommonUI;

namespace LORBELIX
{
    public partial class REEditCircleForm : IconnedForm
    {
        #region static function

        private static REEditCircleForm instance = new REEditCircleForm();
        
        /// <summary>
        /// resetUI reads both fields, so they must be set before it runs; an id of -1 leaves the
        /// title bare and the boxes untouched.
        /// </summary>
        internal static void Show( int selectedEntityID,  Action<int, float[], float[], float> action )
        {
            instance.Show();
            instance.m_editCircleAction = action;
            instance.m_selectedEntityID = selectedEntityID;
            instance.resetUI();
        }

        /// <summary>
        /// The cast reaches the inherited instance Hide, which this static method hides by name.
        /// </summary>
        internal static void Hide()
        {
            ((Form)instance).Hide();
        }

        #endregion


        #region memebers

        private Action<int, float[], float[], float> m_editCircleAction;

        private int m_selectedEntityID = -1;

        #endregion


        private REEditCircleForm()
        {
            this.InitializeComponent();
            this.TopMost = true;
        }


        /// <summary>
        /// Returning true lets the window appear without taking focus from the window that opened
        /// it.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Cancelling keeps the single instance alive for the next Show; the unqualified Hide call
        /// binds to the static Hide above.
        /// </summary>
        private void formClosing( object sender, FormClosingEventArgs e )
        {
            Common.EngineHandler.CallProjectUpdate();
            e.Cancel = true;
            Hide();
        }

        private void resetUI()
        {
            this.Text = "Edit Circle";
            if ( m_selectedEntityID == -1 ) return;
            this.Text += this.m_selectedEntityID.ToString();
            // Values are written with three decimals in the current culture, e.g. a radius of 2.5
            // shows as 2.500, which float.TryParse in the apply handler reads back in the same
            // culture.
            foreach ( Common.CircleMarshal m in 
                Project.renderEntity.GetAllMarshalsByType( Common.D3DCoordinate.RenderEntityType.RET_CIRCLE ) )
            {
                if ( m.id == this.m_selectedEntityID )
                {
                    this.textEditX.Text = m.center.x.ToString("0.000");
                    this.textEditY.Text = m.center.y.ToString("0.000");
                    this.textEditZ.Text = m.center.z.ToString("0.000");
                    this.textEditNormX.Text = m.normal.x.ToString("0.000");
                    this.textEditNormY.Text = m.normal.y.ToString("0.000");
                    this.textEditNormZ.Text = m.normal.z.ToString("0.000");
                    this.textEditRadius.Text = m.radius.ToString("0.000");
                    break;
                }
            }
        }

        private void buttonApply_Click( object sender, EventArgs e )
        {
            float posX;
            float posY;
            float posZ;

            // The || chain stops at the first box that fails; any failure reports an error and
            // returns before the callback, so no partial edit reaches it.
            if ( !float.TryParse( this.textEditX.Text, out posX ) ||
                 !float.TryParse( this.textEditY.Text, out posY ) ||
                 !float.TryParse( this.textEditZ.Text, out posZ ) )
            {
                Common.Report.Error( Common.Resources.Errors.RenderEntity_EditPoint_TextParseFail );
                return;
            }

            float normX;
            float normY;
            float normZ;

            if ( !float.TryParse( this.textEditNormX.Text, out normX ) ||
                 !float.TryParse( this.textEditNormY.Text, out normY ) ||
                 !float.TryParse( this.textEditNormZ.Text, out normZ ) )
            {
                Common.Report.Error( Common.Resources.Errors.RenderEntity_EditPoint_TextParseFail );
                return;
            }

            float radius = 0.0f;

            if( !float.TryParse( this.textEditRadius.Text, out radius ) )
            {
                Common.Report.Error( Common.Resources.Errors.RenderEntity_EditPoint_TextParseFail );
                return;
            }

            // Centre and normal go as new three-element arrays in x, y, z order, with the id the
            // window was opened for.
            this.m_editCircleAction.Invoke( this.m_selectedEntityID, new float[]{ posX, posY, posZ }, 
                new float[] { normX, normY, normZ }, radius );
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose( );
            }


            base.Dispose( disposing );
        }

    }
}
