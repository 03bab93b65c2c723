// Stand-in for the Canon SDK's helper process (a host program, not rebuilt): the SDK stand-in runs
// inside this process, so there is nothing to start or stop.
namespace AdvanceEngine
{
	/// <summary>
	/// The helper process that hosts the Canon SDK beside the program. Launch and Terminate pair
	/// up around EdsInitializeSDK and EdsTerminateSDK.
	/// </summary>
	internal static class CanonProxyService
	{
		internal static class Server
		{
			internal static void Launch() { }

			internal static void Terminate() { }
		}
	}
}
