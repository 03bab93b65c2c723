/*
 * Base user control for tabs such as AutomationTab; subclasses may override the empty
 * OnSuspendLayout hook.
 */
using System.Windows.Forms;
namespace LORBELIX {
  using Common;
  using DevExpress.Utils.Menu;
  using DevExpress.XtraBars.Ribbon;
  using DevExpress.XtraEditors;
  using Properties;

  public class BaseTab : XtraUserControl
{
	public virtual void OnSuspendLayout() { }

}
}
