/*
 * Lets the user pick up to two points in the primary 3-D view and shows their coordinates and the
 * distance between them. Entering the state hooks Pick to the view's coordinate event; leaving
 * unhooks it and resets the view's measure mode. Picks alternate between a first and a second
 * slot. Clear resets the slots, the labels and the view's point-to-point selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORBELIX
{
    /// <summary>
    /// Coordinate tool mode: each click in the 3-D view picks a point on the loaded scans and shows its coordinates;
    /// the last two picks give a distance.
    /// </summary>
    internal class MeasurementToolCtrl : IProjectState
    {
        readonly Label[] pointLabels = { new Label(), new Label() };
        readonly Label distanceLabel = new Label();
        /// <summary>
        /// The two most recent picked positions as x, y, z arrays; a slot is null until it has been
        /// picked.
        /// </summary>
        readonly float[][] points = new float[2][];
        D3DControl d3dControl;
        /// <summary>
        /// Count of successful picks; its parity decides which slot the next point fills.
        /// </summary>
        int picks;

        internal MeasurementToolCtrl()
        {
            var title = new Label { Text = CommonUI.Properties.Resources.CoOrdinate_Tool_Text, Dock = DockStyle.Top, Height = 60 };
            var clear = new Button { Text = "Clear", Dock = DockStyle.Top };
            clear.Click += (s, e) => Clear();
            // Top-docked controls added later sit above earlier ones, so adding these in reverse
            // shows title, Clear, P1, P2 and distance from the top down.
            foreach (Label label in new[] { distanceLabel, pointLabels[1], pointLabels[0] }) { label.Dock = DockStyle.Top; Controls.Add(label); }
            Controls.Add(clear);
            Controls.Add(title);
            Clear();
        }

        internal override void OnEnterState(Type previousType)
        {
            d3dControl = D3DControl.mPrimaryControl;
            // With no primary view, the state is entered without hooking picks, and OnLeaveState
            // then has nothing to undo.
            if (d3dControl == null) return;
            d3dControl.ClearCoOrdinateEvent();
            d3dControl.measureID = 0;
            d3dControl.CoOrdinateCtrlEvent += Pick;
            d3dControl.setCursor();
        }

        internal override bool OnLeaveState(Type nextType)
        {
            if (d3dControl != null)
            {
                d3dControl.ClearCoOrdinateEvent();
                d3dControl.measureID = -1;
                d3dControl.setCursor();
            }
            return true;
        }

        void Pick(object sender, int x, int y)
        {
            var xyz = new float[3];
            // A click that hits no scan point changes nothing, not even the pick count.
            if (!d3dControl.SelectionPerformPointMeasure(x, y, xyz)) return;
            // Alternates 0, 1, 0, …, so the third pick replaces P1 while P2 stays.
            int i = picks++ % 2;
            points[i] = xyz;
            pointLabels[i].Text = string.Format("P{0}: {1:0.000}, {2:0.000}, {3:0.000}", i + 1, xyz[0], xyz[1], xyz[2]);
            if (points[0] == null || points[1] == null) return;
            // Euclidean distance once both slots are set; for example, (0,0,0) and (3,4,0) give
            // 5.000.
            double dx = points[0][0] - points[1][0], dy = points[0][1] - points[1][1], dz = points[0][2] - points[1][2];
            distanceLabel.Text = string.Format("|P1 P2|: {0:0.000}", Math.Sqrt(dx * dx + dy * dy + dz * dz));
        }

        void Clear()
        {
            picks = 0;
            points[0] = points[1] = null;
            pointLabels[0].Text = "P1: -";
            pointLabels[1].Text = "P2: -";
            distanceLabel.Text = "|P1 P2|: -";
            // d3dControl is still null when the constructor calls this, so the view call is
            // skipped then.
            d3dControl?.SelectionClearP2P();
        }
    }
}
