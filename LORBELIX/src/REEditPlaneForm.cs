/*
 * Keeps a single plane editor window, built once in the static field and reused for every
 * selection. The static Show stores the entity id and three engine delegates, then loads the
 * plane's box size into the box-size spin edit. Changing that spin edit sends the new size through
 * one delegate, while each arrow on the move spin edit sends a signed step through the other.
 * Closing only hides the window, after a project update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common;
using CommonUI;
using DevExpress.XtraEditors.Controls;

namespace LORBELIX
{
    public partial class REEditPlaneForm : IconnedForm
    {
        #region static function

        private static REEditPlaneForm instance = new REEditPlaneForm();
        
        /// <summary>
        /// All four fields are assigned before resetUI, which invokes the box-size function for
        /// this id.
        /// </summary>
        internal static void Show( int selectedEntityID,
             Action<int, float> editPlaneMoveAction, 
             Action<int, float> editPlaneEntityBoxSizeAction,
            Func<int, float> getPlaneBoxSizeFunc )
        {
            instance.Show();
            instance.m_selectedEntityID = selectedEntityID;
            instance.m_editPlaneMoveAction = editPlaneMoveAction;
            instance.m_editPlaneEntityBoxSizeAction = editPlaneEntityBoxSizeAction;
            instance.m_getPlaneBoxSizeFunc = getPlaneBoxSizeFunc;
            instance.resetUI();
        }

        internal static void Hide()
        {
            ((Form)instance).Hide();
        }

        #endregion

        #region members

        private Action<int, float> m_editPlaneMoveAction;

        private Action<int, float> m_editPlaneEntityBoxSizeAction;

        private Func<int, float> m_getPlaneBoxSizeFunc;

        private int m_selectedEntityID = -1;

        #endregion

        private REEditPlaneForm()
        {
            this.InitializeComponent();
            this.TopMost = true;
        }


        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Cancelling the close keeps the single instance for later Show calls.
        /// </summary>
        private void formClosing( object sender, FormClosingEventArgs e )
        {
            EngineHandler.CallProjectUpdate( );
            e.Cancel = true;
            Hide();
        }

        private void resetUI()
        {
            this.Text = "Edit Point: ";
            if ( m_selectedEntityID == -1 ) return;
            this.Text += this.m_selectedEntityID.ToString();
            foreach ( PlaneMarshal m in 
                Project.renderEntity.GetAllMarshalsByType( Common.D3DCoordinate.RenderEntityType.RET_PLANE ) )
            {
                if ( m.id == this.m_selectedEntityID )
                {
                    // A returned -1 leaves the spin edit at its current value.
                    float boxSize = this.m_getPlaneBoxSizeFunc.Invoke( this.m_selectedEntityID );
                    if( boxSize == -1 ) break;
                    // The handler is detached while the value is set, so loading the size does not
                    // send it straight back through the box-size action; Math.Round keeps two
                    // decimals, e.g. 1.2345 becomes 1.23.
                    this.spinEditBoxSize.EditValueChanged -= spinEditBoxSize_EditValueChanged;
                    this.spinEditBoxSize.Value = Math.Round( (decimal)boxSize, 2 );
                    this.spinEditBoxSize.EditValueChanged += spinEditBoxSize_EditValueChanged;
                    break;
                }
            }
        }


        private void spinEditBoxSize_EditValueChanged( object sender, EventArgs e )
        {
            float value = Convert.ToSingle( this.spinEditBoxSize.Value );
            this.m_editPlaneEntityBoxSizeAction.Invoke( this.m_selectedEntityID, value );
        }

        /// <summary>
        /// The entered value is a step, not a position: with 0.5 entered, the up arrow moves the
        /// plane by 0.5 and the down arrow by -0.5.
        /// </summary>
        private void spinEditMovePlane_Spin( object sender, SpinEventArgs e )
        {
            float value = Convert.ToSingle( this.spinEditMovePlane.Value );
            if ( e.IsSpinUp )
            {
                this.m_editPlaneMoveAction.Invoke( this.m_selectedEntityID, value );
            }
            else
            {
                this.m_editPlaneMoveAction.Invoke( this.m_selectedEntityID, -value );
            }

            // Marking the spin handled keeps the control from changing its own value, so the step
            // stays as entered.
            e.Handled = true;
        }


        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }


            base.Dispose( disposing );
        }
    }
}
