/*
 * Upconverts a project, either in place or into a copy. When a new name is given, the project
 * directory is first copied under the project data path with a new name, and the copy is deleted
 * if copying or conversion fails. The current project is cleared before conversion, and the
 * converted path is exposed through ConvertedProject on success.
 */
using System;
using System.IO;
using Common;

namespace LORBELIX
{
    internal class ProjectConversionJob : JobBase
    {
        private string _ProjectPath;
        private string _NewProjectName;
        private bool _PreserveOriginal;

        /// <summary>
        /// Set only after a successful upconversion; it holds the converted directory, which is
        /// either the original path or the copy.
        /// </summary>
        internal string ConvertedProject;

        internal ProjectConversionJob(string project, string newProject)
        {
            _ProjectPath = project;
            _NewProjectName = newProject;
            // A non-empty new name means the original stays untouched and only the copy is
            // converted.
            _PreserveOriginal = !string.IsNullOrEmpty(newProject);
        }

        public override bool abortSupport()
        {
            return false;
        }

        public override bool process()
        {
            string path = _ProjectPath;

            ui.setCaption(Common.Resources.Messages.UI_ProjectUpconversion);

            if (_PreserveOriginal)
            {
                if (string.IsNullOrEmpty(_NewProjectName))
                {
                    return Report.Error(Common.Resources.Errors.ProjectNameNotSpecified);
                }

                string dest = Path.Combine(Paths.ProjectDataPath, _NewProjectName);

                // An existing destination is refused, so the copy never merges into or overwrites
                // another project.
                if (Directory.Exists(dest))
                {
                    return Report.Error(Common.Resources.Errors.ProjectNewAlreadyExists);
                }

                if (!Files.CopyDirectory(_ProjectPath, dest, copyDirectoryProgress))
                {
                    Files.DeleteDirectory(dest);
                    return Report.Error(Common.Resources.Errors.DirectoryCreateFailed, dest);
                }

                path = dest;
            }

            ui.setText(Common.Resources.Messages.UI_Upconverting + System.Environment.NewLine + Path.GetFileName(path));

            // The loaded project is cleared before conversion begins.
            Project.clear();

            if (!Project.Upconvert(path))
            {
                if (_PreserveOriginal)
                {
                    // Only the copy is deleted on failure; in in-place mode the original directory
                    // is kept.
                    Files.DeleteDirectory(path);
                }
                return Report.Error();
            }

            ConvertedProject = path;

            return Report.Success();
        }

        /// <summary>
        /// Shows the last two path parts of each copied file. Example: destFile
        /// "C:\Data\proj\scan1.obj" splits into four parts and is shown as "...\proj\scan1.obj".
        /// </summary>
        private void copyDirectoryProgress(string sourceFile, string destFile)
        {
            string _file = Path.GetFileName(destFile);
            string[] split = destFile.Split(new string[] { "\\" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (split.Length >= 2)
            {
                _file = @"...\" + split[split.Length - 2] + @"\" + split[split.Length - 1];
            }
            ui.setText(_file);
        }
    }
}
