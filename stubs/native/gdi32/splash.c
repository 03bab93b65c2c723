/* Stand-in for the gdi32.dll calls of the main program's splash screen (Splash.UpdateFormDisplay): a memory
 * device context that keeps the object selected into it and hands back the one it replaces. Nothing is drawn.
 * Mono maps gdi32.dll to libgdiplus; LORBELIX.exe.config maps it here instead for the program's own calls. */
#include <stdlib.h>

typedef struct { void *selected; } G32_DC;

void *CreateCompatibleDC(void *hDC) { return calloc(1, sizeof(G32_DC)); }
int DeleteDC(void *hdc) { free(hdc); return hdc != NULL; }
void *SelectObject(void *hDC, void *hObject)
{
  G32_DC *dc = hDC;
  void *old;
  if (!dc) return NULL;
  old = dc->selected;
  dc->selected = hObject;
  return old;
}
int DeleteObject(void *hObject) { return hObject != NULL; }
