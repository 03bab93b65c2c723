/*
 * Exports each chosen scan group to a file in an output directory: the mesh, or the markers when
 * the extension is .txt. process first checks each group and loads the ones not yet loaded, noting
 * which were loaded already. It then exports every accepted group and unloads only the groups it
 * loaded itself. Each export path, or null on failure, is added to ExportedFiles, and reports
 * raised during the run go through a Report.Quiet scope.
 */
using System.Collections.Generic;
using System.IO;
using Common;
using PluggableScannerBase;

namespace LORBELIX
{
	#region UI Action

	/// <summary>
	///     This action is responsible for exporting the mesh / textures from the
	///     selected groups to an output directory.  For each group the export is
	///     taken care of by exportMesh or exportMarkers.
	/// </summary>
	internal class ExportJob : JobBase
	{
		private List<string> groupList;
		private string outputDir;
		private string ext;
		internal List<string> ExportedFiles = new List<string>();

		internal ExportJob ( List<string> _groupList, string _outputDir, string _ext )
		{
			groupList = _groupList;
			outputDir = _outputDir;
			ext = _ext;
			// Normalizes the extension so that "TXT" becomes ".txt", which keeps the ".txt" test
			// and the built file names in one form.
			if ( ext[0] != '.' )
				ext = "." + ext;
			ext = ext.ToLower();
		}

		public override bool abortSupport ()
		{
			return false;
		}

		public override bool process ()
		{
			ui.setCaption( Common.Resources.Messages.UI_Export );
			ExportedFiles.Clear();
			bool isText = ext == ".txt";
			using ( new Common.Report.Quiet() )
			{
				if ( groupList.Count == 0 )
					return Common.Report.Error( Common.Resources.Errors.NoScansLoaded );

				Dictionary<string, bool> loadStatusMap = new Dictionary<string, bool>();
				foreach ( string id in groupList )
				{
					ScanGroup g = Project.getGroup( id );
					if ( g != null && !loadStatusMap.ContainsKey( id ) )
					{
						// Mesh export needs exactly one scan in the group, while marker export
						// accepts any count here.
						if ( !isText && g.NumScans != 1 )
						{
							Common.Report.Error( string.Format( Common.Resources.Errors.UI_ExportGroupScanFail, g.alias ) );
							continue;
						}

						bool isLoaded = Project.isLoaded( id );
						if ( !isLoaded && !Project.loadGroup( id ) )
						{
							Common.Report.Error( string.Format( Common.Resources.Errors.UI_ExportUnloadedScanFail, g.alias ) );
							continue;
						}

						// Keying by ID also drops duplicate IDs. The stored flag records whether
						// the group was loaded before this job, so the job unloads only the groups
						// it loaded.
						loadStatusMap.Add( id, isLoaded );
					}
				}

				// A null, rejected, unloadable or repeated ID leaves the map smaller than
				// groupList, so the result starts as false. For example, three IDs with one
				// duplicate give two entries.
				bool ret = loadStatusMap.Count == groupList.Count;
				foreach ( KeyValuePair<string, bool> kv in loadStatusMap )
				{
					string id = kv.Key;
					bool isLoaded = kv.Value;
					string response = isText ? this.exportMarkers( id ) : this.exportMesh( id );

					if ( !isLoaded )
						Project.unloadGroup( id );

					ExportedFiles.Add( response );
					if ( response == null )
						ret = false;
				}
				return ret;
			}
		}

		/// <summary>
		/// Returns outputDir/defaultName+ext, or the first free numbered variant. If "Scan.txt"
		/// exists it tries "Scan(1).txt", then "Scan(2).txt", and so on.
		/// </summary>
		internal string generateNewName ( string defaultName, string outputDir )
		{
			int i = 1;
			string path = System.IO.Path.Combine( outputDir, defaultName + ext );
			while ( System.IO.File.Exists( path ) )
			{
				path = System.IO.Path.Combine( outputDir, defaultName + "(" + i.ToString() + ")" + ext );
				++i;
			}
			return path;
		}

		internal string exportMesh ( string gid )
		{
			ScanGroup g = Project.getGroup( gid );

			this.ui.setText( string.Format( Common.Resources.Messages.UI_Exporting, g.alias ) );

			string name = Utility.GetValidFileName( g.alias );
			string path = this.generateNewName( name, outputDir );

			if ( g.NumScans == 0 )
			{
				Common.Report.Error( Common.Resources.Errors.NoScansLoaded );
				return null;
			}

			Scan test = g.FirstScan();
			string texture = test.GetAnyTextureFullName ?? string.Empty;

			if ( !Project.exportGroup( g.Name, path, texture ) )
			{
				Common.Report.Error( Common.Resources.Errors.SaveError, path );
				return null;
			}
			return path;
		}

		internal string exportMarkers ( string gid )
		{
			ScanGroup g = Project.getGroup( gid );
			this.ui.setText( string.Format( Common.Resources.Messages.UI_ExportingMarkers, g.alias ) );
			string name = Utility.GetValidFileName( g.alias ) + " Markers ";
			string path = this.generateNewName( name, outputDir );

			if ( g.NumScans == 0 )
			{
				Common.Report.Error( Common.Resources.Errors.NoScansLoaded );
				return null;
			}

			if ( !Project.exportMarkers( g.Name, path ) )
			{
				Common.Report.Error( Common.Resources.Errors.SaveError, path );
				return null;
			}
			return path;
		}
	}

	#endregion
}
