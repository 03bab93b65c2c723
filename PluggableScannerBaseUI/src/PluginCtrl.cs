using DevExpress.XtraEditors;

namespace PluggableScannerBaseUI
{
    /// <summary>A control that belongs to a plug-in rather than to one of its scanners.</summary>
    public class PluginCtrl : XtraUserControl
    {
        public string pluginID { get; private set; }

        public PluginCtrl(string pluginID)
        {
            this.pluginID = pluginID;
            Name = "PluginCtrl";
        }
    }
}
