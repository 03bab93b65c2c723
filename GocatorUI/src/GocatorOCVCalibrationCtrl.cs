/*
 * Manages a scanner's lens calibration images and runs a full calibration. Capture asks the Engine
 * for a new image by scanner name. Delete removes the selected images after a yes/no prompt, saves
 * the scanner and raises a Modified calibration event. Full Calibration runs Engine.Calibrate,
 * shows the results dialog and raises CalibrationFinished. UpdateUI rebuilds the image list from
 * the scanner's image and point paths after each change, and the square size editor writes
 * boardPointDistance back to the scanner and saves it.
 */
namespace GocatorUI
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Windows.Forms;
   using GocatorEngine;
   using Common;
   using PluggableScannerBase;
   using PluggableScannerBaseUI;
   using CommonUI;
   using Common.Resources;

   /// <summary>
   /// Scanner control holding the OpenCV calibration group: an image list, capture, delete and
   /// calibrate buttons, and a square size editor.
   /// </summary>
   public class GocatorOCVCalibrationCtrl : ScannerCtrl
   {
      public GocatorOCVCalibrationCtrl(string _scannerID) : base(_scannerID)
      {
         InitializeComponent();
         // Extended multi-selection lets the user pick several images, so the delete handler can
         // pass more than one index.
         multiImageCtrl.imageListControl.SelectionMode = SelectionMode.MultiExtended;
         UpdateUI();
      }

      private void buttonCapture_Click(object sender, EventArgs e)
      {
         int line;
         // After the capture, UpdateUI rebuilds the list so the new image appears, then SelectLast
         // selects it.
         Engine.CaptureCalibrationImage(scanner.ScannerName, out line);

         // Update our list
         UpdateUI();

         // Select the last column
         multiImageCtrl.SelectLast();
      }

      private void buttonDelete_Click(object sender, EventArgs e)
      {
         if (scanner == null) return;

         List<int> indices = multiImageCtrl.SelectedIndices;

         // Don't do anything if there aren't any images
         if (indices.Count == 0) return;

         string msg = string.Empty;
         if (indices.Count > 1)
         {
            msg = string.Format(Messages.CalibrationDeleteImagesPrompt);
         }
         else
         {
            msg = string.Format(Messages.CalibrationDeleteImagePrompt);
         }

         // Any answer other than Yes leaves the images and the saved configuration untouched.
         if (LORBELIXMsg.ShowYesNo(this, msg) != DialogResult.Yes) return;

         // Delete the images
         scanner.DeleteLensImages(indices);

         // Save the scanner configuration
         scanner.Save();

         // Update scanner state since we changed something
         EngineHandler.CallCalibrationUpdate( EngineHandler.CalibrationEventState.Modified, scanner.scannerID );

         // Update UI
         UpdateUI();
      }

      private void UpdateUI()
      {
         if (scanner == null) return;

         // The selection is read before Clear empties the list, and it is reapplied after the
         // rebuild.
         int selectedImageIndex = multiImageCtrl.SelectedIndex;
         multiImageCtrl.Clear();

         // Note: only 1 camera supported, so only use slot 0 in the list
         List<List<string>> primaryImageNames = scanner.lensImagesNamesFullPath;
         List<List<string>> primaryPointsNames = scanner.lensPointsNamesFullPath;
         // The number of rows comes only from slot 0 of the image names; a null or empty outer
         // list gives an empty control.
         if (primaryImageNames != null && primaryImageNames.Count > 0 && primaryImageNames[0] != null)
         {
            for (int i = 0; i < primaryImageNames[0].Count; ++i)
            {
               var imageNames = FileCollection.sliceByIndex( primaryImageNames, i );
               var pointNames = FileCollection.sliceByIndex( primaryPointsNames, i );
               string description = scanner.LensImageFriendlyName(i);

               var multiImageItem = new MultiImageCtrl.MultiImageItem();
               multiImageItem.m_Text = description;
               bool anyValid = false;
               // Up to three image paths are copied into the item, fewer if the slice holds fewer
               // names.
               for (int c = 0; c < 3 && c < imageNames.Count; ++c)
               {
                  multiImageItem.m_Images[c] = imageNames[c];
                  // An item is valid if any one index has both its image file and its points file
                  // on disk, for example an image with no points file does not count.
                  anyValid |= File.Exists(imageNames[c]) && File.Exists(pointNames[c]);
               }

               // Icon 2 marks an item with at least one complete image and points pair, icon 1 an
               // item with none.
               multiImageItem.m_IconIndex = anyValid ? 2 : 1;
               multiImageCtrl.AddMultiImageItem(multiImageItem);
            }
         }

         // -1 means nothing was selected before the rebuild, so the first item is chosen.
         if (selectedImageIndex < 0)
            multiImageCtrl.SelectFirst();
         else
            multiImageCtrl.SelectedIndex = selectedImageIndex;

         // This handler triggers the grid to be saved. We just loaded from the
         // the file, and shouldn't be saving right back out. It can't hurt, but
         // let's change the settings a bit less. Seems more sensible.
         spinEditSquareSize.ValueChanged -= spinEditSquareSize_ValueChanged;
         // The distance is cast to float and then to decimal because the spin editor holds a
         // decimal value.
         spinEditSquareSize.Value = (decimal)(float)scanner.boardPointDistance;
         spinEditSquareSize.ValueChanged += spinEditSquareSize_ValueChanged;
      }

      private void buttonCalibrate_Click(object sender, EventArgs e)
      {
         Calibrator calibrator = null;
         // On failure nothing is shown and no calibration event is raised.
         bool success = Engine.Calibrate(scanner.ScannerName, out calibrator);
         if (!success) return;

         // Show the results
         CalibResults dlg = new CalibResults();
         dlg.ShowDialog(this, scanner, calibrator);

         // Update scanner state since we changed something
         EngineHandler.CallCalibrationUpdate(EngineHandler.CalibrationEventState.CalibrationFinished, scanner.scannerID);
      }

      private void spinEditSquareSize_ValueChanged(object sender, EventArgs e)
      {
         if (scanner == null) return;
         // Each value change is converted to float and saved straight away.
         scanner.boardPointDistance = (float)spinEditSquareSize.Value;
         scanner.Save();
      }

      #region Code Generated by the Designer
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      private void InitializeComponent()
      {
            groupControlOCVCalib = new DevExpress.XtraEditors.GroupControl();
            buttonDelete = new DevExpress.XtraEditors.SimpleButton();
            buttonCapture = new DevExpress.XtraEditors.SimpleButton();
            buttonCalibrate = new DevExpress.XtraEditors.SimpleButton();
            multiImageCtrl = new CommonUI.MultiImageCtrl();
            labelControl9 = new DevExpress.XtraEditors.LabelControl();
            spinEditSquareSize = new DevExpress.XtraEditors.SpinEdit();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(groupControlOCVCalib)).BeginInit();
            groupControlOCVCalib.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spinEditSquareSize.Properties)).BeginInit();
            SuspendLayout();
            // 
            // groupControlOCVCalib
            // 
            groupControlOCVCalib.Controls.Add(labelControl9);
            groupControlOCVCalib.Controls.Add(spinEditSquareSize);
            groupControlOCVCalib.Controls.Add(labelControl4);
            groupControlOCVCalib.Controls.Add(buttonDelete);
            groupControlOCVCalib.Controls.Add(buttonCapture);
            groupControlOCVCalib.Controls.Add(buttonCalibrate);
            groupControlOCVCalib.Controls.Add(multiImageCtrl);
            groupControlOCVCalib.Dock = System.Windows.Forms.DockStyle.Fill;
            groupControlOCVCalib.Location = new System.Drawing.Point(0, 0);
            groupControlOCVCalib.Name = "groupControlOCVCalib";
            groupControlOCVCalib.Size = new System.Drawing.Size(384, 443);
            groupControlOCVCalib.TabIndex = 0;
            groupControlOCVCalib.Text = "OpenCV Calibration";
            // 
            // buttonDelete
            // 
            buttonDelete.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
            buttonDelete.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            buttonDelete.Location = new System.Drawing.Point(16, 405);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(120, 32);
            buttonDelete.TabIndex = 122;
            buttonDelete.Text = "Delete";
            buttonDelete.Click += buttonDelete_Click;
            // 
            // buttonCapture
            // 
            buttonCapture.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
            buttonCapture.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            buttonCapture.Location = new System.Drawing.Point(16, 367);
            buttonCapture.Name = "buttonCapture";
            buttonCapture.Size = new System.Drawing.Size(120, 32);
            buttonCapture.TabIndex = 122;
            buttonCapture.Text = "Capture";
            buttonCapture.Click += buttonCapture_Click;
            // 
            // buttonCalibrate
            // 
            buttonCalibrate.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            buttonCalibrate.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            buttonCalibrate.Location = new System.Drawing.Point(210, 390);
            buttonCalibrate.Name = "buttonCalibrate";
            buttonCalibrate.Size = new System.Drawing.Size(120, 48);
            buttonCalibrate.TabIndex = 122;
            buttonCalibrate.Text = "Full Calibration";
            buttonCalibrate.Click += buttonCalibrate_Click;
            // 
            // multiImageCtrl
            // 
            multiImageCtrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            multiImageCtrl.Location = new System.Drawing.Point(5, 25);
            multiImageCtrl.LookAndFeel.SkinName = "Money Twins";
            multiImageCtrl.LookAndFeel.UseDefaultLookAndFeel = false;
            multiImageCtrl.Name = "multiImageCtrl";
            multiImageCtrl.SelectedImage = null;
            multiImageCtrl.SelectedIndex = -1;
            multiImageCtrl.Size = new System.Drawing.Size(374, 339);
            multiImageCtrl.TabIndex = 0;
            // 
            // labelControl9
            // 
            labelControl9.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            labelControl9.Location = new System.Drawing.Point(314, 367);
            labelControl9.Name = "labelControl9";
            labelControl9.Size = new System.Drawing.Size(16, 13);
            labelControl9.TabIndex = 140;
            labelControl9.Text = "mm";
            // 
            // spinEditSquareSize
            // 
            spinEditSquareSize.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            spinEditSquareSize.EditValue = new decimal(new int[] { 15, 0, 0, 0 });
            spinEditSquareSize.Location = new System.Drawing.Point(225, 364);
            spinEditSquareSize.Name = "spinEditSquareSize";
            spinEditSquareSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            spinEditSquareSize.Properties.MaxValue = new decimal(new int[] { 1316134911, 2328, 0, 0 });
            spinEditSquareSize.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 65536 });
            spinEditSquareSize.Size = new System.Drawing.Size(83, 20);
            spinEditSquareSize.TabIndex = 139;
            spinEditSquareSize.TabStop = false;
            spinEditSquareSize.ValueChanged += spinEditSquareSize_ValueChanged;
            // 
            // labelControl4
            // 
            labelControl4.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
            labelControl4.Location = new System.Drawing.Point(196, 367);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new System.Drawing.Size(23, 13);
            labelControl4.TabIndex = 138;
            labelControl4.Text = "Size:";
            // 
            // GocatorOCVCalibrationCtrl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(groupControlOCVCalib);
            Name = "GocatorOCVCalibrationCtrl";
            Size = new System.Drawing.Size(384, 443);
            ((System.ComponentModel.ISupportInitialize)(groupControlOCVCalib)).EndInit();
            groupControlOCVCalib.ResumeLayout(false);
            groupControlOCVCalib.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(spinEditSquareSize.Properties)).EndInit();
            ResumeLayout(false);

        }

      private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl groupControlOCVCalib;
        private CommonUI.MultiImageCtrl multiImageCtrl;
        private DevExpress.XtraEditors.SimpleButton buttonDelete;
        private DevExpress.XtraEditors.SimpleButton buttonCapture;
        private DevExpress.XtraEditors.SimpleButton buttonCalibrate;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.SpinEdit spinEditSquareSize;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        #endregion
    }
}
