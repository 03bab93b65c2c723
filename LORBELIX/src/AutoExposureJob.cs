using Common;
using PluggableScannerBase;

namespace LORBELIX
{
	#region UI Action

	/// <summary>
	///     This action sets the exposure automatically on every enabled scanner
	///     and records whether HDR is recommended by any of them.
	/// </summary>
	internal class AutoExposureJob : JobBase
	{
		public bool HDRIsRecommended;

		internal AutoExposureJob ()
		{
		}

		public override bool abortSupport ()
		{
			return true;
		}

		public override bool process ()
		{
			bool ret = true;
			foreach ( Scanner s in ScannerManager.enabledScannerList )
			{
				// An abort stops before the next scanner, leaving the ones already handled set.
				if ( Common.UIHook.abort ) break;
				bool hdrIsRecommended = false;
				// Each scanner must succeed for the job to succeed, but HDR counts as recommended
				// when any one of them recommends it.
				ret &= s.AutoSetExposure( out hdrIsRecommended );
				HDRIsRecommended |= hdrIsRecommended;
				EngineHandler.CallScannerSettingChanged( s.scannerID );
			}
			return ret;
		}
	}

	#endregion
}
