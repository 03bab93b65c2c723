/*
 * Shows a modal dialog of merge and finalize options. The options are held in two application
 * settings stores, LORBELIX's and Common's. Sliders and check boxes are bound to those settings,
 * and the event handlers also write the merge type, decimation flag and colour mode straight into
 * them. After each change, updateUI recomputes which groups are visible and the form height. OK
 * runs one check for smoothed merging: the directory of every selected scan group must contain
 * only Latin-1 characters. The dialog returns only a DialogResult, because the settings themselves
 * are the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using LORBELIX.Properties;
using CommonUI;

namespace LORBELIX
{
    /// <summary>
    /// Set the creation options
    /// </summary>
    public partial class FinalizeForm : IconnedForm
    {
        private const int HighResWarningThreshold = 11;

        #region Constructor/Destructor
        /// <summary>
        /// resampleOnly forces and locks smoothed merging, and pointCloudIncluded enables the
        /// trimming group. Settings edited while the dialog is open are already written when it
        /// closes.
        /// </summary>
        public FinalizeForm(bool resampleOnly, bool pointCloudIncluded = false, bool enableColor = false)
        { 
            // This call must come first. It creates every control the bindings below refer to and
            // attaches the CheckedChanged and SelectedIndexChanged handlers, so the Checked and
            // SelectedIndex assignments that follow already run those handlers.
            this.InitializeComponent();
            
            if (resampleOnly)
            {
                // Opening in resample-only mode forces smoothed merging into the saved settings,
                // so the choice persists after the dialog closes.
                Settings.Default.Processing_Merging_Type = 1;
            }

            // Changing Checked here fires cePoisson_CheckedChanged, which writes the merge type
            // back and calls updateUI before the constructor's own call.
            checkEditResampledMerge.Checked = (Settings.Default.Processing_Merging_Type == 1);
            // In resample-only mode the precise option stays visible but read-only, with a "no"
            // cursor, so the smoothed choice cannot be undone.
            checkEditPreciseMerge.Properties.ReadOnly = resampleOnly;
            checkEditPreciseMerge.Cursor = resampleOnly ? Cursors.No : Cursors.Default;

            // Merge density is bound to the Common project's settings, not LORBELIX's. The designer
            // limits the slider to 9–12.
            trackBarMergeDensity.DataBindings.Add(new Binding("Value", Common.Properties.Settings.Default, "Processing_Merging_Depth", true, DataSourceUpdateMode.OnPropertyChanged)); 

            // The trimming group stays disabled unless the selection includes a point cloud.
            // updateUI reads this Enabled flag to decide visibility and height.
            groupControlTrimmingLevel.Enabled = pointCloudIncluded;

            // The surface trimming slider also writes to the Common settings store. Its range is 1
            // to 12, with a large change of 3.
            tbSurfaceTrimmingLevel.DataBindings.Add(new Binding("Value", Common.Properties.Settings.Default, "Scanning_HHFinalize_Trim_Trim", true, DataSourceUpdateMode.OnPropertyChanged));


            // The smoothing slider is bound to LORBELIX's settings and has a maximum of 20.
            tbSmoothOption.DataBindings.Add(new Binding("Value", Settings.Default, "Processing_Merging_Smooth", true, DataSourceUpdateMode.OnPropertyChanged));

            // These four bindings use the default update mode, so the setting changes only when
            // the control validates. ceDecimate also writes its setting in its CheckedChanged
            // handler, so updateUI sees the new value at once.
            ceDecimate.DataBindings.Add("Checked", Settings.Default, "Processing_MeshDecimationEnabled");
            ceRemoveSourceData.DataBindings.Add("Checked", Settings.Default, "Processing_Finalize_RemoveSourceData");
            ceTextureSmooth.DataBindings.Add("Checked", Settings.Default, "Processing_Finalize_TextureSmooth");
            // The pass count slider runs from 1 to 5 and is bound through EditValue.
            tbTextureSmooth.DataBindings.Add("EditValue", Settings.Default, "Processing_Finalize_TextureSmooth_Pass");

            // The saved index is an index into the combo box's three items. If the assignment
            // changes the selection, it fires cbColorProcessing_SelectedIndexChanged, which stores
            // the value again and calls updateUI.
            this.cbColorProcessing.SelectedIndex = Settings.Default.Processing_Merging_ColourProcessing;
            // Texture smoothing always starts unchecked with its pass slider disabled, whatever
            // the saved setting says.
            ceTextureSmooth.Checked = false;
            // The panel is disabled here directly because the handler runs only when Checked
            // actually changes. If the bound value was already false,
            // ccTextureSmooth_CheckedChanged never fires.
            pTextureSmooth.Enabled = false;

            // Set Super Tips.
            checkEditResampledMerge.SetSuperTip(CommonUI.Properties.Resources.Smoothed_Merge, CommonUI.Properties.Resources.Smoothed_Merge_Text);
            checkEditPreciseMerge.SetSuperTip(CommonUI.Properties.Resources.Precise_Merge, CommonUI.Properties.Resources.Precise_Merge_Text);
            tbAutoHoleFilling.SetSuperTip(CommonUI.Properties.Resources.Hole_Filling, CommonUI.Properties.Resources.Hole_Filling_Text);
      
            // Hide warning that merge density is too high
            labelDensityWarning.Visible = false;
            // This call is needed even though earlier assignments may have run updateUI through
            // events. With merge type 0, for example, checkEditResampledMerge is already
            // unchecked, so no event fires and the height would otherwise stay at its layout size.
            updateUI();
        }

        /// <summary>
        /// Height is rebuilt from a base each call, so repeated calls do not accumulate. Smoothed
        /// starts at 650 and precise at 510. Add 60 when trimming is enabled and 60 more for colour
        /// index 1. For example, smoothed with a point cloud and colour index 1 gives 650 + 60 + 60
        /// = 770.
        /// </summary>
        private void updateUI()
        {
            // Only the value 1 counts as smoothed, and any other stored value falls to the precise
            // branch.
            if (Settings.Default.Processing_Merging_Type == 1) //Smooth
            {
                Height = 650;
            }
            else // Precise
            {
                Height = 510;
            }

            // The smoothing and density groups appear only for smoothed merging. The trimming
            // group also needs the Enabled flag set by the constructor.
            groupControlSmooth.Visible = Settings.Default.Processing_Merging_Type == 1;
            groupControlDensity.Visible = Settings.Default.Processing_Merging_Type == 1;
            groupControlTrimmingLevel.Visible = groupControlTrimmingLevel.Enabled && Settings.Default.Processing_Merging_Type == 1;
            // The extra 60 is added whenever trimming is enabled, even in precise mode where the
            // group is hidden.
            if (groupControlTrimmingLevel.Enabled)
            {
                Height = Height + 60;
            }

            // Set the form to the correct Enabled state.
            pDecimation.Enabled = Settings.Default.Processing_MeshDecimationEnabled;
            // Only colour mode 2 uses a texture size, and only mode 1 offers texture smoothing.
            textureSizeCtrl.Enabled = (cbColorProcessing.SelectedIndex == 2);

            // Colour index 1 is the only mode that shows texture smoothing. For example, precise
            // mode without trimming but with index 1 gives 510 + 60 = 570.
            if (cbColorProcessing.SelectedIndex == 1)
            {
                groupControlTextureSmooth.Visible = true;
                Height = Height + 60;
            }
            else
            {
                groupControlTextureSmooth.Visible = false;
                // Hiding the group also unchecks texture smoothing, so it never stays on for a
                // mode that cannot use it.
                ceTextureSmooth.Checked = false;
            }
        }

        #endregion

        #region Eventhandlers
        
        #region Form

        /// <summary>
        /// Set the merge type from the selected merge option
        /// </summary>
        private void cePoisson_CheckedChanged(object sender, EventArgs e)
        {
            // Both merge radio buttons share this handler. 1 means smoothed and 0 means precise,
            // the same values tested in updateUI and sbOK_Click.
            Settings.Default.Processing_Merging_Type = checkEditResampledMerge.Checked ? 1 : 0;
            // Clicking one radio button can raise CheckedChanged on both buttons. Each call
            // derives the value from checkEditResampledMerge alone, so the calls agree once the
            // pair has switched.
            updateUI();
        }

        /// <summary>
        /// Set the Decimate boolean state
        /// </summary>
        private void ceDecimate_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is written before updateUI so that pDecimation's Enabled state follows
            // the box on this same event, without waiting for the binding.
            Settings.Default.Processing_MeshDecimationEnabled = this.ceDecimate.Checked;
            updateUI();
        }

        /// <summary>
        /// Set the colour processing mode
        /// </summary>
        private void cbColorProcessing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The stored index becomes the starting selection the next time the dialog opens.
            Settings.Default.Processing_Merging_ColourProcessing = this.cbColorProcessing.SelectedIndex;
            updateUI();
        }

        /// <summary>
        /// True when any character lies above code point 255, that is, outside Latin-1. An empty
        /// string gives false, and a null string throws.
        /// </summary>
        public bool ContainsUnicodeCharacter(string input)
        {
            // The test compares UTF-16 units, so a character outside the basic plane also counts,
            // because its surrogate halves lie above 255. "C:\Scans\é" gives false, because é is
            // 233. A path containing Ж gives true, because Ж is 1046.
            return input.Any(c => c > 255);
        }
        /// <summary>
        /// Pass the completed selection.
        /// </summary>
        private void sbOK_Click(object sender, EventArgs e)
        {
            // Only smoothed merging checks the group directories. The first non-Latin-1 path stops
            // the scan, and an empty selection passes.
            if (Properties.Settings.Default.Processing_Merging_Type == 1)
            {
                bool containUnicode = false;
                List<String> gids = Project.getSelectedGroups();
                foreach (string gid in gids)
                {
                    // Every selected group id is resolved to its group so that its directory
                    // string can be tested.
                    ScanGroup cgrp = Project.getGroup(gid);
                    if (ContainsUnicodeCharacter(cgrp.Dir))
                    {
                        containUnicode = true;
                        break;
                    }
                }
                if (containUnicode)
                {
                    // Returning here leaves the dialog open with no DialogResult, so the user can
                    // change settings or cancel.
                    LORBELIXMsg.ShowOK("Smooth Merge cannot run on Unicode path. Please change your project path or mesh name");
                    return;
                }
            }
            // updateUI runs before closing on both OK and Cancel. Settings written by bindings and
            // handlers are not rolled back on Cancel.
            this.updateUI();
            // On a modal form, setting DialogResult already ends the dialog. Close also ends it
            // when the form is shown modelessly.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancel the form.
        /// </summary>
        private void sbCancel_Click(object sender, EventArgs e)
        {
            // The settings changed while the dialog was open keep their new values.
            this.updateUI();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        private void trackBarControlContrastTolerance_MouseMove(object sender, MouseEventArgs e)
        {
            // The hint is rebuilt on every mouse move, so it follows the slider value while the
            // user drags.
            int value = this.trackBarControlContrastTolerance.Value;
            // The decimation slider runs from 5 to 95, so the hint shows values such as "5%" to
            // "95%".
            this.trackBarControlContrastTolerance.ToolTip = value.ToString() + "%";
            this.toolTipController1.ShowHint(this.trackBarControlContrastTolerance.ToolTip, this.trackBarControlContrastTolerance, ToolTipLocation.RightCenter);
        }

        private void trackBarMergeDensity_EditValueChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// This handler is wired to ceTextureSmooth. updateUI unchecks the box whenever the colour
        /// mode is not 1, which also disables the panel through this handler.
        /// </summary>
        private void ccTextureSmooth_CheckedChanged(object sender, EventArgs e)
        {
            // The pass slider is usable only while texture smoothing is checked.
            pTextureSmooth.Enabled = ceTextureSmooth.Checked;
        }

        #endregion

        #endregion

        #region Close/Dispose
        /// <summary>
        /// components owns toolTipController1, which was created with this container, so disposing
        /// the container releases the tooltip controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region UI Code 
        private System.ComponentModel.IContainer components = null;
        private LabelControl lbMRHigh;
        private LabelControl lbMRLow;
        private TrackBarControl tbSmoothOption;
        private SimpleButton sbOK;
        private SimpleButton sbCancel;
        private CheckEdit ceRemoveSourceData;
        private CheckEdit checkEditResampledMerge;
        private GroupControl groupControlSmooth;
        private PanelControl pResample;
        private GroupControl groupControlDecimate;
        private CheckEdit ceDecimate;
        private PanelControl pDecimation;
        /// <summary>
        /// This slider is the decimation amount. It is bound in the layout code to
        /// Processing_MeshDecimationResolution and runs from 5 to 95, with ticks every 5.
        /// </summary>
        private TrackBarControl trackBarControlContrastTolerance;
        private LabelControl labelPercent;
        private ToolTipController toolTipController1;
        private LabelControl labelControlThresholdLow;
        private LabelControl labelControlThresholdHigh;
        private CheckEdit checkEditPreciseMerge;
        private GroupControl groupControlMergeType;
        private PanelControl panelControl3;
        private GroupControl groupControlDensity;
        private PanelControl panelControl2;
        private LabelControl labelControl6;
        private LabelControl labelControl7;
        /// <summary>
        /// The layout code sets the merge density slider to 12. The constructor's binding then
        /// replaces that value with the Common setting.
        /// </summary>
        private TrackBarControl trackBarMergeDensity;
        private LabelControl labelDensityWarning;
        private GroupControl groupControlTrimmingLevel;
        private PanelControl panelControl4;
        private LabelControl labelControl8;
        private LabelControl labelControl9;
        private TrackBarControl tbSurfaceTrimmingLevel;
        private GroupControl groupControlHoleFilling;
        private PanelControl panelControl1;
        private LabelControl labelControl1;
        private LabelControl labelControl4;
        /// <summary>
        /// The hole filling slider runs from 0 to 100, with ticks every 10, and is bound to
        /// Processing_Merging_AutoHoleFilling through EditValue.
        /// </summary>
        private TrackBarControl tbAutoHoleFilling;
        private GroupControl groupControlColor;
        private LabelControl labelControl3;
        private DevExpress.XtraEditors.ComboBoxEdit cbColorProcessing;
        /// <summary>
        /// This control is enabled only when colour mode 2 is selected.
        /// </summary>
        private TextureSizeCtrl textureSizeCtrl;
        private GroupControl groupControlTextureSmooth;
        private PanelControl pTextureSmooth;
        private TrackBarControl tbTextureSmooth;
        private LabelControl labelControl2;
        private LabelControl labelControl5;
        private CheckEdit ceTextureSmooth;


        /// <summary>
        /// Each BeginInit and SuspendLayout at the top is matched by an EndInit and ResumeLayout at
        /// the bottom. Text, positions and sizes come from the form's resources through
        /// ApplyResources. The two merge check boxes share RadioGroupIndex 1, so they behave as a
        /// radio pair and both invoke cePoisson_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinalizeForm));
            this.lbMRHigh = new DevExpress.XtraEditors.LabelControl();
            this.lbMRLow = new DevExpress.XtraEditors.LabelControl();
            this.sbOK = new DevExpress.XtraEditors.SimpleButton();
            this.sbCancel = new DevExpress.XtraEditors.SimpleButton();
            this.ceRemoveSourceData = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditResampledMerge = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlSmooth = new DevExpress.XtraEditors.GroupControl();
            this.pResample = new DevExpress.XtraEditors.PanelControl();
            this.tbSmoothOption = new DevExpress.XtraEditors.TrackBarControl();
            this.groupControlDecimate = new DevExpress.XtraEditors.GroupControl();
            this.pDecimation = new DevExpress.XtraEditors.PanelControl();
            this.trackBarControlContrastTolerance = new DevExpress.XtraEditors.TrackBarControl();
            this.labelControlThresholdLow = new DevExpress.XtraEditors.LabelControl();
            this.labelControlThresholdHigh = new DevExpress.XtraEditors.LabelControl();
            this.labelPercent = new DevExpress.XtraEditors.LabelControl();
            this.ceDecimate = new DevExpress.XtraEditors.CheckEdit();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.checkEditPreciseMerge = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlMergeType = new DevExpress.XtraEditors.GroupControl();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.groupControlDensity = new DevExpress.XtraEditors.GroupControl();
            this.labelDensityWarning = new DevExpress.XtraEditors.LabelControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.trackBarMergeDensity = new DevExpress.XtraEditors.TrackBarControl();
            this.groupControlTrimmingLevel = new DevExpress.XtraEditors.GroupControl();
            this.panelControl4 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.tbSurfaceTrimmingLevel = new DevExpress.XtraEditors.TrackBarControl();
            this.groupControlHoleFilling = new DevExpress.XtraEditors.GroupControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.tbAutoHoleFilling = new DevExpress.XtraEditors.TrackBarControl();
            this.groupControlColor = new DevExpress.XtraEditors.GroupControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.cbColorProcessing = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textureSizeCtrl = new LORBELIX.TextureSizeCtrl();
            this.groupControlTextureSmooth = new DevExpress.XtraEditors.GroupControl();
            this.pTextureSmooth = new DevExpress.XtraEditors.PanelControl();
            this.tbTextureSmooth = new DevExpress.XtraEditors.TrackBarControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.ceTextureSmooth = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ceRemoveSourceData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditResampledMerge.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSmooth)).BeginInit();
            this.groupControlSmooth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pResample)).BeginInit();
            this.pResample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothOption)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothOption.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDecimate)).BeginInit();
            this.groupControlDecimate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pDecimation)).BeginInit();
            this.pDecimation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDecimate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPreciseMerge.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMergeType)).BeginInit();
            this.groupControlMergeType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDensity)).BeginInit();
            this.groupControlDensity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMergeDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMergeDensity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTrimmingLevel)).BeginInit();
            this.groupControlTrimmingLevel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).BeginInit();
            this.panelControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbSurfaceTrimmingLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSurfaceTrimmingLevel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlHoleFilling)).BeginInit();
            this.groupControlHoleFilling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColor)).BeginInit();
            this.groupControlColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbColorProcessing.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTextureSmooth)).BeginInit();
            this.groupControlTextureSmooth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pTextureSmooth)).BeginInit();
            this.pTextureSmooth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbTextureSmooth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTextureSmooth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTextureSmooth.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lbMRHigh
            // 
            resources.ApplyResources(this.lbMRHigh, "lbMRHigh");
            this.lbMRHigh.Name = "lbMRHigh";
            // 
            // lbMRLow
            // 
            this.lbMRLow.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.lbMRLow, "lbMRLow");
            this.lbMRLow.Name = "lbMRLow";
            // 
            // sbOK
            // 
            resources.ApplyResources(this.sbOK, "sbOK");
            this.sbOK.Name = "sbOK";
            this.sbOK.Click += new System.EventHandler(this.sbOK_Click);
            // 
            // sbCancel
            // 
            resources.ApplyResources(this.sbCancel, "sbCancel");
            this.sbCancel.Name = "sbCancel";
            this.sbCancel.Click += new System.EventHandler(this.sbCancel_Click);
            // 
            // ceRemoveSourceData
            // 
            resources.ApplyResources(this.ceRemoveSourceData, "ceRemoveSourceData");
            this.ceRemoveSourceData.Name = "ceRemoveSourceData";
            this.ceRemoveSourceData.Properties.Caption = resources.GetString("ceRemoveSourceData.Properties.Caption");
            // 
            // checkEditResampledMerge
            // 
            resources.ApplyResources(this.checkEditResampledMerge, "checkEditResampledMerge");
            this.checkEditResampledMerge.Name = "checkEditResampledMerge";
            this.checkEditResampledMerge.Properties.Caption = resources.GetString("checkEditResampledMerge.Properties.Caption");
            this.checkEditResampledMerge.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditResampledMerge.Properties.RadioGroupIndex = 1;
            this.checkEditResampledMerge.TabStop = false;
            this.checkEditResampledMerge.CheckedChanged += new System.EventHandler(this.cePoisson_CheckedChanged);
            // 
            // groupControlSmooth
            // 
            this.groupControlSmooth.Controls.Add(this.pResample);
            resources.ApplyResources(this.groupControlSmooth, "groupControlSmooth");
            this.groupControlSmooth.Name = "groupControlSmooth";
            // 
            // pResample
            // 
            this.pResample.Controls.Add(this.lbMRLow);
            this.pResample.Controls.Add(this.lbMRHigh);
            this.pResample.Controls.Add(this.tbSmoothOption);
            resources.ApplyResources(this.pResample, "pResample");
            this.pResample.Name = "pResample";
            // 
            // tbSmoothOption
            // 
            resources.ApplyResources(this.tbSmoothOption, "tbSmoothOption");
            this.tbSmoothOption.Name = "tbSmoothOption";
            this.tbSmoothOption.Properties.AutoSize = false;
            this.tbSmoothOption.Properties.Maximum = 20;
            this.tbSmoothOption.Properties.ShowValueToolTip = true;
            this.tbSmoothOption.Value = global::LORBELIX.Properties.Settings.Default.Processing_Merging_Smooth;
            // 
            // groupControlDecimate
            // 
            this.groupControlDecimate.Controls.Add(this.pDecimation);
            this.groupControlDecimate.Controls.Add(this.ceDecimate);
            resources.ApplyResources(this.groupControlDecimate, "groupControlDecimate");
            this.groupControlDecimate.Name = "groupControlDecimate";
            // 
            // pDecimation
            // 
            this.pDecimation.Controls.Add(this.trackBarControlContrastTolerance);
            this.pDecimation.Controls.Add(this.labelControlThresholdLow);
            this.pDecimation.Controls.Add(this.labelControlThresholdHigh);
            this.pDecimation.Controls.Add(this.labelPercent);
            resources.ApplyResources(this.pDecimation, "pDecimation");
            this.pDecimation.Name = "pDecimation";
            // 
            // trackBarControlContrastTolerance
            // 
            resources.ApplyResources(this.trackBarControlContrastTolerance, "trackBarControlContrastTolerance");
            this.trackBarControlContrastTolerance.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::LORBELIX.Properties.Settings.Default, "Processing_MeshDecimationResolution", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.trackBarControlContrastTolerance.Name = "trackBarControlContrastTolerance";
            this.trackBarControlContrastTolerance.Properties.AutoSize = false;
            this.trackBarControlContrastTolerance.Properties.LargeChange = 10;
            this.trackBarControlContrastTolerance.Properties.Maximum = 95;
            this.trackBarControlContrastTolerance.Properties.Minimum = 5;
            this.trackBarControlContrastTolerance.Properties.TickFrequency = 5;
            this.trackBarControlContrastTolerance.Value = global::LORBELIX.Properties.Settings.Default.Processing_MeshDecimationResolution;
            this.trackBarControlContrastTolerance.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trackBarControlContrastTolerance_MouseMove);
            // 
            // labelControlThresholdLow
            // 
            resources.ApplyResources(this.labelControlThresholdLow, "labelControlThresholdLow");
            this.labelControlThresholdLow.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControlThresholdLow.Name = "labelControlThresholdLow";
            // 
            // labelControlThresholdHigh
            // 
            resources.ApplyResources(this.labelControlThresholdHigh, "labelControlThresholdHigh");
            this.labelControlThresholdHigh.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelControlThresholdHigh.Name = "labelControlThresholdHigh";
            // 
            // labelPercent
            // 
            resources.ApplyResources(this.labelPercent, "labelPercent");
            this.labelPercent.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelPercent.Name = "labelPercent";
            // 
            // ceDecimate
            // 
            resources.ApplyResources(this.ceDecimate, "ceDecimate");
            this.ceDecimate.Name = "ceDecimate";
            this.ceDecimate.Properties.Caption = resources.GetString("ceDecimate.Properties.Caption");
            this.ceDecimate.CheckedChanged += new System.EventHandler(this.ceDecimate_CheckedChanged);
            // 
            // toolTipController1
            // 
            this.toolTipController1.AutoPopDelay = 500;
            this.toolTipController1.InitialDelay = 100;
            // 
            // checkEditPreciseMerge
            // 
            resources.ApplyResources(this.checkEditPreciseMerge, "checkEditPreciseMerge");
            this.checkEditPreciseMerge.Name = "checkEditPreciseMerge";
            this.checkEditPreciseMerge.Properties.Caption = resources.GetString("checkEditPreciseMerge.Properties.Caption");
            this.checkEditPreciseMerge.Properties.CheckStyle = unchecked((DevExpress.XtraEditors.Controls.CheckStyles)(-1));
            this.checkEditPreciseMerge.Properties.RadioGroupIndex = 1;
            this.checkEditPreciseMerge.CheckedChanged += new System.EventHandler(this.cePoisson_CheckedChanged);
            // 
            // groupControlMergeType
            // 
            this.groupControlMergeType.Controls.Add(this.panelControl3);
            resources.ApplyResources(this.groupControlMergeType, "groupControlMergeType");
            this.groupControlMergeType.Name = "groupControlMergeType";
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.checkEditPreciseMerge);
            this.panelControl3.Controls.Add(this.checkEditResampledMerge);
            resources.ApplyResources(this.panelControl3, "panelControl3");
            this.panelControl3.Name = "panelControl3";
            // 
            // groupControlDensity
            // 
            this.groupControlDensity.Controls.Add(this.labelDensityWarning);
            this.groupControlDensity.Controls.Add(this.panelControl2);
            resources.ApplyResources(this.groupControlDensity, "groupControlDensity");
            this.groupControlDensity.Name = "groupControlDensity";
            // 
            // labelDensityWarning
            // 
            this.labelDensityWarning.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelDensityWarning.Appearance.Font")));
            this.labelDensityWarning.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("labelDensityWarning.Appearance.ForeColor")));
            this.labelDensityWarning.Appearance.Image = global::LORBELIX.Properties.Resources._16x16_status_warning;
            resources.ApplyResources(this.labelDensityWarning, "labelDensityWarning");
            this.labelDensityWarning.Name = "labelDensityWarning";
            // 
            // panelControl2
            // 
            this.panelControl2.Controls.Add(this.labelControl6);
            this.panelControl2.Controls.Add(this.labelControl7);
            this.panelControl2.Controls.Add(this.trackBarMergeDensity);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.labelControl6, "labelControl6");
            this.labelControl6.Name = "labelControl6";
            // 
            // labelControl7
            // 
            resources.ApplyResources(this.labelControl7, "labelControl7");
            this.labelControl7.Name = "labelControl7";
            // 
            // trackBarMergeDensity
            // 
            resources.ApplyResources(this.trackBarMergeDensity, "trackBarMergeDensity");
            this.trackBarMergeDensity.Name = "trackBarMergeDensity";
            this.trackBarMergeDensity.Properties.AutoSize = false;
            this.trackBarMergeDensity.Properties.LargeChange = 1;
            this.trackBarMergeDensity.Properties.Maximum = 12;
            this.trackBarMergeDensity.Properties.Minimum = 9;
            this.trackBarMergeDensity.Value = 12;
            this.trackBarMergeDensity.EditValueChanged += new System.EventHandler(this.trackBarMergeDensity_EditValueChanged);
            // 
            // groupControlTrimmingLevel
            // 
            this.groupControlTrimmingLevel.Controls.Add(this.panelControl4);
            resources.ApplyResources(this.groupControlTrimmingLevel, "groupControlTrimmingLevel");
            this.groupControlTrimmingLevel.Name = "groupControlTrimmingLevel";
            // 
            // panelControl4
            // 
            this.panelControl4.Controls.Add(this.labelControl8);
            this.panelControl4.Controls.Add(this.labelControl9);
            this.panelControl4.Controls.Add(this.tbSurfaceTrimmingLevel);
            resources.ApplyResources(this.panelControl4, "panelControl4");
            this.panelControl4.Name = "panelControl4";
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.labelControl8, "labelControl8");
            this.labelControl8.Name = "labelControl8";
            // 
            // labelControl9
            // 
            resources.ApplyResources(this.labelControl9, "labelControl9");
            this.labelControl9.Name = "labelControl9";
            // 
            // tbSurfaceTrimmingLevel
            // 
            resources.ApplyResources(this.tbSurfaceTrimmingLevel, "tbSurfaceTrimmingLevel");
            this.tbSurfaceTrimmingLevel.Name = "tbSurfaceTrimmingLevel";
            this.tbSurfaceTrimmingLevel.Properties.AutoSize = false;
            this.tbSurfaceTrimmingLevel.Properties.LargeChange = 3;
            this.tbSurfaceTrimmingLevel.Properties.Maximum = 12;
            this.tbSurfaceTrimmingLevel.Properties.Minimum = 1;
            this.tbSurfaceTrimmingLevel.Properties.ShowValueToolTip = true;
            this.tbSurfaceTrimmingLevel.Value = 9;
            // 
            // groupControlHoleFilling
            // 
            this.groupControlHoleFilling.Controls.Add(this.panelControl1);
            resources.ApplyResources(this.groupControlHoleFilling, "groupControlHoleFilling");
            this.groupControlHoleFilling.Name = "groupControlHoleFilling";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Controls.Add(this.labelControl4);
            this.panelControl1.Controls.Add(this.tbAutoHoleFilling);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl4
            // 
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // tbAutoHoleFilling
            // 
            this.tbAutoHoleFilling.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", global::LORBELIX.Properties.Settings.Default, "Processing_Merging_AutoHoleFilling", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbAutoHoleFilling.EditValue = global::LORBELIX.Properties.Settings.Default.Processing_Merging_AutoHoleFilling;
            resources.ApplyResources(this.tbAutoHoleFilling, "tbAutoHoleFilling");
            this.tbAutoHoleFilling.Name = "tbAutoHoleFilling";
            this.tbAutoHoleFilling.Properties.AutoSize = false;
            this.tbAutoHoleFilling.Properties.Maximum = 100;
            this.tbAutoHoleFilling.Properties.ShowValueToolTip = true;
            this.tbAutoHoleFilling.Properties.TickFrequency = 10;
            this.tbAutoHoleFilling.Value = 10;
            // 
            // groupControlColor
            // 
            this.groupControlColor.Controls.Add(this.labelControl3);
            this.groupControlColor.Controls.Add(this.cbColorProcessing);
            this.groupControlColor.Controls.Add(this.textureSizeCtrl);
            resources.ApplyResources(this.groupControlColor, "groupControlColor");
            this.groupControlColor.Name = "groupControlColor";
            // 
            // labelControl3
            // 
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // cbColorProcessing
            // 
            resources.ApplyResources(this.cbColorProcessing, "cbColorProcessing");
            this.cbColorProcessing.Name = "cbColorProcessing";
            this.cbColorProcessing.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbColorProcessing.Properties.Buttons"))))});
            this.cbColorProcessing.Properties.Items.AddRange(new object[] {
            resources.GetString("cbColorProcessing.Properties.Items"),
            resources.GetString("cbColorProcessing.Properties.Items1"),
            resources.GetString("cbColorProcessing.Properties.Items2")});
            this.cbColorProcessing.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbColorProcessing.SelectedIndexChanged += new System.EventHandler(this.cbColorProcessing_SelectedIndexChanged);
            // 
            // textureSizeCtrl
            // 
            this.textureSizeCtrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            resources.ApplyResources(this.textureSizeCtrl, "textureSizeCtrl");
            this.textureSizeCtrl.Name = "textureSizeCtrl";
            // 
            // groupControlTextureSmooth
            // 
            this.groupControlTextureSmooth.Controls.Add(this.pTextureSmooth);
            this.groupControlTextureSmooth.Controls.Add(this.ceTextureSmooth);
            resources.ApplyResources(this.groupControlTextureSmooth, "groupControlTextureSmooth");
            this.groupControlTextureSmooth.Name = "groupControlTextureSmooth";
            // 
            // pTextureSmooth
            // 
            this.pTextureSmooth.Controls.Add(this.tbTextureSmooth);
            this.pTextureSmooth.Controls.Add(this.labelControl2);
            this.pTextureSmooth.Controls.Add(this.labelControl5);
            resources.ApplyResources(this.pTextureSmooth, "pTextureSmooth");
            this.pTextureSmooth.Name = "pTextureSmooth";
            // 
            // tbTextureSmooth
            // 
            resources.ApplyResources(this.tbTextureSmooth, "tbTextureSmooth");
            this.tbTextureSmooth.Name = "tbTextureSmooth";
            this.tbTextureSmooth.Properties.AutoSize = false;
            this.tbTextureSmooth.Properties.Maximum = 5;
            this.tbTextureSmooth.Properties.Minimum = 1;
            this.tbTextureSmooth.Value = 1;
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl5
            // 
            resources.ApplyResources(this.labelControl5, "labelControl5");
            this.labelControl5.Name = "labelControl5";
            // 
            // ceTextureSmooth
            // 
            resources.ApplyResources(this.ceTextureSmooth, "ceTextureSmooth");
            this.ceTextureSmooth.Name = "ceTextureSmooth";
            this.ceTextureSmooth.Properties.AutoWidth = true;
            this.ceTextureSmooth.Properties.Caption = resources.GetString("ceTextureSmooth.Properties.Caption");
            this.ceTextureSmooth.CheckedChanged += new System.EventHandler(this.ccTextureSmooth_CheckedChanged);
            // 
            // FinalizeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlTextureSmooth);
            this.Controls.Add(this.groupControlColor);
            this.Controls.Add(this.groupControlHoleFilling);
            this.Controls.Add(this.groupControlTrimmingLevel);
            this.Controls.Add(this.groupControlDecimate);
            this.Controls.Add(this.groupControlSmooth);
            this.Controls.Add(this.groupControlDensity);
            this.Controls.Add(this.groupControlMergeType);
            this.Controls.Add(this.ceRemoveSourceData);
            this.Controls.Add(this.sbCancel);
            this.Controls.Add(this.sbOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FinalizeForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.ceRemoveSourceData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditResampledMerge.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlSmooth)).EndInit();
            this.groupControlSmooth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pResample)).EndInit();
            this.pResample.ResumeLayout(false);
            this.pResample.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothOption.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSmoothOption)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDecimate)).EndInit();
            this.groupControlDecimate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pDecimation)).EndInit();
            this.pDecimation.ResumeLayout(false);
            this.pDecimation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarControlContrastTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceDecimate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditPreciseMerge.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMergeType)).EndInit();
            this.groupControlMergeType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDensity)).EndInit();
            this.groupControlDensity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMergeDensity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMergeDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTrimmingLevel)).EndInit();
            this.groupControlTrimmingLevel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl4)).EndInit();
            this.panelControl4.ResumeLayout(false);
            this.panelControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbSurfaceTrimmingLevel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSurfaceTrimmingLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlHoleFilling)).EndInit();
            this.groupControlHoleFilling.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAutoHoleFilling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlColor)).EndInit();
            this.groupControlColor.ResumeLayout(false);
            this.groupControlColor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbColorProcessing.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlTextureSmooth)).EndInit();
            this.groupControlTextureSmooth.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pTextureSmooth)).EndInit();
            this.pTextureSmooth.ResumeLayout(false);
            this.pTextureSmooth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbTextureSmooth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTextureSmooth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceTextureSmooth.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
