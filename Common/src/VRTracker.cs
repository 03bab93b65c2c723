/*
 * Uses OpenVR to find a generic tracker and passes its pose to the native viewer library. Init
 * creates the single instance in m_VRTracker, and Connect must succeed on it first. Until then
 * Connected and UpdatePoses return false, because m_pCVRSystem is still null. UpdatePoses sends
 * the first generic tracker's latest compositor pose to the native side. GetRecentPose reads a
 * stored pose back into a 16-element array. ShutDown disconnects the instance and clears it.
 */
using System.Runtime.InteropServices;
using Valve.VR;

namespace Common
{
    public class VRTracker
    {
        /// <summary>
        /// The native library that every import in this class binds to.
        /// </summary>
        private const string SLPDLLNAME = "LORBELIX3DViewer.dll";

        /// <summary>
        /// Created by Init and cleared by ShutDown; IsValid checks it before use.
        /// </summary>
        public static VRTracker m_VRTracker = null;
        /// <summary>
        /// Set only by a successful Connect and cleared by a failed Connect or by Disconnect; null
        /// means not connected.
        /// </summary>
        private CVRSystem m_pCVRSystem = null;
        

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool VR_EnableTracker(bool show);
        /// <summary>
        /// Parameters are grouped by index remainder mod 4: m0, m4, m8 come first, then m1, m5, m9,
        /// and so on up to m3, m7, m11.
        /// </summary>
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool VR_UpdateTrackerPose(
                                float m0, float m4, float m8
                              , float m1, float m5, float m9
                              , float m2, float m6, float m10
                              , float m3, float m7, float m11
                              );
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool VR_GetTrackerPose(
                            ref double m0, ref double m4, ref double m8
                          , ref double m1, ref double m5, ref double m9
                          , ref double m2, ref double m6, ref double m10
                          , ref double m3, ref double m7, ref double m11
                          );

        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool VR_StoreRelativePose();
        [DllImport(SLPDLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool VR_StoreCoOrdinateTransform(int coordinateEntityId);

        public static bool Init()
        {
            m_VRTracker = new VRTracker();
            return true;
        }

        public static bool ShutDown()
        {
            if (m_VRTracker != null)
                m_VRTracker.Disconnect();
            m_VRTracker = null;
            return true;
        }

        public static bool IsValid()
        {
            if (m_VRTracker != null && m_VRTracker.Connected())
                return true;
            return false;
        }

        /// <summary>
        /// Private, so instances come only from Init.
        /// </summary>
        private VRTracker()
        {
        }

        public bool Connect()
        {
            // check runtime
            if (!OpenVR.IsRuntimeInstalled())
                return false;

            EVRInitError err = EVRInitError.Unknown;
            // Starts OpenVR as a scene application; any error other than None leaves the object
            // disconnected.
            m_pCVRSystem = OpenVR.Init(ref err, EVRApplicationType.VRApplication_Scene);
            if (err != EVRInitError.None)
            {
                m_pCVRSystem = null;
                return false;
            }

            return true;
        }

        public bool Disconnect()
        {
            // Cleared before OpenVR shuts down, so Connected and UpdatePoses return false
            // afterwards.
            m_pCVRSystem = null;
            OpenVR.Shutdown();

            return true;
        }

        public bool Connected()
        {
            if (m_pCVRSystem == null)
                return false;

            // Returns true as soon as any device slot reports a generic tracker; pose validity is
            // not checked here.
            for (uint ii = 0; ii < OpenVR.k_unMaxTrackedDeviceCount; ii++)
            {
                ETrackedDeviceClass deviceClass = m_pCVRSystem.GetTrackedDeviceClass(ii);
                if (deviceClass == ETrackedDeviceClass.GenericTracker)
                {
                    return true;
                }
            }

            return false;
        }

        public bool UpdatePoses()
        {
            if (m_pCVRSystem == null)
                return false;

            TrackedDevicePose_t[] pRenderPoseArray = new TrackedDevicePose_t[OpenVR.k_unMaxTrackedDeviceCount];
            TrackedDevicePose_t[] pGamePoseArray = new TrackedDevicePose_t[OpenVR.k_unMaxTrackedDeviceCount];
            // Fills both arrays with the latest poses; only the render poses are read below.
            OpenVR.Compositor.GetLastPoses(pRenderPoseArray, pGamePoseArray);
            var universeOrigin = OpenVR.Compositor.GetTrackingSpace();

            for (uint id = 0; id < OpenVR.k_unMaxTrackedDeviceCount; id++)
            {
                ETrackedDeviceClass deviceClass = m_pCVRSystem.GetTrackedDeviceClass(id);
                if (deviceClass == ETrackedDeviceClass.GenericTracker)
                {
                    TrackedDevicePose_t pose = pRenderPoseArray[id];

                    // The break ends the whole scan, so an invalid or non-running first tracker
                    // makes the method return false without trying later ones.
                    if (pose.bPoseIsValid == false)
                        break;

                    if (pose.eTrackingResult != ETrackingResult.Running_OK)
                        break;

                    // Passes the tracker's device-to-tracking matrix to the native library in the
                    // grouped order the import declares.
                    VR_UpdateTrackerPose(
                        pose.mDeviceToAbsoluteTracking.m0, pose.mDeviceToAbsoluteTracking.m4, pose.mDeviceToAbsoluteTracking.m8,
                        pose.mDeviceToAbsoluteTracking.m1, pose.mDeviceToAbsoluteTracking.m5, pose.mDeviceToAbsoluteTracking.m9,
                        pose.mDeviceToAbsoluteTracking.m2, pose.mDeviceToAbsoluteTracking.m6, pose.mDeviceToAbsoluteTracking.m10,
                        pose.mDeviceToAbsoluteTracking.m3, pose.mDeviceToAbsoluteTracking.m7, pose.mDeviceToAbsoluteTracking.m11);
					return true;
                }
            }

            return false;
        }

        /// <summary>
        /// mx needs at least 16 entries; it receives the stored pose as a 4x4 matrix.
        /// </summary>
        public bool GetRecentPose(ref double[] mx)
        {
            // bottom row of matrix for this coordinate system should always be zero apart from the very final entry
            mx[3] = mx[7] = mx[11] = 0;
            mx[15] = 1;

            // Native values land in indices 0-2, 4-6, 8-10 and 12-14, so the last three parameters
            // (m3, m7, m11) fill 12-14; the native result is returned unchanged.
            return VR_GetTrackerPose(
                ref mx[ 0], ref mx[ 1], ref mx[ 2],
                ref mx[ 4], ref mx[ 5], ref mx[ 6],
                ref mx[ 8], ref mx[ 9], ref mx[10],
                ref mx[12], ref mx[13], ref mx[14]);
        }

        public bool ShowTracker(bool show)
        {
            return VR_EnableTracker(show);
        }

        /// <summary>
        /// Asks the native library to store the current relative pose and returns its result.
        /// </summary>
        public bool TrackerRecenter()
        {
            return VR_StoreRelativePose();
        }

		public bool StoreCoOrdinateTransform(int coordinateId)
		{
			return VR_StoreCoOrdinateTransform(coordinateId);
		}
	}
}
