/* Stand-in for the user32.dll calls of the main program's splash screen (Splash.UpdateFormDisplay): the screen's
 * device context and the layered-window update. X11 has no layered windows, so the update draws nothing and
 * reports success; the device context is a plain handle that GetDC hands out and ReleaseDC takes back. */
static int u32_screenDc = 1;

void *GetDC(void *hWnd) { return &u32_screenDc; }
int ReleaseDC(void *hWnd, void *hDC) { return hDC == &u32_screenDc; }
int UpdateLayeredWindow(void *hwnd, void *hdcDst, void *pptDst, void *psize, void *hdcSrc, void *pprSrc, int crKey,
                        void *pblend, int dwFlags) { return 1; }
