/*
 * Settings screen that ties its editors to application settings, fills the units, language and
 * rotary-driver lists on load, and adds one extra tab page per settings-name prefix. Editors bound
 * in the designer and the constructor write edits straight into the settings objects. The units,
 * language, driver and export-space editors go through handlers that turn a selected index into a
 * stored value. The language and driver handlers return early while ignoreEvents is set, so
 * selections made by code don't store values or prompt a restart. Load and every Enter call
 * updateUI, which re-reads the paths and the advanced flag and refreshes the extra tabs.
 */
using System;
using System.IO;
using System.Configuration;
using System.Drawing;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;

using Common;
using CommonUI;
using Common.Resources;
using LORBELIX.Properties;

using PluggableScannerBase;

namespace LORBELIX
{
	public partial class SettingsTab : BaseTab
	{
		/// <summary>
		/// Multipliers from millimetres to each export unit, used as values in _UnitsList; for
		/// example 25.4 mm times the inches factor 0.0393701 gives 1.0 inch, and 304.8 mm times
		/// 0.00328084 gives 1.0 foot.
		/// </summary>
		private const float m_Scale_Factor_Millimeters = 1.0f;
		private const float m_Scale_Factor_Centimeters = 0.1f;
		private const float m_Scale_Factor_Meters = 0.001f;
		private const float m_Scale_Factor_Inches = 0.0393701f;
		private const float m_Scale_Factor_Feet = 0.00328084f;

		public enum GlobalAlignmentType
		{
			Classic,
			New_Fast,
			New_Normal
		}
	
		// Ignore events when dynamically changing control values in code.
		bool ignoreEvents = false;

		/// <summary>
		/// One GroupedSettings control per extra tab, keyed by the tab header that updateTabs
		/// derives from setting names.
		/// </summary>
		private SortedDictionary<string, GroupedSettings> _GroupedSettingsList = new SortedDictionary<string, GroupedSettings>();
		/// <summary>
		/// Maps each unit's display name to its scale factor; InitUnits rebuilds it, and the combo
		/// box items are added in the same order, so Custom is the last entry.
		/// </summary>
		private Dictionary<string, float> _UnitsList = new Dictionary<string, float>();

		/// <summary>
		/// Combo index i selects entry i here, so this order must match the five items the designer
		/// loads into comboBoxRotaryDriver.
		/// </summary>
		readonly private List<string> rotaryDriverList = new List<string>() {
			Messages.RotaryDriver_AutoDetect,
			Messages.RotaryDriver_Moons,
			Messages.RotaryDriver_CX,
			Messages.RotaryDriver_AA,
			Messages.RotaryDriver_None
		};

		/// <summary>
		/// Each language name is read in its own culture, so it shows in that language whatever the
		/// current UI culture is; the list order is also the comboLanguage item order that
		/// comboLanguage_SelectedIndexChanged indexes into.
		/// </summary>
		readonly private List<Tuple<string, string>> _LanguagesList = new List<Tuple<string, string>>() {
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_English", CultureInfo.GetCultureInfo("en")), "en"),
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_French", CultureInfo.GetCultureInfo("fr")), "fr"),
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_German", CultureInfo.GetCultureInfo("de")), "de"),
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_Italian", CultureInfo.GetCultureInfo("it")), "it"),
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_Japanese", CultureInfo.GetCultureInfo("ja")), "ja"),
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_ChineseSimplified", CultureInfo.GetCultureInfo("zh-Hans")), "zh-Hans"),
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_ChineseTraditional", CultureInfo.GetCultureInfo("zh-Hant")), "zh-Hant"),
			new Tuple<string,string>(Messages.ResourceManager.GetString("UI_Korean", CultureInfo.GetCultureInfo("ko-KR")), "ko-KR"),
		};

		readonly private string[] alignmentOptionList = new[] {
			"Classic",
			"New (Fast)",
			"New (Normal)"
		};

		/// <summary>
		/// Creates a new settings tab.
		/// </summary>
		public SettingsTab()
		{
			// Raised before InitializeComponent so that values set while binding are not acted on
			// as user edits.
			ignoreEvents = true;

			InitializeComponent();
				
			// Setup 'General/Meshing' tab.
			checkDeleteImages.DataBindings.Add("EditValue", PluggableScannerBase.Properties.Settings.Default, "Processing_Generation_DeleteImages", true, DataSourceUpdateMode.OnPropertyChanged);
			checkDeleteImages.EditValue = PluggableScannerBase.Properties.Settings.Default.Processing_Generation_DeleteImages;
			// Binds Value with immediate write-back, so each slider move changes the setting at
			// once.
			trackBarControlContrastTolerance.DataBindings.Add("Value", PluggableScannerBase.Properties.Settings.Default, "Processing_Generation_ContrastTolerance", true, DataSourceUpdateMode.OnPropertyChanged);
			trackBarControlContrastTolerance.Value = PluggableScannerBase.Properties.Settings.Default.Processing_Generation_ContrastTolerance;

			comboBoxSmoothFilterType.DataBindings.Add("SelectedIndex", PluggableScannerBase.Properties.Settings.Default, "Processing_Generation_Smooth_FilterType", true, DataSourceUpdateMode.OnPropertyChanged);
			comboBoxSmoothFilterType.SelectedIndex = PluggableScannerBase.Properties.Settings.Default.Processing_Generation_Smooth_FilterType;
			// No formatting and no update mode is given here, so this binding uses the WinForms
			// default and writes back on validation, not on every change.
			comboBoxFineAlignType.DataBindings.Add("SelectedIndex", Settings.Default, "_Processing_FineAlignType");

			// Setup 'Additional Settings' tab.
			tabGeneral.Appearance.HeaderActive.Font = new Font(tabGeneral.Appearance.HeaderActive.Font, FontStyle.Bold);

			spinEditScaleFactor.DataBindings.Add("EditValue", Settings.Default, "Processing_Export_ScaleFactor", true, DataSourceUpdateMode.OnPropertyChanged);

			// Radio index 0 means world space and 1 means otherwise;
			// meshExportRadioGroup_SelectedIndexChanged uses the same mapping. Its handler does
			// not check ignoreEvents, so it runs here and stores the value it has just read.
			if (Settings.Default.Processing_Export_WorldSpace)
				meshExportRadioGroup.SelectedIndex = 0;
			else
				meshExportRadioGroup.SelectedIndex = 1;

			UIUtility.SetSuperTip(checkDeleteImages, CommonUI.Properties.Resources.Delete_Images, CommonUI.Properties.Resources.Delete_Images_Text);
			UIUtility.SetSuperTip(trackBarControlContrastTolerance, CommonUI.Properties.Resources.Images_Threshold, CommonUI.Properties.Resources.Images_Threshold_Text, "XXX");

			UIUtility.SetSuperTip(checkMeshAutoLoad, CommonUI.Properties.Resources.Auto_load_Mesh, CommonUI.Properties.Resources.Auto_load_Mesh_Text);

			UIUtility.SetSuperTip(comboBoxSmoothFilterType, CommonUI.Properties.Resources.SmoothType, CommonUI.Properties.Resources.SmoothType_Text);
			UIUtility.SetSuperTip(unitsComboBox, CommonUI.Properties.Resources.Mesh_Export__Units, CommonUI.Properties.Resources.Mesh_Export__Units_Text, CommonUI.Properties.Resources.Mesh_Export__Units_Footer);
			UIUtility.SetSuperTip(flipVerticalCheckbox, CommonUI.Properties.Resources.Mesh_Export__Flip_Vertical, CommonUI.Properties.Resources.Mesh_Export__Flip_Vertical_Text);
			UIUtility.SetSuperTip(recenterCheckbox, CommonUI.Properties.Resources.Mesh_Export__Recenter, CommonUI.Properties.Resources.Mesh_Export__Recenter_Text);
			UIUtility.SetSuperTip(checkAutoRecenter, CommonUI.Properties.Resources.Auto_Recenter, CommonUI.Properties.Resources.Auto_Recenter_Text);

			UIUtility.SetSuperTip(simpleButtonPowerIdle, CommonUI.Properties.Resources.Enable_CPU_Idle, CommonUI.Properties.Resources.Enable_CPU_Idle_Text);

			this.ignoreEvents = false;
		}

		/// <summary>
		/// Update the tabs and set the initial values of the controls.
		/// </summary>
		private void SettingsTab_Load(object sender, EventArgs e)
		{
			// When there is no application form, skip filling the lists; the units, language and
			// driver combo boxes then stay empty.
			if (UI.AppForm == null)
				return;

			this.InitUnits();
			this.InitLanguages();
			this.InitRotaryDrivers();

			updateUI();
		}

		/// <summary>
		/// Create/Clear advanced settings tabs.
		/// </summary>
		private void updateTabs()
		{
			// A sorted dictionary makes tabs appear in alphabetical order of setting name; a
			// second setting with the same Name would make Add throw.
			SortedDictionary<String, SettingsProperty> orderedSettingsList = new SortedDictionary<string, SettingsProperty>();

			foreach (LinkedSetting linkedSettings in ApplicationSettings.AllSettings.Values)
			{
				orderedSettingsList.Add(linkedSettings.Name, linkedSettings.Parent.Properties[linkedSettings.Name]);
			}

			foreach (SettingsProperty property in orderedSettingsList.Values)
			{
				// Do not show Debug only settings in user version.
				if (property.Name.StartsWith("_") && !Program.IsDeveloperVersion())
					continue;

				//
				// Sort into appropriate tab.
				//
				string propertyName = property.Name.StartsWith("_") ? "* Debug" + property.Name : property.Name;
				// Example: "Processing_Export_ScaleFactor" gives header "Processing", and
				// "_ShowAdvancedSettings" becomes "* Debug_ShowAdvancedSettings" and gives header
				// "* Debug".
				var nameParts = propertyName.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

				if (nameParts.Length == 0)
					continue;

				string header = nameParts[0];

				// Reuses an existing page whose text equals the header, so repeated calls from
				// Enter don't add duplicate tabs or duplicate _GroupedSettingsList keys.
				XtraTabPage tab = null;
				foreach (XtraTabPage page in TestingTab.TabPages)
				{
					if (page.Text == header)
					{
						tab = page;
					}
				}
				if (tab == null)
				{
					tab = TestingTab.TabPages.Add(header);
					tab.Appearance.HeaderActive.Font = new Font(tab.Appearance.HeaderActive.Font, FontStyle.Bold);

					GroupedSettings settings = new GroupedSettings(header);
					settings.Dock = DockStyle.Fill;
					tab.Controls.Add(settings);
					_GroupedSettingsList.Add(header, settings);
				}

				// If settings aren't in advanced tab, don't show the tab.
				tab.PageVisible = Settings.Default._ShowAdvancedSettings;
			}
		}
		/// <summary>
		/// Runs on Load and on every Enter, so path fields reflect values changed elsewhere; the
		/// units, language and driver combo boxes are not refreshed here.
		/// </summary>
		private void updateUI()
		{
			advancedCheckbox.Checked = Settings.Default._ShowAdvancedSettings;

			// Path Settings Tab Text..

			ProjectPath.Text = Paths.ProjectDataPath;
			ScannerPath.Text = Paths.ScannerDataPath;
			ScriptPath.Text = Paths.ScriptDataPath;
			LogPath.Text = Logger.LogPath;


			// Advanced Settings Tab..

			updateTabs();
		}
        
		/// <summary>
		/// Writes all four path fields back, not only the one that changed, and then saves the
		/// settings.
		/// </summary>
		private void updatePaths()
		{
			Paths.ProjectDataPath = ProjectPath.Text;
			Paths.ScannerDataPath = ScannerPath.Text;
			Paths.ScriptDataPath = ScriptPath.Text;
			Logger.LogPath = LogPath.Text;
			ApplicationSettings.Save();
		}

		/// <summary>
		/// Index 0 is the first button the designer adds, the default one, and opens a folder
		/// picker; index 1 is the resource-defined button and opens Explorer at the field's path.
		/// The fields are read-only, so the picker is the only way their text changes.
		/// </summary>
		private void Path_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			ButtonEdit field = (ButtonEdit)sender;
			if (e.Button.Index == 0)
			{
				FolderBrowserDialog dialog = new FolderBrowserDialog();

				dialog.SelectedPath = field.Text;
					
				DialogResult result = dialog.ShowDialog();

				// A cancelled dialog leaves the field and the stored paths unchanged.
				if (result != DialogResult.OK)
					return;

				field.Text = dialog.SelectedPath;
				updatePaths();
			}
			else if (e.Button.Index == 1)
			{
				System.Diagnostics.Process.Start("explorer.exe", field.Text);
			}
		}

		private void SettingsTab_Enter(object sender, EventArgs e)
		{
			updateUI();
		}

		/// <summary>
		/// After the user confirms, all settings are reset except the scan project folder, which is
		/// carried across the reset. The stored version is then set to the running assembly's
		/// version, and the UI is refreshed.
		/// </summary>
		private void RestoreDefaultsButton_Click(object sender, EventArgs e)
		{
			if (LORBELIXMsg.ShowYesNo(UI.AppForm, Properties.Resources.PromptRestoreDefaultSettings) != DialogResult.Yes)
				return;
			
			// Save project folder and restore it
			string projectFolder = Settings.Default.Paths_ScanProject;
			ApplicationSettings.Reset();
			Settings.Default.Paths_ScanProject = projectFolder;
			
			var assembly = System.Reflection.Assembly.GetExecutingAssembly();
			string version = assembly.GetName().Version.ToString();
			Settings.Default._ApplicationVersion = version;
			
			
			updateUI();
			
		}

		/// <summary>
		/// Runs two PowerCfg commands through a hidden cmd.exe joined by "&amp;"; the second
		/// reactivates the current scheme so the changed value takes effect. Success is reported
		/// when the process starts, without waiting for the commands to finish or checking their
		/// exit code.
		/// </summary>
		private void simpleButtonPowerIdle_Click(object sender, EventArgs e)
		{
			// Enable processor idle states
			Process process = new Process();
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.WindowStyle = ProcessWindowStyle.Hidden;
			startInfo.FileName = "cmd.exe";
			startInfo.Arguments = "/C C:\\WINDOWS\\system32\\PowerCfg /SETACVALUEINDEX SCHEME_CURRENT SUB_PROCESSOR IDLEDISABLE 000 & C:\\WINDOWS\\system32\\PowerCfg /SETACTIVE SCHEME_CURRENT";
			process.StartInfo = startInfo;
			if (process.Start())
				Report.Success(Messages.CPUIdleEnabled);
			else
				Report.Error(Errors.CPUIdleFail);
		}

		/// <summary>
		/// Stores the flag and then lets updateTabs show or hide every extra tab to match it.
		/// </summary>
		private void advancedCheckbox_EditValueChanged(object sender, EventArgs e)
		{
			Settings.Default._ShowAdvancedSettings = advancedCheckbox.Checked;
			updateTabs();
		}

		private void trackBarControlContrastTolerance_EditValueChanged(object sender, EventArgs e)
		{
			updateContrastToolTip();
		}

		private void trackBarControlContrastTolerance_MouseDown(object sender, MouseEventArgs e)
		{
			updateContrastToolTip();
		}
			
		// Percentage truncated to a whole number, no decimal places.
		public int contrastPercentage() {
			// Maps the slider inversely to 0–100: with Minimum 5 and Maximum 110 the range is 105,
			// so value 5 gives 100, value 110 gives 0, and value 40 gives (1 − 35/105) × 100 =
			// 66.67, truncated to 66.
			double ratio = (float)this.trackBarControlContrastTolerance.Properties.Maximum - (float)this.trackBarControlContrastTolerance.Properties.Minimum;
			double ratio2 = (float)this.trackBarControlContrastTolerance.Value - (float)this.trackBarControlContrastTolerance.Properties.Minimum;
				
			ratio2 = (1 - ratio2 / ratio) * 100;    // now it is 0-100
			return (int)ratio2;
		}
			
		/// <summary>
		/// Shows the hint right away below the slider, so the percentage is visible while the
		/// slider is dragged or clicked.
		/// </summary>
		public void updateContrastToolTip() {
			this.trackBarControlContrastTolerance.ToolTip = contrastPercentage().ToString() + "%";
			this.toolTipController1.ShowHint(trackBarControlContrastTolerance.ToolTip, trackBarControlContrastTolerance, DevExpress.Utils.ToolTipLocation.BottomCenter);
		}

		/// <summary>
		/// Rewrites the last supertip item, when it is a title item, with the current percentage,
		/// so the supertip set in the constructor always shows the live value.
		/// </summary>
		private void trackBarControlContrastTolerance_MouseMove(object sender, MouseEventArgs e)
		{
			// Dynamically update tooltip with percentage at the end.
			var items = trackBarControlContrastTolerance.SuperTip.Items;
			var titleItem = items[items.Count - 1] as DevExpress.Utils.ToolTipTitleItem;
			if (titleItem != null)
			{
				var text = string.Format("{0}%", contrastPercentage().ToString());
				titleItem.Text = text;
			}
		}

		/// <summary>
		/// This handler does not check ignoreEvents, so selections set by UpdateScaleFactorUI also
		/// run it and save settings.
		/// </summary>
		private void unitsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			int unitsIndex = unitsComboBox.SelectedIndex;
			if (unitsIndex == -1)
				return;

			string value = unitsComboBox.SelectedItem as string;

			if (!_UnitsList.ContainsKey(value))
				return;

			// Custom setting
			if (value.Equals(Messages.UI_Custom))
			{
				spinEditScaleFactor.Enabled = true;
			}
			else
			{
				ignoreEvents = true;
				spinEditScaleFactor.Enabled = false;

				Settings.Default.Processing_Export_ScaleFactor = _UnitsList[value];
				
				ignoreEvents = false;
			}

			ApplicationSettings.Save();
		}

		private void InitLanguages()
		{
			comboLanguage.Properties.Items.Clear();

			// Matching is by substring, so a stored culture such as "fr-FR" selects French. If
			// several codes match, the last one in the list wins, and if none matches, the combo
			// box keeps no selection.
			var language = Common.Properties.Settings.Default._Global_Culture;

			try
			{
				ignoreEvents = true;
					
				foreach (var pair in _LanguagesList)
				{
					comboLanguage.Properties.Items.Add(pair.Item1);
					if (language.Contains(pair.Item2))
					{
						comboLanguage.Text = pair.Item1;
					}
				}
			} finally
			{
				ignoreEvents = false;
			}
		}


		/// <summary>
		/// Builds the unit map and combo items in the same order, then selects the item that
		/// matches the stored factor.
		/// </summary>
		void InitUnits()
		{
			this._UnitsList.Clear();

			// NOTE: The "Custom" selection must be in this order because we skip the last index when mapping to the list.
			this._UnitsList.Add(Messages.UI_MillimetersDefault, m_Scale_Factor_Millimeters);
			this._UnitsList.Add(Messages.UI_Centimeters, m_Scale_Factor_Centimeters);
			this._UnitsList.Add(Messages.UI_Meters, m_Scale_Factor_Meters);
			this._UnitsList.Add(Messages.UI_Inches, m_Scale_Factor_Inches);
			this._UnitsList.Add(Messages.UI_Feet, m_Scale_Factor_Feet);
			this._UnitsList.Add(Messages.UI_Custom, 0.0f);

			var scaleFactor = Settings.Default.Processing_Export_ScaleFactor;

			unitsComboBox.Properties.Items.Clear();
			foreach (var key in this._UnitsList.Keys)
			{
				unitsComboBox.Properties.Items.Add(key);
			}

			UpdateScaleFactorUI();
		}

		 void InitRotaryDrivers()
		{
			string driver = Common.Properties.Settings.Default.Global_RotaryDriver;

			// The handler is detached while the index is set from the stored driver, so loading
			// the tab does not change the setting or show the restart message.
			this.comboBoxRotaryDriver.SelectedIndexChanged -= new System.EventHandler(this.comboBoxRotaryDriver_SelectedIndexChanged);

			if (Messages.RotaryDriver_AutoDetect.Equals(driver))
			{
				comboBoxRotaryDriver.SelectedIndex = 0;
			}
			else if (Messages.RotaryDriver_Moons.Equals(driver))
			{
				comboBoxRotaryDriver.SelectedIndex = 1;
			}
			else if (Messages.RotaryDriver_CX.Equals(driver))
			{
				comboBoxRotaryDriver.SelectedIndex = 2;
			}
			else if (Messages.RotaryDriver_AA.Equals(driver))
			{
				comboBoxRotaryDriver.SelectedIndex = 3;
			}
			else if (Messages.RotaryDriver_None.Equals(driver))
			{
				comboBoxRotaryDriver.SelectedIndex = 4;
			}
			else if (Messages.RotaryDriver_Wrapper.Equals(driver))
			{
				comboBoxRotaryDriver.SelectedIndex = 5;
			}
			else
			{
				comboBoxRotaryDriver.SelectedIndex = 0;
			}


			this.comboBoxRotaryDriver.SelectedIndexChanged += new System.EventHandler(this.comboBoxRotaryDriver_SelectedIndexChanged);
		}

		 private void comboLanguage_SelectedIndexChanged(object sender, EventArgs e)
		 {
			 if (this.ignoreEvents)
				 return;

			 int index = comboLanguage.SelectedIndex;
			 if (index < 0)
				 return;

			 // Combo items were added in _LanguagesList order, so the selected index directly
			 // selects the culture code to store.
			 var locale = _LanguagesList[index].Item2;

			 // The culture is saved at once, but it only takes effect after a restart, which the
			 // success message asks for.
			 Common.Properties.Settings.Default._Global_Culture = locale;
			 Common.Properties.Settings.Default.Save();

			 Common.Report.Success(Messages.RestartApplication);
		 }

		 private void meshExportRadioGroup_SelectedIndexChanged(object sender, EventArgs e)
		 {
			 var group = sender as RadioGroup;
			 switch (group.SelectedIndex)
			 {
				 case 0:
					 Settings.Default.Processing_Export_WorldSpace = true;
					 break;
				 case 1:
					 Settings.Default.Processing_Export_WorldSpace = false;
					 break;
			 }
		 }

		 /// <summary>
		 /// Updates the shared driver setting but does not save it here; the message tells the user
		 /// to restart the application.
		 /// </summary>
		 private void comboBoxRotaryDriver_SelectedIndexChanged(object sender, EventArgs e)
		 {
			 if (this.ignoreEvents)
				 return;

			 int index = comboBoxRotaryDriver.SelectedIndex;
			 var value = rotaryDriverList[index];

			 Common.Properties.Settings.Default.Global_RotaryDriver = value;
			 LORBELIXMsg.ShowOK(Messages.RestartApplication);
		 }
		 
		 /// <summary>
		 /// Counts only non-Custom keys and picks the one whose factor equals the stored value. If
		 /// none matches, the index becomes the count of non-Custom keys (5), which is where Custom
		 /// sits; for example, 0.1 selects index 1 and 2.5 selects Custom. Factors are compared
		 /// with exact float equality.
		 /// </summary>
		 private void UpdateScaleFactorUI()
		 {
			 var value = Settings.Default.Processing_Export_ScaleFactor;

			 int index = -1;
			 var i = 0;
			 foreach (var key in _UnitsList.Keys)
			 {
				 if (!key.Equals(Messages.UI_Custom))
				 {
					 if (_UnitsList[key] == value)
						 index = i;
					 i++;
				 }
			 }
			 if (index == -1)
				 index = i;

			this.unitsComboBox.SelectedIndex = index;
		 }
	}
}
