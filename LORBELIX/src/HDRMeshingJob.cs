/*
 * Merges the images of several single-scan groups into the images of one output scan through the
 * scanner plugin's HDRCombine. The constructor collects the single scan of each input group,
 * skipping groups with any other count, and also the output group's scan. process checks that both
 * were found before calling HDICombineImages.
 */
using System;
using System.Collections.Generic;
using Common;
using PluggableScannerBase;

namespace LORBELIX
{
	#region UI Action

	/// <summary>
	/// This action is responsible for grouping the hdr images for the given
	/// combine process.
	/// </summary>
	internal class HDRMeshingJob : JobBase
	{
		internal List<Scan> scans;
		internal Scan scanOut;

		internal HDRMeshingJob ( List<string> groupNames, string groupOutID )
		{
			this.scans = new List<Scan>();
			foreach ( string groupID in groupNames )
			{
				ScanGroup group = Project.getGroup( groupID );
				if ( group.NumScans != 1 )
					continue;
				Scan scan = group.listScans[0];
				this.scans.Add( scan );
			}

			ScanGroup output = Project.getGroup( groupOutID );
			// scanOut stays null when the output group does not hold exactly one scan, and process
			// reports that case as an error.
			if ( output.NumScans != 1 ) return;
			this.scanOut = output.FirstScan();
		}

		internal bool HDICombineImages ()
		{
			Scan scan1 = this.scans[0];
			var images = new List<List<string>>();
			foreach ( Scan scan in this.scans )
			{
				List<List<string>> scanimages = scan.ScanImageNamesFullPath;
				if ( scanimages == null ) return Common.Report.Error();
				while ( images.Count < scanimages.Count ) images.Add( new List<string>() );
				// Set i gathers set i of every input scan in scan order. With two scans whose set
				// 0 holds three names each, images[0] holds six.
				for ( int i = 0; i < scanimages.Count; i++ ) images[i].AddRange( scanimages[i] );
			}
			if ( images.Count == 0 || images[0].Count == 0 ) return Common.Report.Error( Common.Resources.Errors.NoScanImages );
			List<List<string>> outimages = this.scanOut.ScanImageNamesFullPath;
			// The plugin is picked by the first scan's scanner, and that scan is passed as the
			// reference for every set.
			Plugin p = PluginManagerBase<Plugin>.GetPlugin( scan1.ScannerID );
			if ( p == null ) return Report.Error( Common.Resources.Errors.MeshGenerationFailed );
			for ( int i = 0; i < images.Count; i++ )
			{
				bool ok = p.HDRCombine( scan1, images[i], this.scans.Count, outimages[i] );
				if ( !ok ) return Report.Error( Common.Resources.Errors.MeshGenerationFailed );
			}
			return true;
		}

		public override bool process ()
		{
			if ( this.scans == null || this.scans.Count == 0 || this.scanOut == null )
				return Common.Report.Error( Common.Resources.Errors.Unknown );
			ui.setProgressValue( 0 );
			ui.setText( Common.Resources.Messages.UI_CombiningHDRImages );

			bool ret = this.HDICombineImages();
			if ( !ret ) return false;
			return true;
		}
	}

	#endregion
}
