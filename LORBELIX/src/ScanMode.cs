namespace LORBELIX
{
    /// <summary>Index of each choice in ScanSetupCtrl's scan mode radio group; INVALID is the index when nothing is chosen.</summary>
    internal enum ScanMode
    {
        SCAN_MODE_INVALID = -1,
        SCAN_MODE_SCANNER = 0,
        SCAN_MODE_HANDHELD = 1,
    }
}
