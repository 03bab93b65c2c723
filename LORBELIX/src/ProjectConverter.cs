using System.IO;
using System.Windows.Forms;
using Common.Resources;

namespace LORBELIX
{
    /// <summary>Asks for the name of the converted copy of an older project and converts it (an empty name converts in place).</summary>
    internal static class ProjectConverter
    {
        internal static bool Popup(Form owner, string projectPath)
        {
            string name = TextInput.Popup(Messages.UI_ProjectUpconversion, string.Format(Messages.ProjectNeedsUpconvert, projectPath),
                                          Path.GetFileName(projectPath.TrimEnd('\\', '/')) + "_" + Messages.UI_Upconverted);
            return name != null && Engine.ProjectUpconvert(projectPath, name.Trim());
        }
    }
}
