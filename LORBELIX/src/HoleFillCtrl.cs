/*
 * Provides a panel that fills holes in the loaded mesh by calling native functions in a viewer
 * library, which keeps the mesh, selection and undo state itself. Slider changes and project
 * updates send the tolerance to the library with HF_SetTol and then call updateUI, which asks the
 * library for boundary counts to enable the buttons and show the hole count. Entering the state
 * limits the scan tree to single loaded mesh groups and reloads only the first loaded group.
 * Leaving the state first asks about modified groups and then restores the settings. The fill and
 * undo buttons run their native call as a progress job and then raise a project update, which
 * refreshes the panel again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

using Common;
using CommonUI;

namespace LORBELIX
{
    public partial class HoleFillCtrl : IProjectState
    {
        /// <summary>
        /// Every import below uses this library name, and the HF_ functions work on state kept
        /// inside that library rather than on any field of this class.
        /// </summary>
        const string SLPDLLNAME = "LORBELIX3DViewer.dll";

        ToolTipEnforcer tipEnforcer;

        internal HoleFillCtrl()
        {
            // InitializeComponent runs before the UI.Exists check, so the controls exist even when
            // the early return skips the event subscription, the tips and the enforcer.
            InitializeComponent();
            if (!UI.Exists)
                return;

            // Fill and undo both raise a project update, and this subscription is what refreshes
            // the panel after them.
            EngineHandler.ProjectUpdate += projectUpdate;

            CommonUI.UIUtility.SetSuperTip(tbAutoHoleFilling, CommonUI.Properties.Resources.HoleFill_AutoFillSize, CommonUI.Properties.Resources.HoleFill_AutoFillSize_Text);
            CommonUI.UIUtility.SetSuperTip(simpleButtonFillAuto, CommonUI.Properties.Resources.HoleFill_AutoFill, CommonUI.Properties.Resources.HoleFill_AutoFill_Text);
            CommonUI.UIUtility.SetSuperTip(simpleButtonFillSelected, CommonUI.Properties.Resources.HoleFill_FillSelected, CommonUI.Properties.Resources.HoleFill_FillSelected_Text);
            CommonUI.UIUtility.SetSuperTip(simpleButtonUndo, CommonUI.Properties.Resources.HoleFill_Revert, CommonUI.Properties.Resources.HoleFill_Revert_Text);

            tipEnforcer = new ToolTipEnforcer(this, toolTipController);
        }

        void projectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate)
        {
            // The slider value is sent again before refreshing, so the native tolerance matches
            // the slider after any project change, such as a reload.
            HF_SetTol(tbAutoHoleFilling.Value);
            updateUI();
        }

        void updateUI()
        {
            // These queries run before the nLoaded check, so the button states are refreshed even
            // when nothing is loaded.
            simpleButtonUndo.Enabled = HF_IsUndo();
            simpleButtonFillAuto.Enabled = HF_NumSelectedBoundariesAuto() > 0;
            simpleButtonFillSelected.Enabled = HF_NumSelectedBoundaries() > 0;

            // When nothing is loaded, the label is cleared and the native hole count is not
            // queried.
            if (Project.nLoaded() == 0)
            {
                labelHoleFill.Text = "";
                return;
            }

            // For example, 0 boundaries gives the green watertight message, and 3 gives "(" +
            // resource text + "3)" in dark red.
            int nhole = HF_NumBoundaries();
            if (nhole == 0)
            {
                labelHoleFill.Text = CommonUI.Properties.Resources.HoleFill_MeshIsWatertight;
                labelHoleFill.ForeColor = Color.Green;
            }
            else
            {
                labelHoleFill.Text = "(" + CommonUI.Properties.Resources.HoleFill_NumberOfHoles + nhole + ")";
                labelHoleFill.ForeColor = Color.DarkRed;
            }
        }

        #region IProjectState
        internal override void OnEnterState(Type previousType)
        {
            // The flags are set before the reload below, so the group is loaded with
            // _Project_LoadHEMesh already set to true.
            Properties.Settings.Default._ScanTreeAllowFlags = (int)(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.MeshOnly);
            Properties.Settings.Default._ScanTreeAllowMultiSelect = false;
            Properties.Settings.Default._Project_LoadHEMesh = true;
            // Maintain loaded only the first scan group.
            List<string> newState = Project.getGroups(Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly);
            // Only the first loaded group is reloaded, so at most one group stays loaded; if none
            // was loaded, nothing is reloaded.
            Engine.UnloadAll();
            if (newState.Count > 0)
            {
                string firstGroup = newState[0];
                Engine.LoadGroup(firstGroup);
            }
            updateUI();
        }
        internal override bool OnLeaveState(Type nextType)
        {
            // A false result cancels the state change, and the settings stay as they are.
            if (!UI.CheckGroupsModified(Project.getLoadedGroups()))
                return false;        // user wants to stay

            Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.None;
            Properties.Settings.Default._ScanTreeAllowMultiSelect = true;
            Properties.Settings.Default._Project_LoadHEMesh = false;
            // The same unload and reload is done after the settings are restored, so the group is
            // loaded again under the restored flags.
            List<string> newState = Project.getGroups(Project.SelectionFlags.SingleOnly | Project.SelectionFlags.LoadedOnly);
            Engine.UnloadAll();
            if (newState.Count > 0)
            {
                string firstGroup = newState[0];
                Engine.LoadGroup(firstGroup);
            }
            return true;
        }
        #endregion

        #region event handlers

        private void simpleButtonFillAuto_Click(object sender, EventArgs e)
        {
            // The native fill runs as a progress job. A false job.result stops here with no report
            // and no update; a return value of 0 counts as success, and any other value is
            // reported as a warning.
            GenericJob<int> job = new GenericJob<int>(() => HF_AutoFill());
            Engine.processingProgress.perform(job, CommonUI.Properties.Resources.HoleFill_HoleFilling, CommonUI.Properties.Resources.HoleFill_HoleFilling_InProgress);
            if (!job.result)
                return;
            if (job.returnValue == 0)
                Report.Info(CommonUI.Properties.Resources.HoleFill_Complete);
            else
                Report.Warning(CommonUI.Properties.Resources.HoleFill_Fail, job.result);

            // FILTER_MESH reaches projectUpdate, which refreshes the buttons and the hole count
            // for the changed mesh.
            EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.FILTER_MESH);
        }

        private void simpleButtonFillSelected_Click(object sender, EventArgs e)
        {
            // Works like the auto fill, but calls HF_SelectedFill, whose result drives the same
            // report and update.
            GenericJob<int> job = new GenericJob<int>(() => HF_SelectedFill());
            Engine.processingProgress.perform(job, CommonUI.Properties.Resources.HoleFill_HoleFilling, CommonUI.Properties.Resources.HoleFill_HoleFilling_InProgress);
            if (!job.result)
                return;
            if (job.returnValue == 0)
                Report.Info(CommonUI.Properties.Resources.HoleFill_Complete);
            else
                Report.Warning(CommonUI.Properties.Resources.HoleFill_Fail, job.result);

            EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.FILTER_MESH);
        }

        private void simpleButtonUndo_Click(object sender, EventArgs e)
        {
            // Undo has no return value to check, and the project update is raised whatever the job
            // outcome.
            GenericJob job = new GenericJob(() => HF_Undo());
            Engine.processingProgress.perform(job, CommonUI.Properties.Resources.HoleFill_HoleFilling, CommonUI.Properties.Resources.HoleFill_Revert + "...");
            EngineHandler.CallProjectUpdate(EngineHandler.ProjectEventState.FILTER_MESH);
        }

        private void tbAutoHoleFilling_EditValueChanged(object sender, EventArgs e)
        {
            // The value, up to 100 as set by the designer, goes to the library at once, so the
            // auto-fill count in updateUI reflects the new tolerance.
            HF_SetTol(tbAutoHoleFilling.Value);
            updateUI();
        }
        #endregion

        #region DLL Import functions
        /// <summary>
        /// All imports use Cdecl. The bool returns use the default marshalling as a 4-byte Win32
        /// BOOL, and the callers shown ignore the result of HF_SetTol.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool HF_SetTol(int tol);

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int HF_AutoFill();

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int HF_SelectedFill();

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern void HF_Undo();

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool HF_IsUndo();

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int HF_NumSelectedBoundariesAuto();

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int HF_NumSelectedBoundaries();

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int HF_NumBoundaries();

        #endregion
    }
}
