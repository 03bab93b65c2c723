/*
 * Shows a scanner's rotary images in a MultiImageCtrl, one entry per image index. ShowRotaryImages
 * must be called after construction to fill the control. In the scanner's file lists the outer
 * list is read as cameras and the inner list as images. An entry shows two images when the first
 * cameras have both image and point files and the calibration file exists; otherwise it shows one.
 */
using System;
using System.Windows.Forms;
using CommonUI;
using Common;
using System.IO;
using PluggableScannerBase;
using PluggableScannerBaseUI;

namespace LORBELIX
{
    public partial class ScannerDetail : IconnedForm
    {
        internal ScannerDetail()
        {
            InitializeComponent();
        }
        
        private void Ok_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shows images of rotary position of the scanner.
        /// </summary>
        internal void ShowRotaryImages(Scanner scanner)
        {
            var rotaryImageFiles = scanner.rotaryImagesNamesFullPath;
            var rotaryPointFiles = scanner.rotaryPointsNamesFullPath;
            var calibFile = scanner.rotaryCalibFullPath;
            bool calibFilefound = File.Exists(calibFile);

            // Missing lists, no cameras, or a camera count that differs between image and point
            // lists all leave the control empty.
            if (rotaryImageFiles == null || rotaryPointFiles == null)
            {
                return;
            }

            int cameraCount = rotaryImageFiles.Count;
            if (cameraCount == 0 || cameraCount != rotaryPointFiles.Count)
            {
                return;
            }

            // The first camera's list alone sets how many entries are tried.
            int imageCount = rotaryImageFiles[0].Count; // images count
            for (int itr = 0; itr < imageCount; itr++)
            {
                var files = FileCollection.sliceByIndex(rotaryImageFiles, itr);
                var pFiles = FileCollection.sliceByIndex(rotaryPointFiles, itr);
                if (FileCollection.IsEmpty(files))
                {
                    continue;
                }
                // If all rotary files are available display them.
                bool available = true;
                int loopCount = 0;
                // At most the first two cameras are checked. For example, with the calibration
                // file missing, available turns false and each entry shows one image. With a
                // single camera the loop runs once, so that camera alone decides.
                while (loopCount < 2 && loopCount < cameraCount)
                {
                    bool validFileExists = !(string.IsNullOrWhiteSpace(files[loopCount]) || string.IsNullOrWhiteSpace(pFiles[loopCount]));
                    available &= validFileExists && calibFilefound;
                    loopCount++;
                }
                int imagesCount = available ? 2 : 1;

                // The entry is titled with the first camera's file name, without its folder.
                multiImageCtrl.AddMultiImageItem(Path.GetFileName(files[0]), files, imagesCount);
            }
        }
    }
}
