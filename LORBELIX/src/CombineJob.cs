using System.Collections.Generic;
using Common;

namespace LORBELIX
{
	#region UI Action

	/// <summary>
	///     This action is related to the Merge Scan menu action.  It will perform a merge of the
	///     selected scans.
	/// </summary>
	internal class CombineJob : JobBase
	{
		internal List<string> groupIDs;

		public override bool abortSupport ()
		{
			return true;
		}

		internal CombineJob ( List<string> _groupIDs )
		{
			groupIDs = _groupIDs;
		}

		public override bool process ()
		{
			// Some basic preliminary checks.
			ScanGroup group = null;
			// Every id must name a group with at least one scan; the first one that fails ends the
			// job before anything is combined.
			foreach ( string groupID in groupIDs )
			{
				if ( !string.IsNullOrEmpty( groupID ) )
				{
					group = Project.getGroup( groupID );
					if ( group != null && group.NumScans > 0 )
					{
						continue;
					}
				}

				return Report.Error( Common.Resources.Errors.UI_CombineInvalidInputParameters );
			}

			this.ui.setText( Common.Resources.Messages.UI_CombiningScans );

			if ( !Combine.CombinePerform( groupIDs ) )
			{
				return Report.Error( Common.Resources.Errors.UI_CombineFailed );
			}

			// Markers are combined only when there is exactly one group id.
			if ( groupIDs.Count == 1 )
			{
				Combine.CombineMarkersPerform( groupIDs[0] );
			}

			System.Threading.Thread.Sleep( 100 );
			return true;
		}
	}

	#endregion
}
