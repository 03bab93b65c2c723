/*
 * Creates a project folder inside Paths.ProjectDataPath, named by the user, and loads it into
 * Engine; when ImportFile is set, a ZipJob first extracts that archive into the new folder. An
 * invalid or already existing name sets DialogResult to Abort, which ProjectNew_FormClosing turns
 * into a cancelled close, so the dialog stays open for another try. The browse button writes the
 * chosen folder straight into Paths.ProjectDataPath, and Ok_Click builds the new path from that
 * setting.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Common;
using CommonUI;

namespace LORBELIX
{
    public partial class ProjectNew : IconnedForm
    {
        #region Fields
        /// <summary>
        /// Set by the caller before OK is pressed; when it is not null, the archive is extracted
        /// into the new folder, and when it is null the project starts empty.
        /// </summary>
        public string ImportFile = null;
        #endregion Fields

        #region Constructors
        public ProjectNew()
        {
            InitializeComponent();

            ProjectPath.Text = Paths.ProjectDataPath;
            ProjectName.Text = "Project";
        }
        #endregion Constructors

        #region Event Handlers
        private void Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // Disabling the form and repainting it at once blocks further clicks while the folder
            // is created and possibly extracted; the last line of the method enables it again.
            Enabled = false;
            Update();

            // check for invalid characters in ProjectName.Text
            bool invalidName = string.IsNullOrWhiteSpace(ProjectName.Text) ||
                ProjectName.Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0;

            // For example, with the default name "Project" this is Paths.ProjectDataPath combined
            // with "Project". It stays null for an invalid name, so Directory.Exists is never
            // asked about a bad path.
            string projectPath = invalidName ? null : System.IO.Path.Combine(Paths.ProjectDataPath, ProjectName.Text);

            if (invalidName)
            {
                Report.Error(Common.Resources.Errors.PathInvalidChars);
                // Setting a result on a modal form starts a close; the Abort value makes
                // ProjectNew_FormClosing cancel it.
                DialogResult = DialogResult.Abort;
            }
            else if (Directory.Exists(projectPath))
            {
                Report.Error(Common.Resources.Errors.ProjectNewAlreadyExists);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                bool success = Engine.NewProjectPath(projectPath);
                if (success && ImportFile != null)
                {
                    var job = new ZipJob();
                    job.SetParameters(ImportFile, projectPath, ZipJob.Operation.Extract);
                    Engine.processingProgress.perform(job);
                    if (!job.result)
                    {
                        Report.Error(Common.Zip.ExtendedErrorMessage);
                        success = false;
                    }
                }
                // A failed creation or extraction deletes the folder, so a retry with the same
                // name is not rejected as already existing.
                if ( !success ) 
                {
                    Files.DeleteDirectory(projectPath);
                }
                else
                {
                    Engine.LoadProjectPath(projectPath);
                }

                // Mono enables the forms disabled for this dialog only when a result closes it, so
                // there it is given the Cancel that a hidden dialog's ShowDialog returns anyway.
                if (Type.GetType("Mono.Runtime") != null) DialogResult = DialogResult.Cancel;
                Hide();
                Close();
            }

            Enabled = true;
        }

        private void ProjectPath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            dlg.SelectedPath = Paths.ProjectDataPath;
            if (dlg.ShowDialog() != DialogResult.OK )
                return;

            // Reached only when the user confirms the browse dialog; cancelling it leaves the path
            // unchanged.
            Paths.ProjectDataPath =  dlg.SelectedPath;
            ProjectPath.Text = Paths.ProjectDataPath;
        }

        private void ProjectNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only Abort keeps the form open; every other result lets it close.
            e.Cancel = (DialogResult == System.Windows.Forms.DialogResult.Abort);
        }
        #endregion Event Handlers
    }
}
