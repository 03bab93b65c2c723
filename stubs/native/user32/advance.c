/* Stand-in for the Windows user32 display queries that the Advance plug-in's DisplayResolution calls
 * (EnumDisplayDevices, EnumDisplaySettings). The nearest plain thing under X: no monitor details and
 * no display mode are known, so both report failure (FALSE) and leave the structure as it is; the
 * callers then use an empty monitor name and maker id, and frequency -1. */
int EnumDisplayDevices(const char *deviceName, unsigned int device, void *displayDevice, unsigned int flags) { return 0; }
int EnumDisplaySettings(const char *deviceName, int modeNum, void *devMode) { return 0; }
