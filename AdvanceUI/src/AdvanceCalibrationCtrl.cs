/*
 * Hosts the calibration view for one scanner: a full calibration control fills the panel, and an
 * image-list control shows the calibration image sets under per-camera headers. Delete, reset and
 * import actions, plus the Delete and Ctrl+A keys, change the scanner's lens images and then raise
 * the engine's calibration-update event. The handler for that event, filtered by scanner ID,
 * rebuilds the list and camera labels and selects the last item. Camera changes raised on other
 * threads are re-posted through EngineHandler before the labels change. Handlers on engine and
 * scanner events are added in the constructor and removed on Disposed.
 */
using AdvanceEngine;
using AdvanceUI.Properties;
using Common;
using Common.Resources;
using CommonUI;
using PluggableScannerBase;
using PluggableScannerBaseUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AdvanceUI
{
  /// <summary>
  /// Calibration UI
  /// </summary>
  public class AdvanceCalibrationCtrl : ScannerCtrl
  {
    /// <summary>
    /// Created only when the scanner is an AdvanceScanner; otherwise it stays null.
    /// </summary>
    private readonly FullCalibrationCtrl calibCtrl;

    AdvanceScanner _advanceScanner = null;
    internal AdvanceScanner advanceScanner
    {
      get {
        // The cast result is cached only when it is non-null, so a failed cast is tried again on
        // every read.
        if (_advanceScanner == null)
        {
          _advanceScanner = scanner as AdvanceScanner;
        }
        return _advanceScanner;
      }
    }

    public AdvanceCalibrationCtrl(string scannerID)
      : base(scannerID)
    {
      InitializeComponent();
      // Without an AdvanceScanner the control keeps only its designer layout: no child control, no
      // event handlers and no Disposed cleanup.
      if (advanceScanner == null) return;
      calibCtrl = new FullCalibrationCtrl(scannerID);
      uiPanel.Controls.Add(calibCtrl);
      calibCtrl.Dock = DockStyle.Fill;
      // CalibrationUpdate is static, so this handler must be removed in the Disposed handler, or
      // the event would keep calling a disposed control.
      EngineHandler.CalibrationUpdate += AdvanceCalibrationCtrl_CalibUpdate;
      multiImageCtrl.DeleteClicked += (o, e) => { DeleteImage(); };
      multiImageCtrl.ResetCalibrationClicked += (o, e) => { ResetCalibration(); };
      multiImageCtrl.ImportClicked += (o, e) => { ImportImages(); };
      advanceScanner.CameraChanged += CameraChanged;
      this.Disposed += AdvanceCalibrationCtrl_Disposed;
    }
    void AdvanceCalibrationCtrl_Disposed(object sender, EventArgs e)
    {
      EngineHandler.CalibrationUpdate -= AdvanceCalibrationCtrl_CalibUpdate;
      if (advanceScanner == null) return;
      advanceScanner.CameraChanged -= CameraChanged;
    }
    //载入
    private void HDIAdvanceCalibration_Load(object sender, EventArgs e)
    {
      this.multiImageCtrl.imageListControl.KeyDown += imageListControl_KeyDown;

     
    }
    //标定状态更新
    void AdvanceCalibrationCtrl_CalibUpdate(Common.EngineHandler.CalibrationEventState state, string _scannerID)
    {
      // The event is raised for every scanner, so updates for other scanner IDs are ignored.
      if (_scannerID != this.scannerID || scanner == null) return;
      UpdateUI();
      multiImageCtrl.SelectLast();
    }

    private void CameraChanged(string _scannerID, int _camID)
    {
      if (scannerID != _scannerID) return;
      // Off the engine's thread, the same call is re-posted with BeginInvoke and this call
      // returns; the re-posted call then passes this check and updates the labels.
      if (EngineHandler.InvokeRequired)
      {
        Action action = () => CameraChanged(_scannerID, _camID);
        EngineHandler.BeginInvoke(action);
        return;
      }

      UpdateCameraLabels();
    }

    void imageListControl_KeyDown(object sender, KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Delete:
          DeleteImage();
          break;
        case Keys.A:
          // The comparison is exact, so Ctrl+Shift+A does not select all.
          if (Control.ModifierKeys == Keys.Control)
          {
            multiImageCtrl.SelectAll();
          }
          break;
      }
    }

    //更新图象列表控件
    private void UpdateUI()
    {
      UpdateScannerImageList();
      UpdateCameraLabels();
    }

    //更新相机名称
    private void UpdateCameraLabels()
    {
      // Each name is replaced in place by the camera's alias, and a blank entry 1 falls back to
      // the projector text. Entries 0 to 2 are read, so the list needs at least three entries.
      var cameraNames = advanceScanner.GetCameraNames();

      for (int camID = 0; camID < cameraNames.Count; camID++)
      {
        cameraNames[camID] = advanceScanner.GetCameraAlias(camID);
        
      }
      if (string.IsNullOrWhiteSpace(cameraNames[1]))
        cameraNames[1] = Messages.UI_Projector;

      for (int i = 0; i < 3; i++)
      {
        multiImageCtrl.SetImageHeader(i, cameraNames[i]);
      }
    }

    //更新图象列表控件
    private void UpdateScannerImageList()
    {
      var leftPath = scanner.lensImagesNamesFullPath;
      var rightPath = scanner.lensPointsNamesFullPath;

      // The count of the first entry in the image paths sets how many sets are shown; with no
      // paths the list is left as it was.
      if (leftPath != null && leftPath.Count > 0 && leftPath[0] != null)
      {
        List<CommonUI.MultiImageCtrl.MultiImageItem> items = new List<CommonUI.MultiImageCtrl.MultiImageItem>();
        for (int i = 0; i < leftPath[0].Count; i++)
        {
          // For set i, the slices hold one image path and one points path per camera index j, read
          // below.
          var _root = FileCollection.sliceByIndex(leftPath, i);
          var _leaf = FileCollection.sliceByIndex(rightPath, i);
          // A set with no image files is left out of the list.
          if (FileCollection.IsEmpty(_root))
            continue;
          {
            var name = scanner.LensImageFriendlyName(i);
            CommonUI.MultiImageCtrl.MultiImageItem item = new CommonUI.MultiImageCtrl.MultiImageItem();
            item.m_Text = name;
            bool found = false;
            for (int j = 0; j < 3 && j < _root.Count; j++)
            {
              item.m_Images[j] = _root[j];
              // For example, images ["a","b",""] and points ["","p",""] give found = true at j =
              // 1, so the icon index is 2; without any camera that has both paths it is 1.
              found |= !string.IsNullOrWhiteSpace(_root[j]) && !string.IsNullOrWhiteSpace(_leaf[j]);
            }

            item.m_IconIndex = found ? 2 : 1;
            items.Add(item);
          }
        }
        multiImageCtrl.SetMultiImageItems(items);
      }
    }


    //刻找点
    private bool FindPoints(List<string> images, List<string> points)
    {
      // Exactly three image and points paths are needed; cameras 0 and 1 are always searched, and
      // camera 2 only when the scanner has texture. One failure makes the result false.
      if (images.Count != points.Count || images.Count != 3) return false;

      var result = Calibration.FindPoints(scanner, images[0], points[0], PluggableScannerBase.Properties.Settings.Default.Calibrating_CalibrationBoard_SaveRainbowLinesResult);
      result &= Calibration.FindPoints(scanner, images[1], points[1], PluggableScannerBase.Properties.Settings.Default.Calibrating_CalibrationBoard_SaveRainbowLinesResult);
      if(scanner.IsTexture())
      result &= Calibration.FindPoints(scanner, images[2], points[2], PluggableScannerBase.Properties.Settings.Default.Calibrating_CalibrationBoard_SaveRainbowLinesResult);

      return result;
    }

    //导入所有Image
    private void ImportImages()
    {
      // Selected files are split by name into LEFT_ and RIGHT_ lists, ignoring case; other .bmp
      // names are dropped silently, and any other extension stops the import.
      OpenFileDialog openDialog = new OpenFileDialog();
      openDialog.Multiselect = true;
      var result = openDialog.ShowDialog();
      if (result == DialogResult.OK)
      {
        var paths = openDialog.FileNames;


        List<string> leftImagePaths = new List<string>();
        List<string> rightImagePaths = new List<string>();
        // The job runs under ProcessingProgress; each return inside it ends the import, and pairs
        // copied before that stay in place.
        var job = new GenericJob(() =>
        {
          foreach (var path in paths)
          {
            var name = Path.GetFileNameWithoutExtension(path);
            var extension = Path.GetExtension(path);
            if (!extension.ToLower().Equals(".bmp"))
            {
              Report.Error(false, Common.Resources.Errors.WrongFIleExtension);
              return;
            }
            if (name.ToUpper().Contains("LEFT_"))
            {
              leftImagePaths.Add(path);
            }
            else if (name.ToUpper().Contains("RIGHT_"))
            {
              rightImagePaths.Add(path);
            }
          }
          if (leftImagePaths.Count != rightImagePaths.Count)
          {
            Report.Error(false, Common.Resources.Errors.ImageCountNotMatch);
            return;
          }

          // Both lists are sorted as strings, so the i-th left file pairs with the i-th right
          // file. For example, Left_10 sorts before Left_2, which still pairs correctly when both
          // sides use the same numbers.
          leftImagePaths.Sort();
          rightImagePaths.Sort();

          for (int i = 0; i < leftImagePaths.Count; i++)
          {
            var left = leftImagePaths[i];
            var right = rightImagePaths[i];
            var nameL = Path.GetFileNameWithoutExtension(left);
            var nameR = Path.GetFileNameWithoutExtension(right);
            // A name must have exactly one underscore and an integer after it. For example,
            // "Left_3" gives ["Left","3"], which matches "Right_3" because 3 equals 3.
            var tokensL = nameL.Split('_');
            var tokensR = nameR.Split('_');
            if (tokensL.Count() != 2 || tokensR.Count() != 2)
            {
              Report.Error(false, Common.Resources.Errors.WrongNameFormat);
              return;

            }

            int numberL = 0;
            int numberR = 0;
            if (!int.TryParse(tokensL[1], out numberL))
            {
              Report.Error(false, Common.Resources.Errors.WrongNameFormat);
              return;
            }
            if (!int.TryParse(tokensR[1], out numberR))
            {
              Report.Error(false, Common.Resources.Errors.WrongNameFormat);
              return;
            }
            if (numberL != numberR)
            {
              Report.Error(false, string.Format(Common.Resources.Errors.ImageNameNotMatch, nameL, nameR));
              return;
            }

            List<string> newLensImagePath;
            List<string> newLsenPointPath;
            // idx is the new set's index, and the out lists hold its destination image and points
            // paths.
            var idx = this.scanner.GenerateNewLensNames(out newLensImagePath, out newLsenPointPath);

            Bitmap bitmapLeft = new Bitmap(left);
            Bitmap bitmapRight = new Bitmap(right);
            // The first set fixes the camera resolutions; later sets are checked against them.
            if (idx == 0)
            {
              this.scanner.cameraWidth[0] = bitmapLeft.Size.Width;
              this.scanner.cameraHeight[0] = bitmapLeft.Size.Height;
              this.scanner.cameraWidth[1] = bitmapRight.Size.Width;
              this.scanner.cameraHeight[1] = bitmapRight.Size.Height;

            }
            else
            {
              if(bitmapLeft.Size.Width != this.scanner.cameraWidth[0]
                || bitmapLeft.Size.Height != this.scanner.cameraHeight[0]
                || bitmapRight.Size.Width != this.scanner.cameraWidth[1]
                || bitmapRight.Size.Height != this.scanner.cameraHeight[1])
              {
                Report.Error(false, Common.Resources.Errors.CheckImageResolution);   
              }
            }


            // The bitmaps are opened only to read their sizes and are released before the files
            // are copied.
            bitmapLeft.Dispose();
            bitmapRight.Dispose();
            // File.Copy without overwrite throws if a destination file already exists.
            File.Copy(left, newLensImagePath[0]);
            File.Copy(right, newLensImagePath[1]);

            FindPoints(newLensImagePath, newLsenPointPath);
          }
        });
        Utility.ProcessingProgress.perform(job, Properties.Resources.CalibrationImageImport, Properties.Resources.ImageImporting);

      }
      // The update is raised even when the dialog is cancelled, so listeners refresh either way.
      EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.PostRemove, this.scanner.scannerID);
    }
    //删除图象
    private void DeleteImage()
    {

      if (advanceScanner == null)
        return;
      var paths = multiImageCtrl.SelectedImages;
      if (paths.Count == 0) return;

      var msg = paths.Count > 1 ? Messages.CalibrationDeleteImagesPrompt : Messages.CalibrationDeleteImagePrompt;
      if (LORBELIXMsg.ShowYesNo(this, msg) != DialogResult.Yes) return;

      List<int> indexlist = new List<int>();

      foreach (var path in paths)
      {
        // The set index is the number at the end of the file name; negative results are dropped.
        int idx = Utility.ParseNumberAtEnd(Path.GetFileNameWithoutExtension(path));
        if (idx >= 0)
          indexlist.Add(idx);
      }

      advanceScanner.DeleteLensImages(indexlist);
      advanceScanner.Save();

      // The list is rebuilt here, and the broadcast then reaches this control's own handler, which
      // rebuilds again and selects the last item.
      UpdateScannerImageList();
      Common.EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.PostRemove, advanceScanner.scannerID);
    }



    //重置标定
    private void ResetCalibration()
    {
      if (advanceScanner == null)
        return;
      if (LORBELIXMsg.ShowYesNo(this, Messages.CalibrationResetPrompt) != DialogResult.Yes)
        return;
      // Lens images, preset, rotary calibration and calibration are deleted before listeners are
      // told, and then this view refreshes.
      advanceScanner.DeleteLensImages();
      advanceScanner.DeletePreset();
      advanceScanner.DeleteRotaryCalibration();
      advanceScanner.DeleteCalibration();
      EngineHandler.CallCalibrationUpdate(Common.EngineHandler.CalibrationEventState.PostRemove, this.scanner.scannerID);

      UpdateUI();
    }

    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.PanelControl uiPanel;
    private CalibrationImageCtrl multiImageCtrl;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout values come from the resource file through ApplyResources, and the Load handler added
    /// here attaches the image list's key handler.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvanceCalibrationCtrl));
      this.uiPanel = new DevExpress.XtraEditors.PanelControl();
      this.multiImageCtrl = new CalibrationImageCtrl();
      ((System.ComponentModel.ISupportInitialize)(this.uiPanel)).BeginInit();
      this.SuspendLayout();
      // 
      // uiPanel
      // 
      this.uiPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      resources.ApplyResources(this.uiPanel, "uiPanel");
      this.uiPanel.Name = "uiPanel";
      // 
      // multiImageCtrl
      // 
      this.multiImageCtrl.Appearance.Options.UseFont = true;
      resources.ApplyResources(this.multiImageCtrl, "multiImageCtrl");
      this.multiImageCtrl.LookAndFeel.SkinName = "Money Twins";
      this.multiImageCtrl.LookAndFeel.UseDefaultLookAndFeel = false;
      this.multiImageCtrl.Name = "multiImageCtrl";
      this.multiImageCtrl.SelectedImage = null;
      this.multiImageCtrl.SelectedIndex = -1;
      // 
      // AdvanceCalibrationCtrl
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.multiImageCtrl);
      this.Controls.Add(this.uiPanel);
      this.Name = "AdvanceCalibrationCtrl";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.HDIAdvanceCalibration_Load);
      ((System.ComponentModel.ISupportInitialize)(this.uiPanel)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
