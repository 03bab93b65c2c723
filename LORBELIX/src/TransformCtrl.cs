/*
 * Lets the user move and rotate the selected loaded group in the 3D view and keep one
 * transformation matrix for reuse. On entering this state it unloads every loaded group not also
 * returned with the SingleOnly flag, then subscribes to project updates and to the primary view's
 * transform event; leaving the state detaches both. Buttons and text boxes turn typed values into
 * calls on D3DCoordinate, with unparsable text read as 0, and most calls then refresh the centre
 * boxes. The updatingCenterText flag separates those refreshes from user edits, which move the
 * mesh. Point-pick actions set measure ID 2 on the view and attach a handler to
 * CoOrdinateCtrlEvent; the handler detaches itself once the point arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Common;
using Common.Resources;

namespace LORBELIX {

    public partial class TransformCtrl : IProjectState {
        /// <summary>
        /// Holds three float coordinates as plain public fields.
        /// </summary>
        private struct Point3D {
            public Point3D(float xVal, float yVal, float zVal) {
                x = xVal;
                y = yVal;
                z = zVal;
            }
            public float x;
            public float y;
            public float z;
        }

        /// <summary>
        /// The primary D3DControl, captured in OnEnterState; it is null until then, so every use
        /// checks it.
        /// </summary>
        private D3DControl d3dControl;
        /// <summary>
        /// True only while updateCurrentMeshCenterPosition writes the centre boxes, so
        /// textBoxBBcenterXYZ_TextChanged can skip moveMeshTo.
        /// </summary>
        private bool updatingCenterText;

        internal TransformCtrl() {
            InitializeComponent();
            updateUI();

            bool isAvaliable = UI.Exists;
        }

        #region IProjectState Members
        /// <summary>
        /// Sets the scan tree to multi-select over loaded groups and trims the loaded set to the
        /// groups that also meet SingleOnly. CallProjectUpdate runs before projectUpdate is
        /// subscribed, so updateUI is called directly at the end.
        /// </summary>
        internal override void OnEnterState(Type previousType) {
            Properties.Settings.Default._ScanTreeAllowMultiSelect = true;
            Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.LoadedOnly;

            List<string> groupList = Project.getGroups(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.SingleOnly);
            List<string> loadedList = Project.getGroups(Project.SelectionFlags.LoadedOnly);
            // Each loaded group starts marked for unloading and is kept only if the same name
            // appears in groupList. For example, loaded {A, B} with groupList {B} unloads only A.
            if (loadedList.Count > 0) {
                bool[] shouldUnload = new bool[loadedList.Count];
                for (int i = 0; i < shouldUnload.Length; ++i) {
                    shouldUnload[i] = true;
                }
                for (int i = 0; i < loadedList.Count; ++i) {
                    for (int j = 0; j < groupList.Count; ++j) {
                        if (loadedList[i].Equals(groupList[j])) {
                            shouldUnload[i] = false;
                            break;
                        }
                    }
                }
                for (int i = 0; i < shouldUnload.Length; ++i) {
                    if (shouldUnload[i]) {
                        Engine.UnloadGroup(loadedList[i]);
                    }
                }
            }

            d3dControl = D3DControl.mPrimaryControl;
            if (d3dControl != null) {
                d3dControl.CoOrdinateTransformCtrlEvent += LookUp_D3DControl_ClientRotateSlide;
            }
            EngineHandler.CallProjectUpdate();
            EngineHandler.ProjectUpdate += new EngineHandler.ProjectEventHandler(projectUpdate);
            updateUI();
        }
        /// <summary>
        /// Returning false keeps the program in this state when UI.CheckGroupsModified returns
        /// false, and then nothing is unsubscribed.
        /// </summary>
        internal override bool OnLeaveState(Type nextType) {
            if (!UI.CheckGroupsModified(Project.getLoadedGroups())) {
                return false;
            }
            Properties.Settings.Default._ScanTreeAllowFlags = (int)Project.SelectionFlags.None;
            Properties.Settings.Default._ScanTreeAllowMultiSelect = true;
            // Removing a new delegate instance works because delegates with the same target and
            // method compare equal.
            EngineHandler.ProjectUpdate -= new EngineHandler.ProjectEventHandler(projectUpdate);
            if (d3dControl != null) {
                d3dControl.CoOrdinateTransformCtrlEvent -= LookUp_D3DControl_ClientRotateSlide;
            }
            EngineHandler.CallProjectUpdate();
            return true;
        }
        #endregion

        #region UI
        /// <summary>
        /// Point-based and save actions need exactly one loaded group selected. Apply also needs a
        /// saved transform; Clear and the checkbox need only the saved transform.
        /// </summary>
        private void updateUI() {
            Project.nSelected(Project.SelectionFlags.LoadedOnly | Project.SelectionFlags.MeshOnly);
            bool enableMove = isOnlyOneMeshSelected();
            simpleButtonMoveLocalTo.Enabled = enableMove;
            simpleButtonMakeCenter.Enabled = enableMove;
            simpleButtonRotateToAxisByPoint.Enabled = enableMove;
            simpleButtonRotateToAxisByRegion.Enabled = enableMove;

            simpleButtonSaveTransform.Enabled = enableMove;
            simpleButtonApplyTransform.Enabled = enableMove && Project.transformSaved;
            simpleButtonClearTransform.Enabled = Project.transformSaved;
            checkBoxApplySavedTransformInUpcommingScan.Enabled = Project.transformSaved;

            // Setting Checked raises CheckedChanged only on a change, and that handler writes back
            // the same value.
            checkBoxApplySavedTransformInUpcommingScan.Checked = Project.applySavedTransform;
        }
        /// <summary>
        /// Raises ProjectUpdate, which runs projectUpdate and updateUI while this state is
        /// subscribed.
        /// </summary>
        private void enableSaveAllButton() {
            EngineHandler.CallProjectUpdate();
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// updateUI runs on every event, but the centre boxes change only for the four listed
        /// states; other states leave their text as it is.
        /// </summary>
        private void projectUpdate(EngineHandler.ProjectEventState state, bool fullUpdate) {
            updateUI();
            switch (state) {
                case EngineHandler.ProjectEventState.Scanning:
                case EngineHandler.ProjectEventState.InvertNormal:
                case EngineHandler.ProjectEventState.DeleteMarkGroup:
                case EngineHandler.ProjectEventState.NewMark:
                    if (isOnlyOneMeshSelected()) {
                        updateCurrentMeshCenterPosition();
                    }
                    else {
                        resetCurrentMeshCenterPositionTextBox();
                    }
                    break;
            }
        }
        private void simpleButtonMoveLocalTo_Click(object sender, EventArgs e) {
            // Index 3, or -1 with no item chosen, moves nothing, but the project update is still
            // raised.
            switch (comboBoxEditMoveLocal.SelectedIndex) {
                case 0: // local center and mesh center
                    D3DCoordinate.CO_LocalSpacCenterMatcheMeshCenter();
                    break;
                case 1: // local center and bounding box center
                    D3DCoordinate.CO_LocalSpaceCenterMatchBoundingBoxCenter();
                    break;
                case 2: // local center and world coordinate center
                    D3DCoordinate.CO_LocalSpaceCenterMatchWorldCenter();
                    break;
                case 3:
                    break;
            }
            enableSaveAllButton();
        }
        private void setD3DControlMeasureID(int id) {
            if (d3dControl != null) {
                d3dControl.measureID = id;
            }
        }
        /// <summary>
        /// Returns int.MaxValue when no view is attached.
        /// </summary>
        private int getD3DControlMeasureID() {
            if (d3dControl != null) {
                return d3dControl.measureID;
            }
            return int.MaxValue;
        }
        private void resetD3DControlMeasureID() {
            if (d3dControl != null) {
                d3dControl.measureID = -1;
            }
        }
        private void resetD3DControlCoOrdinateEvent() {
            if (d3dControl != null) {
                d3dControl.ClearCoOrdinateEvent();
            }
        }
        /// <summary>
        /// Old coordinate handlers are cleared first, so a second click cannot attach a second
        /// handler. Measure ID 2 is set before the view reports a picked point.
        /// </summary>
        private void simpleButtonMakeCenter_Click(object sender, EventArgs e) {
            if (d3dControl != null) {
                resetD3DControlCoOrdinateEvent();
                setD3DControlMeasureID(2);
                d3dControl.CoOrdinateCtrlEvent += selectedPointToMeshCenter;
            }
        }
        /// <summary>
        /// Runs once per pick: it detaches itself first, then moves the mesh centre to the screen
        /// point (x, y) and restores measure ID -1.
        /// </summary>
        private void selectedPointToMeshCenter(object sender, int x, int y) {
            resetD3DControlCoOrdinateEvent();
            D3DCoordinate.CO_SelectedPointToMeshCenter(x, y);
            resetD3DControlMeasureID();
            enableSaveAllButton();
        }
        private void simpleButtonRotateToAxisByPoint_Click(object sender, EventArgs e) {
            if (d3dControl != null) {
                resetD3DControlCoOrdinateEvent();
                setD3DControlMeasureID(2);
                d3dControl.CoOrdinateCtrlEvent += selectedPointToMakeAxis;
            }
        }
        /// <summary>
        /// Unlike the point variant, this sets no measure ID and works on the current selection at
        /// once.
        /// </summary>
        private void simpleButtonRotateToAxisByRegion_Click(object sender, EventArgs e) {
            if (d3dControl != null) {
                resetD3DControlCoOrdinateEvent();
                selectedRegionToMakeAxis();
            }
        }
        /// <summary>
        /// The axis comes from comboBoxEditAxis at the moment the point arrives, not when the
        /// button was clicked.
        /// </summary>
        private void selectedPointToMakeAxis(object sender, int x, int y) {
            resetD3DControlCoOrdinateEvent();
            int axis = comboBoxEditAxis.SelectedIndex;
            D3DCoordinate.CO_SelectedPointToMakeAxis(axis, x, y);
            resetD3DControlMeasureID();
            enableSaveAllButton();
        }
        /// <summary>
        /// Fewer or more than one selected loaded group reports an error and returns before the
        /// measure ID is reset. A false result from D3DCoordinate reports an error but still resets
        /// and raises the project update.
        /// </summary>
        private void selectedRegionToMakeAxis() {
            resetD3DControlCoOrdinateEvent();
            int axis = comboBoxEditAxis.SelectedIndex;

            List<string> list = Project.getSelectedLoadedGroups();
            if (list.Count != 1) {
                Report.Error(Warnings.CoOrdinate_PleaseSelectMesh);
                return;
            }
            if (!D3DCoordinate.CO_SelectedRegionToMakeAxis(axis, list[0])) {
                Report.Error(Warnings.CoOrdinate_SelectionRequired);
            }
            resetD3DControlMeasureID();
            enableSaveAllButton();
        }

        /// <summary>
        /// Also clears the view's point-to-point selection.
        /// </summary>
        private void clearCoOrdinateFunction() {
            resetD3DControlCoOrdinateEvent();
            resetD3DControlMeasureID();
            d3dControl.SelectionClearP2P();
        }
        /// <summary>
        /// The parent panel's TabIndex picks the action: 0–2 rotate and 3–5 translate, and index %
        /// 3 gives the axis. The button's own TabIndex, 0 or 2, gives the sign. For example, panel
        /// TabIndex 4 with button TabIndex 2 translates along Y by +value.
        /// </summary>
        private void RotateTranslateButton_Click(object sender, EventArgs e) {
            Button button = sender as Button;
            Panel parentPanel = button.Parent as Panel;
            int index = button.Parent.TabIndex;
            int tabIndex = button.TabIndex;

            bool tabIndexIsZero = (tabIndex == 0);
            // A button with TabIndex 0 searches forward for its panel's text box and any other
            // button searches backward, so the box must sit between the two buttons in tab order.
            TextBox textBox = parentPanel.GetNextControl(button, tabIndexIsZero) as TextBox;

            string textString = textBox.Text;
            // An empty box, or text such as "." or "-" that passed the key filter, counts as 0.
            float value = parseOrZero(textString);

            bool clickRotateButton = true;
            if (index >= 3) {
                clickRotateButton = false;
            }
            index = index % 3;
            switch (index) {
                case 0:
                    rotateOrTranslateButtonClick(clickRotateButton, tabIndex, AXIS.X_AXIS, value);
                    break;
                case 1:
                    rotateOrTranslateButtonClick(clickRotateButton, tabIndex, AXIS.Y_AXIS, value);
                    break;
                case 2:
                    rotateOrTranslateButtonClick(clickRotateButton, tabIndex, AXIS.Z_AXIS, value);
                    break;
            }
        }
        enum AXIS {
            X_AXIS = 0,
            Y_AXIS,
            Z_AXIS,
        }
        /// <summary>
        /// Button index 0 applies -value and 2 applies +value; any other index does nothing.
        /// </summary>
        private void rotateOrTranslateButtonClick(bool clickRotateButton, int buttonIndex, AXIS axis, float value) {
            int axisInt = (int)axis;
            if (clickRotateButton) {
                switch (buttonIndex) {
                    case 0: rotate(axisInt, -value); break;
                        case 2: rotate(axisInt, +value); break;
                }
            }
            else {
                switch (buttonIndex) {
                    case 0: translateWithAxis(axisInt, -value); break;
                    case 2: translateWithAxis(axisInt, +value); break;
                }
            }
        }
        /// <summary>
        /// All three offsets go into one translate call, so the centre boxes refresh once.
        /// </summary>
        private void simpleButtonTranslate_Click(object sender, EventArgs e) {
            string text_tX = textBoxTX.Text;
            string text_tY = textBoxTY.Text;
            string text_tZ = textBoxTZ.Text;
            float tX = parseOrZero(text_tX);
            float tY = parseOrZero(text_tY);
            float tZ = parseOrZero(text_tZ);
            translate(tX, tY, tZ);
        }
        /// <summary>
        /// Uses the current culture. For example, "2.5" gives 2.5, while "", "." or "-" give 0.
        /// </summary>
        private static float parseOrZero(string text) {
            float value;
            return float.TryParse(text, out value) ? value : 0;
        }
        /// <summary>
        /// The three rotations run one after another in X, Y, Z order, and each takes degrees
        /// converted to radians. Unlike rotate, this does not refresh the centre boxes.
        /// </summary>
        private void simpleButtonRotate_Click(object sender, EventArgs e) {
            string text_rX = textBoxRX.Text;
            string text_rY = textBoxRY.Text;
            string text_rZ = textBoxRZ.Text;
            float rX = parseOrZero(text_rX);
            float rY = parseOrZero(text_rY);
            float rZ = parseOrZero(text_rZ);
            D3DCoordinate.CO_RotateGroupMatrix(0, degreeToRadian(rX));
            D3DCoordinate.CO_RotateGroupMatrix(1, degreeToRadian(rY));
            D3DCoordinate.CO_RotateGroupMatrix(2, degreeToRadian(rZ));
        }
        /// <summary>
        /// Accepts digits, '.', '-' and control keys. The checks look only at the text before the
        /// key and ignore the caret: '.' is refused in an empty box or one that already has a dot,
        /// and '-' only goes into an empty box. For example, "12" then '.' gives "12.", but '-'
        /// after "5" is dropped.
        /// </summary>
        private void onlyAllowNumberPlusMinus_KeyPress(object sender, KeyPressEventArgs e) {
            if (!(char.IsDigit(e.KeyChar) || (e.KeyChar == '.') || (e.KeyChar == '-') || char.IsControl(e.KeyChar)))
                e.Handled = true;
            string text = (sender as TextBox).Text;
            if (e.KeyChar == '.') {
                if (text.Length == 0 || text.Contains('.'))
                    e.Handled = true;
            }
            if (e.KeyChar == '-') {
                if (text.Length != 0)
                    e.Handled = true;
            }
        }
        /// <summary>
        /// Same filter without '-'. Rotation and translation amounts are typed as magnitudes, and
        /// the left or right button sets the sign.
        /// </summary>
        private void onlyAllowNumberPlus_KeyPress(object sender, KeyPressEventArgs e) {
            if (!(char.IsDigit(e.KeyChar) || (e.KeyChar == '.') || char.IsControl(e.KeyChar)))
                e.Handled = true;
            string text = (sender as TextBox).Text;
            if (e.KeyChar == '.') {
                if (text.Length == 0 || text.Contains('.'))
                    e.Handled = true;
            }
        }
        #endregion

        #region GraphicLogic
        /// <summary>
        /// The centre boxes are rewritten after the move, which does not trigger moveMeshTo because
        /// of updatingCenterText.
        /// </summary>
        private void translate(float x, float y, float z) {
            D3DCoordinate.CO_TranslateGroupMatrix(x, y, z);
            updateCurrentMeshCenterPosition();
        }
        /// <summary>
        /// Axis 0, 1 or 2 puts the distance on x, y or z; any other value moves nothing.
        /// </summary>
        private void translateWithAxis(int axis, float distance) {
            switch (axis) {
                case 0: translate(distance, 0, 0); break;
                case 1: translate(0, distance, 0); break;
                case 2: translate(0, 0, distance); break;
            }
        }
        private void rotate(int axis, float degree) {
            D3DCoordinate.CO_RotateGroupMatrix(axis, degreeToRadian(degree));
            updateCurrentMeshCenterPosition();
        }
        /// <summary>
        /// For example, 90 degrees gives about 1.5708 radians.
        /// </summary>
        private float degreeToRadian(float degree) {
            return (float)(degree * Math.PI / 180.0);
        }

        #endregion

        #region UI_Logic
        private void updateCurrentMeshCenterPosition() {
            float[] point = new float[3];
            D3DCoordinate.CO_GetCurrentMeshCenterPoint(point);
            // Two decimals are shown, so 1.5 reads "1.50". The flag keeps TextChanged from
            // moving the mesh while the boxes are refreshed here.
            updatingCenterText = true;
            try {
                textBoxBBcenterX.Text = string.Format("{0:0.00}", point[0]);
                textBoxBBcenterY.Text = string.Format("{0:0.00}", point[1]);
                textBoxBBcenterZ.Text = string.Format("{0:0.00}", point[2]);
            }
            finally {
                updatingCenterText = false;
            }
            
            // The enable state uses all selected groups, not only loaded ones, and is left
            // unchanged unless exactly one is selected; locked groups make the boxes read-only.
            List<string> list = Project.getSelectedGroups();
            if (list.Count != 1) {
                return;
            }
            textBoxBBcenterX.Enabled = !Project.isLocked(list[0]);
            textBoxBBcenterY.Enabled = !Project.isLocked(list[0]);
            textBoxBBcenterZ.Enabled = !Project.isLocked(list[0]);
        }
        /// <summary>
        /// Nothing sets updatingCenterText here, so each box that changes to empty raises
        /// TextChanged, and moveMeshTo runs with 0 for every empty box.
        /// </summary>
        private void resetCurrentMeshCenterPositionTextBox() {
            textBoxBBcenterX.Text = "";
            textBoxBBcenterY.Text = "";
            textBoxBBcenterZ.Text = "";
        }
        /// <summary>
        /// Runs on every text change of any centre box outside a centre refresh, so partial input such as "-" or an empty
        /// box moves the mesh using 0 for that coordinate.
        /// </summary>
        private void moveMeshTo() {
            // Convert.ToSingle uses the current culture. Any text it rejects, such as "-" or "1.",
            // falls back to 0, so a failed box never stops the move.
            string text_BBcenterX = textBoxBBcenterX.Text;
            string text_BBcenterY = textBoxBBcenterY.Text;
            string text_BBcenterZ = textBoxBBcenterZ.Text;
            float BBcenterX;
            try {
                BBcenterX = string.IsNullOrEmpty(text_BBcenterX) ? 0 : Convert.ToSingle(text_BBcenterX);
            }
            catch (Exception) {
                BBcenterX = 0;
            }

            float BBcenterY;
            try {
                BBcenterY = string.IsNullOrEmpty(text_BBcenterY) ? 0 : Convert.ToSingle(text_BBcenterY);
            }
            catch (Exception) {
                BBcenterY = 0;
            }

            float BBcenterZ;
            try {
                BBcenterZ = string.IsNullOrEmpty(text_BBcenterZ) ? 0 : Convert.ToSingle(text_BBcenterZ);
            }
            catch (Exception) {
                BBcenterZ = 0;
            }
            D3DCoordinate.CO_TranslateMesh(BBcenterX, BBcenterY, BBcenterZ, true);
        }
        #endregion

        /// <summary>
        /// Stores the matrix of the one selected loaded group in Project. updateUI then enables
        /// Apply, Clear and the checkbox.
        /// </summary>
        private void simpleButtonSaveTransform_Click(object sender, EventArgs e) {
            if (isOnlyOneMeshSelected()) {
                Project.SavedMatrix = Engine.GetTransformation(getSelectedOnlyOneMeshGroupID());
                Project.transformSaved = true;
                updateUI();
            }
        }
        private void simpleButtonApplyTransform_Click(object sender, EventArgs e) {
            // The flag is checked again because the button state can lag behind
            // Project.transformSaved.
            if (!Project.transformSaved) {
                return;
            }
            if (isOnlyOneMeshSelected()) {
                Engine.SetTransformation(getSelectedOnlyOneMeshGroupID(), Project.SavedMatrix);
                updateCurrentMeshCenterPosition();
            }
        }
        /// <summary>
        /// Only the flag is cleared; Project.SavedMatrix and Project.applySavedTransform keep their
        /// values.
        /// </summary>
        private void simpleButtonClearTransform_Click(object sender, EventArgs e) {
            Project.transformSaved = false;
            updateUI();
        }

        private void textBoxBBcenterXYZ_KeyUp(object sender, KeyEventArgs e) {
        }
        /// <summary>
        /// Skipped during programmatic refreshes, so only user edits move the mesh.
        /// </summary>
        private void textBoxBBcenterXYZ_TextChanged(object sender, EventArgs e) {
            if (updatingCenterText) {
                return;
            }
            moveMeshTo();
        }

        /// <summary>
        /// Handler for the view's CoOrdinateTransformCtrlEvent, attached in OnEnterState. It counts
        /// all selected groups with no flags and refreshes the boxes only when exactly one is
        /// selected.
        /// </summary>
        public void LookUp_D3DControl_ClientRotateSlide() {
            int selectedCount = Project.nSelected();
            if (selectedCount == 1) {
                updateCurrentMeshCenterPosition();
            }
        }

        #region get
        /// <summary>
        /// Counts selected groups with only the LoadedOnly flag, so any single loaded group passes,
        /// not just a mesh.
        /// </summary>
        private bool isOnlyOneMeshSelected() {
            return 1 == Project.nSelected(Project.SelectionFlags.LoadedOnly);
        }
        /// <summary>
        /// Callers check isOnlyOneMeshSelected first; on an empty list, ElementAt(0) throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string getSelectedOnlyOneMeshGroupID() {
            return Project.getSelectedLoadedGroups().ElementAt<string>(0);
        }
        #endregion

        #region ApplyTransformInUpcommingScan
        /// <summary>
        /// Mirrors the checkbox into Project.applySavedTransform, which updateUI reads back.
        /// </summary>
        private void checkBoxApplySavedTransformInUpcommingScan_CheckedChanged(object sender, EventArgs e) {
            Project.applySavedTransform = checkBoxApplySavedTransformInUpcommingScan.Checked;
        }
        #endregion

        private void buttonResetTranslation_Click(object sender, EventArgs e) {
            D3DCoordinate.CO_ResetTranslation();
            updateCurrentMeshCenterPosition();
        }
        /// <summary>
        /// Unlike resetting translation, this does not refresh the centre boxes.
        /// </summary>
        private void buttonResetRotation_Click(object sender, EventArgs e) {
            D3DCoordinate.CO_ResetRotation();
        }
    }
}
