namespace AdvanceEngine
{
    internal partial class TB2Manager
    {
        private partial class TB2
        {
            /// <summary>
            /// Routes the images of one camera (index 0 or 1) to the callback. The device callback
            /// that splits each image message between the two cameras is registered with the SDK.
            /// </summary>
            public bool RegisterCallback(int camIdx, CameraCaptureCallback callback)
            {
                camCallbacks[camIdx] = callback;
                return registerCallback(_camCallback);
            }
        }
    }
}
