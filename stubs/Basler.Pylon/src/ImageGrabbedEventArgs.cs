// Stand-in for Basler.Pylon (camera SDK), camera part: the frame handed to ImageGrabbed.
using System;

namespace Basler.Pylon
{
    public partial class ImageGrabbedEventArgs : EventArgs
    {
        public ImageGrabbedEventArgs(IGrabResult result) { GrabResult = result; }
        public IGrabResult GrabResult { get; }
    }
}
