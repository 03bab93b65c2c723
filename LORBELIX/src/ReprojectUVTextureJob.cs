/*
 * Builds a UV texture for one single-scan target group by reprojecting images from source groups.
 * Each source group must be non-empty and come from a single plugin. The target mesh is
 * parametrized in place to give it UVs. Per-scan arrays from the project and a matching
 * transform-path list are then passed to the first source scan's plugin, which performs the
 * reprojection if it supports it.
 */
using System.Collections.Generic;
using System.Drawing;
using Common;

namespace LORBELIX
{
	internal class ReprojectUVTextureJob : JobBase
	{
		List<string> sourceIDs;
		string targetID;
		Size txtSize;
		
		internal ReprojectUVTextureJob(List<string> _referenceIDs, string _targetID, Size _txtSize)
		{
			sourceIDs = _referenceIDs;
			targetID = _targetID;
			txtSize = _txtSize;
		}

		public override bool abortSupport()
		{
			return false;
		}

		public override bool process()
		{
			ui.setText(Common.Resources.Messages.UI_GeneratingTexture);

			foreach (var id in sourceIDs)
			{
				var group = Project.getGroup(id);
				if (group == null || group.NumScans == 0)
				{
					return Report.Error(string.Format(Common.Resources.Errors.EmptyScan, id));
				}

				if (!group.IsAllSamePlugin())
				{
					return Report.Error(Common.Resources.Errors.ReprojectDifferentScannerTypes);
				}
			}

			var target = Project.getGroup(targetID);
			if (target == null || target.NumScans != 1)
			{
				return Report.Error(string.Format(Common.Resources.Errors.SingleScanRequired, targetID));
			}

			var target_scan = target.listScans[0];

			// Get data of all scans
			string[] 
				transformList, scanTransform, scannedImageFNames, imageExtensions,
				groups_ID, scannedImageTyp, textureProps, texturePaths;

			// Each output array holds one entry per scan across all source groups, in the same
			// order that the loop below walks them.
			Project.prepGroupData(sourceIDs,
				out transformList, out scanTransform, out scannedImageFNames, out imageExtensions,
				out groups_ID, out scannedImageTyp, out textureProps, out texturePaths);

			string[] txtPathList = new string[scannedImageFNames.Length];
			// Assign final image path
			int index = 0;
			// Fills one slot per scan: the owning group's transform file. A scan without a texture
			// has its texture path cleared to null, so the plugin can tell it apart.
			foreach (var id in sourceIDs)
			{
				var group = Project.getGroup(id);
				for (int s = 0; s < group.NumScans; ++s)
				{
					txtPathList[index] = group.TransformFileFullName;
					if (group.listScans[s].IsTexture())
					{
						index += 1;
					}
					else
					{
						texturePaths[index] = null;
						index += 1;
					}
				}
			}

			// If the scan count differs from the array length, the per-scan arrays are out of step
			// and the job stops without a message.
			if (scannedImageFNames.Length != index)
			{ return false; }

			// Input and output are the same file, so the target mesh is overwritten with its
			// parametrized version.
			if (!Parametrize.PAR_Parametrize(target_scan.MeshFileFullName, target_scan.MeshFileFullName))
			{
				return Report.Error(Common.Resources.Errors.GenerateUVFail, target.alias);
			}

			// The plugin is taken from the first source's first scan; mixed plugins inside one
			// group were already rejected above.
			var plugin = Common.PluginManagerBase<PluggableScannerBase.Plugin>.GetPlugin(Project.getGroup(sourceIDs[0]).FirstScan().ScannerID);

			if (plugin.SupportReprojectUVTexture())
			{
				return plugin.ReprojectUVTexture(
							groups_ID, groups_ID.Length,
							txtPathList,
							scannedImageFNames,
							target_scan.MeshFileFullName,
							target.TransformFileFullName, 
							target_scan.TransformFileFullName,
							imageExtensions,
							textureProps,
							target_scan.scaleFXYZ[0],
							target_scan.scaleFXYZ[1],
							target_scan.scaleFXYZ[2],
							txtSize.Height, txtSize.Width,
							target.FirstScan().textureImageFullName);
			}

			return false;
		}
	}
}
