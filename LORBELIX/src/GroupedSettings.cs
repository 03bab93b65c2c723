/*
 * Lists the application settings whose names start with a group prefix in a five-column grid and
 * writes each edit back to the settings object that owns it. LoadSettings rebuilds the rows from
 * ApplicationSettings.AllSettings whenever the control becomes visible. Editing runs in a fixed
 * order: CellBeginEdit stores the cell's value in lastValue, CellEndEdit hands the new value to
 * ChangeRow, and if ChangeRow throws, the cell is restored from lastValue. The reset menu item
 * copies each selected row's default into the value cell and applies it through ChangeRow in the
 * same way. A control built with the parameterless constructor has no group name, so LoadSettings
 * returns at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Configuration;
using LORBELIX.Properties;

namespace LORBELIX
{
    /// <summary>
    /// Lists some grouped settings in a grid
    /// </summary>
    [Localizable(false)]
    public class GroupedSettings : XtraUserControl
    {
        /// <summary>
        /// Set only by the one-argument constructor; while it is null or empty the grid is never
        /// filled.
        /// </summary>
        private string _GroupName;
        /// <summary>
        /// Value-cell contents captured when an edit starts, so CellEndEdit can put them back if
        /// ChangeRow rejects the new value; it holds only one value, matching one edit at a time.
        /// </summary>
        private object lastValue;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView propertyGrid;
        private System.Windows.Forms.ContextMenuStrip propertyContext;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn PropertyName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PropertyValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn PropertyDefault;
        private System.Windows.Forms.DataGridViewTextBoxColumn PropertySource;
        private System.Windows.Forms.DataGridViewTextBoxColumn PropertyDescription;

        /// <summary>
        /// Key used both to test for and to fetch the description attribute in each setting's
        /// attribute collection.
        /// </summary>
        private System.Type SettingDescType = typeof(System.Configuration.SettingsDescriptionAttribute);

        public GroupedSettings(string groupName)
        {
            InitializeComponent();
            _GroupName = groupName;
        }

        //UI uses default constructor, cannot pass string
        public GroupedSettings()
        {
            // Leaves _GroupName null, so LoadSettings does nothing for this instance.
            InitializeComponent();
        }

        public void LoadSettings()
        {
            if (string.IsNullOrEmpty(_GroupName))
            {
                return;
            }

            // Rows are cleared before refilling, so repeated reloads on each visibility change do
            // not stack duplicates.
            propertyGrid.Rows.Clear();

            // The "* Debug" group matches every setting whose name starts with an underscore; any
            // other group needs its name plus an underscore, e.g. group "Scan" shows
            // "Scan_Resolution" but not "ScanResolution".
            string prefix = (_GroupName == "* Debug") ? "_" : _GroupName + "_";

            foreach (KeyValuePair<string, LinkedSetting> setting in ApplicationSettings.AllSettings)
            {
                string propertyName = setting.Key;
                LinkedSetting linkedSetting = setting.Value;
                SettingsProperty property = linkedSetting.Parent.Properties[propertyName]; // all settings of our class

                if (propertyName.StartsWith(prefix))
                {
                    // The settings
                    string description = "";

                    // Description from the setting attribute
                    if (property.Attributes.Contains(SettingDescType))
                    {
                        description = ((System.Configuration.SettingsDescriptionAttribute)property.Attributes[SettingDescType]).Description;

                    }

                    // Create row and cell for grid
                    DataGridViewRow aRow = new DataGridViewRow();
                    // Cell values are passed in the same order the columns are added in
                    // InitializeComponent: name, value, default, source, description.
                    aRow.CreateCells(propertyGrid, property.Name, setting.Value, property.DefaultValue, setting.Value.Source, description);
                    propertyGrid.Rows.Add(aRow);

                    DataGridViewCell cell = aRow.Cells["propertyValue"];
                    // Only the value cell gets the reset menu, so the Mono right-click handler
                    // finds a menu there alone.
                    cell.ContextMenuStrip = propertyContext;
                    cell.ToolTipText = description;
                }

            }

            // Make names sorted
            propertyGrid.Sort(propertyGrid.Columns[0], ListSortDirection.Ascending);

            // greying defaults things nicely
            DataGridViewCellStyle beforeStyle = new DataGridViewCellStyle { ForeColor = SystemColors.GrayText };
            // The value column is the only one left on the grid's normal style, which sets it
            // apart as the editable one.
            propertyGrid.Columns["PropertyDefault"].DefaultCellStyle = beforeStyle;
            propertyGrid.Columns["PropertyName"].DefaultCellStyle = beforeStyle;
            propertyGrid.Columns["PropertySource"].DefaultCellStyle = beforeStyle;
            propertyGrid.Columns["PropertyDescription"].DefaultCellStyle = beforeStyle;
        }

        /// <summary>
        /// Converts the value to its string representation, then to the native type and
        /// applies it to the given row
        /// </summary>
        /// <param name="row">DataGridView row to change</param>
        /// <param name="value">Value to try converting to the native setting type, then
        /// applied to the App Setting</param>
        protected void ChangeRow(DataGridViewRow row, object value)
        {
            // Looks the setting up by the name in the row's name cell, reads its current value to
            // pick a target type, and converts the new value through its string form, so grid text
            // and typed defaults go through the same path.
            try
            {
                string settingPath = (string)row.Cells["propertyName"].Value;
                ApplicationSettingsBase settings = ApplicationSettings.AllSettings[settingPath].Parent;

                // The type comes from the setting's current value at run time, not from a declared
                // type; if that value is null, GetType throws, and the exception is reported and
                // rethrown below.
                Type settingType = settings[settingPath].GetType();
                // A null value clears the setting without any conversion.
                if (value == null)
                {
                    settings[settingPath] = null;
                    return;
                }

                string stringRep = value.ToString();
                if (settingType == typeof(string))              //String
                {
                    settings[settingPath] = stringRep;
                }
                else if (settingType == typeof(bool))
                {
                    // Ignore errors - reported per field
                    settings[settingPath] = bool.Parse(stringRep);
                }
                else if (settingType == typeof(byte))
                {
                    settings[settingPath] = byte.Parse(stringRep);
                }
                else if (settingType == typeof(int))
                {
                    // Ignore errors - reported per field
                    int v = stringRep.StartsWith("0x") ? System.Convert.ToInt32(stringRep, 16) : System.Convert.ToInt32(stringRep);
                    // Text beginning with lowercase "0x" is read as hex, e.g. "0x1F" becomes 31;
                    // anything else is read as decimal, so "1F" or "0X1F" throws FormatException.
                    settings[settingPath] = v;
                }
                else if (settingType == typeof(float))
                {
                    // The float, decimal and double parses use the current culture's number
                    // format.
                    settings[settingPath] = float.Parse(stringRep);
                }
                else if (settingType == typeof(decimal))
                {
                    settings[settingPath] = decimal.Parse(stringRep);
                }
                else if (settingType == typeof(double))
                {
                    settings[settingPath] = double.Parse(stringRep);
                }
                else
                {
                    // Any other type is stored exactly as given, without conversion.
                    settings[settingPath] = value;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through Report.Quiet and then rethrown, so callers can
                // revert the edit.
                using (new Common.Report.Quiet())
                {
                    Common.Report.Error(ex.Message);
                }
                // Rethrowing lets CellEndEdit restore the old cell value; the reset handler
                // catches it and carries on.
                throw;
            }
        }

        /// <summary>
        /// Makes read-only column look different
        /// </summary>
        private void propertyGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the column index is tested, so this styling also applies to the header cells of
            // read-only columns.
            if (propertyGrid.Columns[e.ColumnIndex].ReadOnly)
            {
                e.CellStyle.ForeColor = ForeColor; //ReadOnly CellTemplate is GrayText!
                // A light grey background, RGB 230,230,230, marks the columns that cannot be
                // edited.
                e.CellStyle.BackColor = Color.FromArgb(0xE6, 0xE6, 0xE6);
            }
        }

        #region Autoload and control

        private void propertyGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = propertyGrid.Rows[e.RowIndex];
            try
            {
                object value = row.Cells["propertyValue"].Value;
                // The row's name cell tells ChangeRow which setting to write.
                ChangeRow(row, value);
            }
            catch
            {
                // Puts back the value saved when editing began; ChangeRow has already reported the
                // error.
                row.Cells["propertyValue"].Value = lastValue;
            }
        }

        /// <summary>
        /// Saves the old non-converted version so we can revert
        /// </summary>
        private void propertyGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Column 1 is the value column, by its position in the column order set in
            // InitializeComponent.
            lastValue = propertyGrid.Rows[e.RowIndex].Cells[1].Value;
        }

        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The loop runs once per selected cell, so a row with two selected cells has its
            // default applied twice.
            foreach (DataGridViewCell cell in propertyGrid.SelectedCells)
            {
                DataGridViewRow row = propertyGrid.Rows[cell.RowIndex];
                object value = row.Cells["propertyDefault"].Value;
                // The cell shows the default before ChangeRow runs, and a failure in ChangeRow
                // does not change it back.
                row.Cells["propertyValue"].Value = value;
                try
                {
                    ChangeRow(row, value);
                }
                catch
                {
                    // Already reported by ChangeRow.
                }
            }
        }

        /// <summary>
        /// Mono's grid never shows a cell's menu, so there a right click on a cell shows it, as .NET does
        /// </summary>
        private void propertyGrid_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A Mono.Runtime type exists only under Mono. Negative indices rule out header clicks,
            // and cells with no menu are skipped by the null check.
            if (Type.GetType("Mono.Runtime") != null && e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
                propertyGrid[e.ColumnIndex, e.RowIndex].ContextMenuStrip?.Show(MousePosition);
        }

        private void GroupedSettings_VisibleChanged(object sender, EventArgs e)
        {
            // Always reload when this tab becomes visible
            if (Visible)
            {
                // Rebuilding on each show picks up any setting changed elsewhere while the tab was
                // hidden.
                LoadSettings();
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The context menu was created with this container, so disposing it here also
                // disposes the menu.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: the column order fixed here is what CreateCells and Cells[1] rely on,
        /// and the edit, paint, mouse and visibility handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupedSettings));
            this.propertyGrid = new System.Windows.Forms.DataGridView();
            this.PropertyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropertyValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropertyDefault = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropertySource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropertyDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.propertyContext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).BeginInit();
            this.propertyContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.AllowUserToAddRows = false;
            this.propertyGrid.AllowUserToDeleteRows = false;
            this.propertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.propertyGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.propertyGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.propertyGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PropertyName,
            this.PropertyValue,
            this.PropertyDefault,
            this.PropertySource,
            this.PropertyDescription});
            resources.ApplyResources(this.propertyGrid, "propertyGrid");
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.RowHeadersVisible = false;
            this.propertyGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.propertyGrid_CellBeginEdit);
            this.propertyGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.propertyGrid_CellEndEdit);
            this.propertyGrid.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.propertyGrid_CellMouseUp);
            this.propertyGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.propertyGrid_CellPainting);
            // 
            // PropertyName
            // 
            this.PropertyName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.PropertyName, "PropertyName");
            this.PropertyName.Name = "PropertyName";
            this.PropertyName.ReadOnly = true;
            // 
            // PropertyValue
            // 
            this.PropertyValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertyValue.FillWeight = 50F;
            resources.ApplyResources(this.PropertyValue, "PropertyValue");
            this.PropertyValue.Name = "PropertyValue";
            this.PropertyValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PropertyDefault
            // 
            this.PropertyDefault.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertyDefault.FillWeight = 50F;
            resources.ApplyResources(this.PropertyDefault, "PropertyDefault");
            this.PropertyDefault.Name = "PropertyDefault";
            this.PropertyDefault.ReadOnly = true;
            this.PropertyDefault.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PropertySource
            // 
            this.PropertySource.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertySource.FillWeight = 30F;
            resources.ApplyResources(this.PropertySource, "PropertySource");
            this.PropertySource.Name = "PropertySource";
            this.PropertySource.ReadOnly = true;
            // 
            // PropertyDescription
            // 
            this.PropertyDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.PropertyDescription, "PropertyDescription");
            this.PropertyDescription.Name = "PropertyDescription";
            this.PropertyDescription.ReadOnly = true;
            this.PropertyDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // propertyContext
            // 
            this.propertyContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetToolStripMenuItem});
            this.propertyContext.Name = "propertyContext";
            resources.ApplyResources(this.propertyContext, "propertyContext");
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            resources.ApplyResources(this.resetToolStripMenuItem, "resetToolStripMenuItem");
            this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
            // 
            // GroupedSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.propertyGrid);
            this.Name = "GroupedSettings";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.GroupedSettings_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).EndInit();
            this.propertyContext.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
