// Stand-in for Basler.Pylon (camera SDK), camera part: the stream grabber. Started with a grab loop it hands each frame to ImageGrabbed; started without, it keeps
// the frames for RetrieveResult and counts them in the stream's Statistic_Total_Buffer_Count.
using System;
using System.Collections.Generic;

namespace Basler.Pylon
{
    public partial class StreamGrabber
    {
        readonly Camera camera;
        readonly Queue<IGrabResult> buffer = new Queue<IGrabResult>();
        bool loop;
        internal StreamGrabber(Camera camera) { this.camera = camera; }

        public event EventHandler<ImageGrabbedEventArgs> ImageGrabbed;
        public bool IsGrabbing { get; private set; }
        public void Start() { Start(GrabStrategy.OneByOne, GrabLoop.ProvidedByUser); }

        public void Start(GrabStrategy strategy, GrabLoop grabLoop)
        {
            if (!camera.IsOpen)
                throw new InvalidOperationException("The camera is not open.");
            buffer.Clear();
            camera.Parameters.values["Statistic_Total_Buffer_Count"] = 0L;
            loop = grabLoop == GrabLoop.ProvidedByStreamGrabber;
            IsGrabbing = true;
        }

        public void Stop() { IsGrabbing = false; }

        public IGrabResult RetrieveResult(int timeoutMs, TimeoutHandling timeoutHandling)
        {
            if (buffer.Count > 0)
                return buffer.Dequeue();
            if (timeoutHandling == TimeoutHandling.ThrowException)
                throw new TimeoutException("No frame was grabbed.");
            return null;
        }

        internal void Deliver(GrabResult result)
        {
            if (loop)
            {
                ImageGrabbed?.Invoke(this, new ImageGrabbedEventArgs(result));
                return;
            }
            buffer.Enqueue(result);
            camera.Parameters.values["Statistic_Total_Buffer_Count"] = (long)buffer.Count;
        }
    }
}
