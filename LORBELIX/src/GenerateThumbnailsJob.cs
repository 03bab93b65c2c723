/*
 * Builds thumbnail bitmaps for each listed group through Project.updateThumbnail and stores them
 * in thumbs in the same order as groups, moving the progress bar forward once per group.
 */
using System.Collections.Generic;
using System.Drawing;
using Common;

namespace LORBELIX
{
	internal class GenerateThumbnailsJob : JobBase
	{
		internal List<string> groups;
		internal List<List<Bitmap>> thumbs = new List<List<Bitmap>>();

		internal GenerateThumbnailsJob ( List<string> _groups )
		{
			groups = _groups;
		}

		public override bool abortSupport ()
		{
			return false;
		}

		public override bool process ()
		{
			if ( groups == null || groups.Count == 0 )
				return Common.Report.Error( Common.Resources.Errors.UI_ThumbnailBadInputParameters );
			this.ui.setText( Common.Resources.Messages.UI_GeneratingThumbnails );
			this.ui.setProgressLimits( 0, groups.Count );

			this.thumbs.Clear();
			for ( int i = 0; i < groups.Count; i++ )
			{
				List<Bitmap> thumb = Project.updateThumbnail( groups[i] );
				this.thumbs.Add( thumb );
				// Progress is set to the loop index, so it reads groups.Count - 1 after the last
				// group.
				ui.setProgressValue( i );
			}
			return true;
		}
	}
}
