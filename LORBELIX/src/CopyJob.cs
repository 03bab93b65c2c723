/*
 * Copies each source scan group under a suffix and collects the IDs of the copies it made. process
 * rejects a null or empty source list, then calls Project.CopyGroup once for each source, passing
 * whether two or more groups are being copied.
 */
using System.Collections.Generic;
using Common;

namespace LORBELIX
{
	#region UI Action

	/// <summary>
	///     This action represents the copy groups dialog box.
	/// </summary>
	internal class CopyJob : JobBase
	{
		internal List<string> sGroups;
		/// <summary>
		/// Rebuilt on every process run and holds target IDs only for copies that succeeded, so it
		/// can be shorter than sGroups and its indices need not line up with it.
		/// </summary>
		internal List<string> tGroups = new List<string>();
		internal string suffix;

		internal CopyJob ( List<string> _sGroups, string _suffix )
		{
			this.sGroups = _sGroups;
			this.suffix = _suffix;
		}

		internal CopyJob ( string _sGroup, string _suffix ) : this( new List<string>() {_sGroup}, _suffix ) { }

		public override bool abortSupport ()
		{
			return false;
		}

		public override bool process ()
		{
			if ( sGroups == null || sGroups.Count == 0 )
				return Common.Report.Error( Common.Resources.Errors.UI_CopyScansInvalidParameters );

			ui.setText( Common.Resources.Messages.UI_CopyingScans );
			tGroups.Clear();
			string tGroup;

			bool ret = true;
			bool doubleGroup = sGroups.Count >= 2;
			foreach ( string id in sGroups )
			{
				bool r = Project.CopyGroup( id, suffix, out tGroup, doubleGroup );
				ret &= r;
				if ( r )
					tGroups.Add( tGroup );
			}
			return ret;
		}
	}

	#endregion
}
