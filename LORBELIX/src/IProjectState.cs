using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace LORBELIX
{
    public class IProjectState : XtraUserControl
    {
        /// <summary>
        /// This state will be called before this object 
        /// is displayed to do required initialization work.
        /// </summary>
        internal virtual void OnEnterState(Type previousType)
        {

        }

        /// <summary>
        /// Returning true by default lets every step be left; override and return false to refuse
        /// leaving.
        /// </summary>
        internal virtual bool OnLeaveState(Type nextType)
        {
            return true;
        }
    }
}
