namespace CommonUI
{
    /// <summary>
    /// The part of a BroadRangeTrackBar under a point: its two thumbs and its plus and minus buttons.
    /// </summary>
    public enum BroadRangeHitTest
    {
        None = 0,
        ZoomMinThumb,
        ZoomMaxThumb,
        ZoomInButton,
        ZoomOutButton,
        /// <summary>Name the Gocator settings control uses for the min thumb.</summary>
        Minimum = ZoomMinThumb
    }
}
