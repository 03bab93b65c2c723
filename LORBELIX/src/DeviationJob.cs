/*
 * Computes the deviation of a target group against a reference group using the deviation algorithm
 * chosen in settings, optionally with the sign inverted.
 */
using Common;

namespace LORBELIX
{
	internal class DeviationJob : JobBase
	{
		private string referenceID;
		private string targetID;
        private bool invSign;

        internal DeviationJob(string rID, string tID, bool invSign = false)
		{
			referenceID = rID;
			targetID = tID;
            this.invSign = invSign;
		}
		
		public override bool process()
		{
			ui.setText(Common.Resources.Messages.UI_CalculatingDeviation);
			if (Project.getGroup(referenceID) == null)
			{
				return Report.Error(Common.Resources.Errors.ScanGroupNotFound);
			}
			// The registrator's result is not checked; after a reference group is found, the job
			// returns true.
			Registrator.REG_Deviation(referenceID, targetID, Properties.Settings.Default.Processing_Deviation_SelDevAlg, invSign);
			return true;
		}
	}

}
